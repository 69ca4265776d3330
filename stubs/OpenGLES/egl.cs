// Stand-in for the EGL part of the managed .NET CF OpenGL ES wrapper: each call is handed on to
// Mesa's libEGL.so.1. The native window is the form's Handle, under Mono on X11 the X window id.
using System;
using System.Runtime.InteropServices;

namespace OpenGLES
{
    public struct EGLDisplay { IntPtr handle; }
    public struct EGLSurface { IntPtr handle; }
    public struct EGLConfig { IntPtr handle; }

    public struct EGLContext
    {
        IntPtr handle;
        public static readonly EGLContext None = new EGLContext();
    }

    public struct EGLNativeDisplayType
    {
        IntPtr handle;
        public static readonly EGLNativeDisplayType Default = new EGLNativeDisplayType();
    }

    /// <summary>
    /// Config attributes, as in the EGL 1.x headers.
    /// </summary>
    public enum AttributeName
    {
        BlueSize = 0x3022,
        GreenSize = 0x3023,
        RedSize = 0x3024,
        DepthSize = 0x3025,
        StencilSize = 0x3026,
        SurfaceType = 0x3033,
        None = 0x3038,
    }

    public static class egl
    {
        const string Lib = "libEGL.so.1";

        [DllImport(Lib, EntryPoint = "eglGetDisplay")] public static extern EGLDisplay GetDisplay(EGLNativeDisplayType displayId);
        [DllImport(Lib, EntryPoint = "eglInitialize")] public static extern bool Initialize(EGLDisplay dpy, out int major, out int minor);
        [DllImport(Lib, EntryPoint = "eglChooseConfig")] public static extern bool ChooseConfig(EGLDisplay dpy, int[] attribList, [Out] EGLConfig[] configs, int configSize, out int numConfig);
        [DllImport(Lib, EntryPoint = "eglCreateWindowSurface")] public static extern EGLSurface CreateWindowSurface(EGLDisplay dpy, EGLConfig config, IntPtr window, int[] attribList);
        [DllImport(Lib, EntryPoint = "eglCreateContext")] public static extern EGLContext CreateContext(EGLDisplay dpy, EGLConfig config, EGLContext shareContext, int[] attribList);
        [DllImport(Lib, EntryPoint = "eglMakeCurrent")] public static extern bool MakeCurrent(EGLDisplay dpy, EGLSurface draw, EGLSurface read, EGLContext ctx);
        [DllImport(Lib, EntryPoint = "eglSwapBuffers")] public static extern bool SwapBuffers(EGLDisplay dpy, EGLSurface surface);
        [DllImport(Lib, EntryPoint = "eglDestroySurface")] public static extern bool DestroySurface(EGLDisplay dpy, EGLSurface surface);
        [DllImport(Lib, EntryPoint = "eglDestroyContext")] public static extern bool DestroyContext(EGLDisplay dpy, EGLContext ctx);
        [DllImport(Lib, EntryPoint = "eglTerminate")] public static extern bool Terminate(EGLDisplay dpy);
    }
}
