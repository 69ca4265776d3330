// Stand-in for the text part of the managed .NET CF OpenGL ES wrapper: glyph images are made with
// System.Drawing and drawn through gl, one textured quad a glyph.
using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.Drawing.Text;
using System.Runtime.InteropServices;

namespace OpenGLES
{
    public struct Vector4f
    {
        public float X, Y, Z, W;

        public Vector4f(float x, float y, float z, float w)
        {
            X = x; Y = y; Z = z; W = w;
        }
    }

    /// <summary>
    /// The colours of a glyph's four corners.
    /// </summary>
    public struct GlyphColors
    {
        public Vector4f TopLeft, TopRight, BottomLeft, BottomRight;
    }

    /// <summary>
    /// The glyph a colour shader is asked about; Eggs' shader reads nothing of it.
    /// </summary>
    public struct GlyphPosition
    {
    }

    public delegate T VertexShaderHandler<T>(GlyphPosition glyphPos);

    /// <summary>
    /// The printable ASCII glyphs of a font, drawn once side by side into one alpha texture.
    /// </summary>
    public class OpenGLFont
    {
        const char First = ' ', Last = '~';
        internal uint[] texture = new uint[1];
        internal int[] left = new int[Last - First + 1], width = new int[Last - First + 1];
        internal int height, atlasWidth;

        public OpenGLFont(Font font)
        {
            using (Bitmap measure = new Bitmap(1, 1))
            using (Graphics g = Graphics.FromImage(measure))
            {
                height = (int)Math.Ceiling(font.GetHeight(g));
                for (char c = First; c <= Last; c++)
                {
                    left[c - First] = atlasWidth;
                    width[c - First] = (int)Math.Ceiling(g.MeasureString(c.ToString(), font, PointF.Empty, StringFormat.GenericTypographic).Width) + 1;
                    atlasWidth += width[c - First];
                }
            }
            // Rows of one byte a pixel must keep GL's default 4-byte unpack alignment.
            atlasWidth = (atlasWidth + 3) & ~3;

            using (Bitmap atlas = new Bitmap(atlasWidth, height, PixelFormat.Format32bppArgb))
            {
                using (Graphics g = Graphics.FromImage(atlas))
                {
                    g.Clear(Color.Transparent);
                    g.TextRenderingHint = TextRenderingHint.AntiAlias;
                    for (char c = First; c <= Last; c++)
                        g.DrawString(c.ToString(), font, Brushes.White, left[c - First], 0, StringFormat.GenericTypographic);
                }
                BitmapData data = atlas.LockBits(new Rectangle(0, 0, atlasWidth, height), ImageLockMode.ReadOnly, PixelFormat.Format32bppArgb);
                byte[] argb = new byte[atlasWidth * height * 4];
                Marshal.Copy(data.Scan0, argb, 0, argb.Length);
                atlas.UnlockBits(data);

                byte[] alpha = new byte[atlasWidth * height];
                for (int i = 0; i < alpha.Length; i++)
                    alpha[i] = argb[i * 4 + 3];

                gl.GenTextures(1, texture);
                gl.BindTexture((uint)All.Texture2D, texture[0]);
                gl.TexParameteri((uint)All.Texture2D, (uint)All.TextureMinFilter, (int)All.Linear);
                gl.TexParameteri((uint)All.Texture2D, (uint)All.TextureMagFilter, (int)All.Linear);
                gl.TexImage2D((uint)All.Texture2D, 0, (int)All.Alpha, atlasWidth, height, 0, (uint)All.Alpha, (uint)All.UnsignedByte, alpha);
            }
        }
    }

    /// <summary>
    /// A line of text laid out from (0, 0) in pixel units, y pointing down: two triangles a glyph.
    /// Holds no GL objects, so a new run every frame leaves nothing behind.
    /// </summary>
    public class GlyphRun
    {
        OpenGLFont font;
        float[] vertices, texCoords, colors;

        public GlyphRun(OpenGLFont font, string text)
        {
            this.font = font;
            vertices = new float[text.Length * 12];
            texCoords = new float[text.Length * 12];
            float x = 0;
            for (int i = 0; i < text.Length; i++)
            {
                int glyph = Math.Min(Math.Max(text[i] - ' ', 0), font.width.Length - 1);
                float w = font.width[glyph];
                float u0 = (float)font.left[glyph] / font.atlasWidth, u1 = (font.left[glyph] + w) / font.atlasWidth;
                // Corners in the order top left, top right, bottom left, top right, bottom right, bottom left.
                Array.Copy(new float[] { x, 0, x + w, 0, x, font.height, x + w, 0, x + w, font.height, x, font.height }, 0, vertices, i * 12, 12);
                Array.Copy(new float[] { u0, 0, u1, 0, u0, 1, u1, 0, u1, 1, u0, 1 }, 0, texCoords, i * 12, 12);
                x += w;
            }
        }

        public void ApplyColorShader(VertexShaderHandler<GlyphColors> shader)
        {
            colors = new float[vertices.Length * 2];
            for (int i = 0; i < vertices.Length / 12; i++)
            {
                GlyphColors c = shader(new GlyphPosition());
                Vector4f[] corners = { c.TopLeft, c.TopRight, c.BottomLeft, c.TopRight, c.BottomRight, c.BottomLeft };
                for (int k = 0; k < 6; k++)
                    Array.Copy(new float[] { corners[k].X, corners[k].Y, corners[k].Z, corners[k].W }, 0, colors, i * 24 + k * 4, 4);
            }
        }

        /// <summary>
        /// Draws under the current matrices, then puts back the client arrays (off, as Draw.Rectangle
        /// leaves them), the current colour and the bound texture.
        /// </summary>
        public void Draw()
        {
            int[] boundTexture = new int[1];
            float[] currentColor = new float[4];
            gl.GetIntegerv((uint)All.TextureBinding2D, boundTexture);
            gl.GetFloatv((uint)All.CurrentColor, currentColor);

            gl.EnableClientState((uint)All.VertexArray);
            gl.EnableClientState((uint)All.TextureCoordArray);
            gl.VertexPointer(2, (int)All.Float, 0, vertices);
            gl.TexCoordPointer(2, (int)All.Float, 0, texCoords);
            if (colors != null)
            {
                gl.EnableClientState((uint)All.ColorArray);
                gl.ColorPointer(4, (int)All.Float, 0, colors);
            }
            gl.BindTexture((uint)All.Texture2D, font.texture[0]);
            gl.DrawArrays((uint)All.Triangles, 0, vertices.Length / 2);

            gl.DisableClientState((uint)All.ColorArray);
            gl.DisableClientState((uint)All.VertexArray);
            gl.DisableClientState((uint)All.TextureCoordArray);
            gl.Color4f(currentColor[0], currentColor[1], currentColor[2], currentColor[3]);
            gl.BindTexture((uint)All.Texture2D, (uint)boundTexture[0]);
        }
    }
}
