/*
 * Helpers that attach a particle effect to an entity by requesting its asset, waiting until that
 * asset has loaded, selecting it for the next call, then starting the effect at a position offset
 * and rotation with the given scale.
 */
using System.Timers;
using GTA;
using GTA.Native;
using GTA.Math;

namespace KittVehicle
{
    public partial class KittScript : Script
    {
        private void PlayParticleAtEntity(Entity e, string ptfx, string asset, double scale,
             Vector3 position, Vector3 rotation)
        {
            Function.Call(Hash.REQUEST_NAMED_PTFX_ASSET, asset);
            // Script.Wait(0) yields one frame per pass so the asset can stream in, and the loop
            // ends only once it reports loaded.
            while (!Function.Call<bool>(Hash.HAS_NAMED_PTFX_ASSET_LOADED, asset))
                Script.Wait(0);
            // This applies only to the very next particle call, so it must come directly before
            // the start call.
            Function.Call(Hash._SET_PTFX_ASSET_NEXT_CALL, asset);
            Function.Call<int>((Hash)0x1AE42C1660FD6517UL, ptfx, e, position.X, position.Y, position.Z, rotation.X, rotation.Y, rotation.Z, scale, 0, 0, 0);
        }

        private void PlayParticleAtEntityNonLooped(Entity e, string ptfx, string asset, double scale,
            Vector3 position, Vector3 rotation)
        {
            Function.Call(Hash.REQUEST_NAMED_PTFX_ASSET, asset);
            while (!Function.Call<bool>(Hash.HAS_NAMED_PTFX_ASSET_LOADED, asset))
                Script.Wait(0);
            Function.Call(Hash._SET_PTFX_ASSET_NEXT_CALL, asset);
            // The non-looped native plays the effect once.
            Function.Call<int>(Hash.START_PARTICLE_FX_NON_LOOPED_ON_ENTITY, ptfx, e, position.X, position.Y, position.Z, rotation.X, rotation.Y, rotation.Z, scale, 0, 0, 0);

        }
    }
}
