/*
 * Renders a textured quad as a four-vertex triangle strip; Egg, EggDrop and the form's scene
 * drawing all draw through it.
 */
using OpenGLES;

namespace Eggs
{
    class Draw
    {
        /// <summary>
        /// These pair with vertex arrays ordered bottom-left, bottom-right, top-left, top-right, so
        /// the lower vertices take t = 1 and the upper ones t = 0.
        /// </summary>
        public static float[] TexCoords = {
			0, 1, 
			1, 1, 
			0, 0,
			1, 0
		};

        /// <summary>
        /// Both arrays must hold four x,y pairs in strip order. Both client states are disabled
        /// afterwards, so no array state stays enabled for later GL calls.
        /// </summary>
        public static void Rectangle(float[] points, Texture texture, float[] texCoords)
        {
            gl.EnableClientState((uint)All.VertexArray);
            gl.EnableClientState((uint)All.TextureCoordArray);

            gl.VertexPointer(2, (int)All.Float, 0, points);
            gl.TexCoordPointer(2, (int)All.Float, 0, texCoords);
            gl.BindTexture((uint)All.Texture2D, texture.texture[0]);
            gl.DrawArrays((uint)All.TriangleStrip, 0, 4);

            gl.DisableClientState((uint)All.VertexArray);
            gl.DisableClientState((uint)All.TextureCoordArray);
        }
    }
}
