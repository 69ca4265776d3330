// Stand-in for the OpenGL ES 1.x part of the managed .NET CF wrapper: each call is handed on to
// Mesa's libGLESv1_CM.so.1. Only the members that Eggs calls are here.
using System;
using System.Runtime.InteropServices;

namespace OpenGLES
{
    /// <summary>
    /// The GL values used, as in the OpenGL ES 1.1 headers.
    /// </summary>
    public enum All
    {
        Triangles = 0x0004,
        TriangleStrip = 0x0005,
        DepthBufferBit = 0x0100,
        Lequal = 0x0203,
        Greater = 0x0204,
        SrcAlpha = 0x0302,
        OneMinusSrcAlpha = 0x0303,
        CurrentColor = 0x0B00,
        DepthTest = 0x0B71,
        AlphaTest = 0x0BC0,
        PerspectiveCorrectionHint = 0x0C50,
        Texture2D = 0x0DE1,
        Nicest = 0x1102,
        UnsignedByte = 0x1401,
        Float = 0x1406,
        Modelview = 0x1700,
        Projection = 0x1701,
        Alpha = 0x1906,
        Rgba = 0x1908,
        Smooth = 0x1D01,
        Linear = 0x2601,
        TextureMagFilter = 0x2800,
        TextureMinFilter = 0x2801,
        ColorBufferBit = 0x4000,
        TextureBinding2D = 0x8069,
        VertexArray = 0x8074,
        ColorArray = 0x8076,
        TextureCoordArray = 0x8078,
    }

    public static class gl
    {
        const string Lib = "libGLESv1_CM.so.1";

        // DrawArrays reads the client arrays after the pointer calls return, so each array stays
        // pinned until the next call for the same array replaces it.
        static GCHandle vertexArray, texCoordArray, colorArray;

        static IntPtr Pin(ref GCHandle handle, float[] array)
        {
            if (handle.IsAllocated)
                handle.Free();
            handle = GCHandle.Alloc(array, GCHandleType.Pinned);
            return handle.AddrOfPinnedObject();
        }

        public static void VertexPointer(int size, int type, int stride, float[] pointer)
        {
            glVertexPointer(size, type, stride, Pin(ref vertexArray, pointer));
        }

        public static void TexCoordPointer(int size, int type, int stride, float[] pointer)
        {
            glTexCoordPointer(size, type, stride, Pin(ref texCoordArray, pointer));
        }

        public static void ColorPointer(int size, int type, int stride, float[] pointer)
        {
            glColorPointer(size, type, stride, Pin(ref colorArray, pointer));
        }

        [DllImport(Lib)] static extern void glVertexPointer(int size, int type, int stride, IntPtr pointer);
        [DllImport(Lib)] static extern void glTexCoordPointer(int size, int type, int stride, IntPtr pointer);
        [DllImport(Lib)] static extern void glColorPointer(int size, int type, int stride, IntPtr pointer);

        [DllImport(Lib, EntryPoint = "glEnableClientState")] public static extern void EnableClientState(uint array);
        [DllImport(Lib, EntryPoint = "glDisableClientState")] public static extern void DisableClientState(uint array);
        [DllImport(Lib, EntryPoint = "glDrawArrays")] public static extern void DrawArrays(uint mode, int first, int count);
        [DllImport(Lib, EntryPoint = "glBindTexture")] public static extern void BindTexture(uint target, uint texture);
        [DllImport(Lib, EntryPoint = "glGenTextures")] public static extern void GenTextures(int n, uint[] textures);
        [DllImport(Lib, EntryPoint = "glDeleteTextures")] public static extern void DeleteTextures(int n, uint[] textures);
        [DllImport(Lib, EntryPoint = "glTexParameteri")] public static extern void TexParameteri(uint target, uint pname, int param);
        [DllImport(Lib, EntryPoint = "glTexImage2D")] public static extern void TexImage2D(uint target, int level, int internalformat, int width, int height, int border, uint format, uint type, byte[] pixels);
        [DllImport(Lib, EntryPoint = "glPushMatrix")] public static extern void PushMatrix();
        [DllImport(Lib, EntryPoint = "glPopMatrix")] public static extern void PopMatrix();
        [DllImport(Lib, EntryPoint = "glTranslatef")] public static extern void Translatef(float x, float y, float z);
        [DllImport(Lib, EntryPoint = "glScalef")] public static extern void Scalef(float x, float y, float z);
        [DllImport(Lib, EntryPoint = "glRotatef")] public static extern void Rotatef(float angle, float x, float y, float z);
        [DllImport(Lib, EntryPoint = "glViewport")] public static extern void Viewport(int x, int y, int width, int height);
        [DllImport(Lib, EntryPoint = "glMatrixMode")] public static extern void MatrixMode(uint mode);
        [DllImport(Lib, EntryPoint = "glLoadIdentity")] public static extern void LoadIdentity();
        [DllImport(Lib, EntryPoint = "glOrthof")] public static extern void Orthof(float left, float right, float bottom, float top, float zNear, float zFar);
        [DllImport(Lib, EntryPoint = "glClearColor")] public static extern void ClearColor(float red, float green, float blue, float alpha);
        [DllImport(Lib, EntryPoint = "glClearStencil")] public static extern void ClearStencil(int s);
        [DllImport(Lib, EntryPoint = "glClearDepthf")] public static extern void ClearDepthf(float depth);
        [DllImport(Lib, EntryPoint = "glClear")] public static extern void Clear(uint mask);
        [DllImport(Lib, EntryPoint = "glShadeModel")] public static extern void ShadeModel(uint mode);
        [DllImport(Lib, EntryPoint = "glEnable")] public static extern void Enable(uint cap);
        [DllImport(Lib, EntryPoint = "glDisable")] public static extern void Disable(uint cap);
        [DllImport(Lib, EntryPoint = "glDepthFunc")] public static extern void DepthFunc(int func);
        [DllImport(Lib, EntryPoint = "glAlphaFunc")] public static extern void AlphaFunc(uint func, float reference);
        [DllImport(Lib, EntryPoint = "glBlendFunc")] public static extern void BlendFunc(uint sfactor, uint dfactor);
        [DllImport(Lib, EntryPoint = "glHint")] public static extern void Hint(uint target, uint mode);
        [DllImport(Lib, EntryPoint = "glColor4f")] public static extern void Color4f(float red, float green, float blue, float alpha);
        [DllImport(Lib, EntryPoint = "glGetFloatv")] public static extern void GetFloatv(uint pname, float[] parameters);
        [DllImport(Lib, EntryPoint = "glGetIntegerv")] public static extern void GetIntegerv(uint pname, int[] parameters);
    }
}
