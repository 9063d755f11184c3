// Stand-in for CSGL12's CSGL12Control (the CSGL12 library can't be had here): a Windows Forms
// control that makes a GLX context for its X window under Mono and hands it on as a GL object.
using System;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Windows.Forms;

namespace CSGL12
{
    public delegate void DelegateOpenGLStarted(CSGL12Control control);

    public class CSGL12Control : Control
    {
        private const int GLX_RGBA = 4;
        private const int GLX_DOUBLEBUFFER = 5;
        private const int GLX_DEPTH_SIZE = 12;

        [DllImport("libGL.so.1")]
        private static extern IntPtr glXChooseVisual(IntPtr display, int screen, int[] attributes);
        [DllImport("libGL.so.1")]
        private static extern IntPtr glXCreateContext(IntPtr display, IntPtr visual, IntPtr shareList, bool direct);
        [DllImport("libGL.so.1")]
        private static extern bool glXMakeCurrent(IntPtr display, IntPtr drawable, IntPtr context);

        private GL gl;

        public event DelegateOpenGLStarted OpenGLStarted;

        public CSGL12Control()
        {
            // GL zeichnet selbst: Windows Forms soll keinen Hintergrund darüber malen
            SetStyle(ControlStyles.Opaque | ControlStyles.UserPaint | ControlStyles.AllPaintingInWmPaint, true);
        }

        protected override void OnHandleCreated(EventArgs e)
        {
            base.OnHandleCreated(e);
            Type x11 = Type.GetType("System.Windows.Forms.XplatUIX11, System.Windows.Forms");
            BindingFlags flags = BindingFlags.Static | BindingFlags.NonPublic | BindingFlags.Public;
            IntPtr display = (IntPtr)x11.GetField("DisplayHandle", flags).GetValue(null);
            int screen = (int)x11.GetField("ScreenNo", flags).GetValue(null);

            IntPtr visual = glXChooseVisual(display, screen, new int[] { GLX_RGBA, GLX_DEPTH_SIZE, 24, GLX_DOUBLEBUFFER, 0 });
            if (visual == IntPtr.Zero)
                throw new Exception("No GLX visual with RGBA, depth 24 and double buffer");
            IntPtr context = glXCreateContext(display, visual, IntPtr.Zero, true);
            if (context == IntPtr.Zero || !glXMakeCurrent(display, Handle, context))
                throw new Exception("Could not make a GLX context current");

            gl = new GL(display);
            if (OpenGLStarted != null)
                OpenGLStarted(this);
        }

        public GL GetGL()
        {
            return gl;
        }

        /// <summary>
        /// Unlike CSGL12, which hands out a Windows device context, this stub returns the X window
        /// handle that GL.wglSwapBuffers passes to glXSwapBuffers.
        /// </summary>
        public IntPtr GetHDC()
        {
            return Handle;
        }
    }
}
