using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Runtime.InteropServices;
using OpenGLES;

namespace Eggs
{
    /// <summary>
    /// An image uploaded as a 2-D texture; Draw binds the first GL name in texture.
    /// </summary>
    public class Texture : IDisposable
    {
        /// <summary>
        /// The broken-egg image that every EggDrop draws, loaded by frmGame.LoadTextures.
        /// </summary>
        public static Texture eggCrack;

        public uint[] texture = new uint[1];

        /// <summary>
        /// Decodes the image and uploads it as RGBA. Without transparent the alpha is made opaque,
        /// so the alpha test set in InitGL only cuts pixels out of transparent images.
        /// </summary>
        public static Texture LoadStream(Stream stream, bool transparent)
        {
            Texture result = new Texture();
            using (Bitmap bitmap = new Bitmap(stream))
            {
                BitmapData data = bitmap.LockBits(new Rectangle(0, 0, bitmap.Width, bitmap.Height),
                    ImageLockMode.ReadOnly, PixelFormat.Format32bppArgb);
                byte[] pixels = new byte[bitmap.Width * bitmap.Height * 4];
                Marshal.Copy(data.Scan0, pixels, 0, pixels.Length);
                bitmap.UnlockBits(data);

                // The bitmap holds BGRA; GL ES takes RGBA.
                for (int i = 0; i < pixels.Length; i += 4)
                {
                    byte blue = pixels[i];
                    pixels[i] = pixels[i + 2];
                    pixels[i + 2] = blue;
                    if (!transparent)
                        pixels[i + 3] = 255;
                }

                gl.GenTextures(1, result.texture);
                gl.BindTexture((uint)All.Texture2D, result.texture[0]);
                gl.TexParameteri((uint)All.Texture2D, (uint)All.TextureMinFilter, (int)All.Linear);
                gl.TexParameteri((uint)All.Texture2D, (uint)All.TextureMagFilter, (int)All.Linear);
                gl.TexImage2D((uint)All.Texture2D, 0, (int)All.Rgba, bitmap.Width, bitmap.Height, 0,
                    (uint)All.Rgba, (uint)All.UnsignedByte, pixels);
            }
            return result;
        }

        public void Dispose()
        {
            gl.DeleteTextures(1, texture);
        }
    }
}
