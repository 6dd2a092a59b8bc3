/*
 * Holds a texture dictionary, texture name, pixel position, pixel size and tint, and draws that
 * texture through native calls. The constructor asks for the dictionary to be streamed in. Draw
 * converts the pixel values to screen fractions on every call.
 */
using System.Drawing;
using GTA;
using GTA.Math;
using GTA.Native;

namespace KittVehicle.Menu
{
    class Sprite
    {
        public string tDict;
        public string tName;
        public Vector2 Position;
        public Size Size;
        public Color Color;

        public Sprite(string textureD, string textureN, Vector2 position, Size size, Color color)
        {
            Function.Call(Hash.REQUEST_STREAMED_TEXTURE_DICT, textureD, true);

            tDict = textureD;
            tName = textureN;
            Position = position;
            Size = size;
            Color = color;
        }

        /// <summary>
        /// Takes a Point position and always uses Color.White as the tint.
        /// </summary>
        public Sprite(string textureD, string textureN, Point position, Size size)
            : this(textureD, textureN, new Vector2(position.X, position.Y), size, Color.White) { }

        public void Draw()
        {
            float resX = ((float)Size.Width / UI.WIDTH);
            float resY = ((float)Size.Height / UI.HEIGHT);
            // The sprite native takes a centre point, so half the fractional size is added to the
            // top-left corner: with a width of 1000, X 100 and width 200 give 0.1 + 0.1 = 0.2.
            float posX = (Position.X / UI.WIDTH) + resX * 0.5f;
            float posY = (Position.Y / UI.HEIGHT) + resY * 0.5f;

            Function.Call(Hash.DRAW_SPRITE, tDict, tName, posX, posY, resX, resY, 0f, Color.R, Color.G, Color.B, Color.A);
        }
    }
}
