// Stand-in for CSGL12's GL class (the CSGL12 library can't be had here): the constants and calls that
// FlowMarkt uses, each handed on to the real OpenGL in Mesa's libGL.so.1 (which also exports the
// GL 2.0 shader calls) and, for the buffer swap, to GLX.
using System;
using System.Runtime.InteropServices;
using System.Text;

namespace CSGL12
{
    public class GL
    {
        public const int GL_NO_ERROR = 0;
        public const int GL_INVALID_ENUM = 0x0500;
        public const int GL_INVALID_VALUE = 0x0501;
        public const int GL_INVALID_OPERATION = 0x0502;
        public const int GL_STACK_OVERFLOW = 0x0503;
        public const int GL_STACK_UNDERFLOW = 0x0504;
        public const int GL_OUT_OF_MEMORY = 0x0505;
        public const int GL_TABLE_TOO_LARGE = 0x8031;
        public const int GL_TRUE = 1;
        public const int GL_POINTS = 0x0000;
        public const int GL_LINES = 0x0001;
        public const int GL_LINE_STRIP = 0x0003;
        public const int GL_QUADS = 0x0007;
        public const int GL_DEPTH_BUFFER_BIT = 0x0100;
        public const int GL_COLOR_BUFFER_BIT = 0x4000;
        public const int GL_SRC_ALPHA = 0x0302;
        public const int GL_ONE_MINUS_SRC_ALPHA = 0x0303;
        public const int GL_BACK = 0x0405;
        public const int GL_LINE_SMOOTH = 0x0B20;
        public const int GL_CULL_FACE = 0x0B44;
        public const int GL_DEPTH_TEST = 0x0B71;
        public const int GL_BLEND = 0x0BE2;
        public const int GL_TEXTURE_1D = 0x0DE0;
        public const int GL_TEXTURE_2D = 0x0DE1;
        public const int GL_FLOAT = 0x1406;
        public const int GL_MODELVIEW = 0x1700;
        public const int GL_PROJECTION = 0x1701;
        public const int GL_RGB = 0x1907;
        public const int GL_RGBA = 0x1908;
        public const int GL_LUMINANCE = 0x1909;
        public const int GL_NEAREST = 0x2600;
        public const int GL_LINEAR = 0x2601;
        public const int GL_TEXTURE_MAG_FILTER = 0x2800;
        public const int GL_TEXTURE_MIN_FILTER = 0x2801;
        public const int GL_TEXTURE_WRAP_S = 0x2802;
        public const int GL_TEXTURE_WRAP_T = 0x2803;
        public const int GL_CLAMP_TO_EDGE = 0x812F;
        public const int GL_TEXTURE0 = 0x84C0;
        public const int GL_VERTEX_PROGRAM_POINT_SIZE = 0x8642;
        public const int GL_POINT_SPRITE = 0x8861;
        public const int GL_FRAGMENT_SHADER = 0x8B30;
        public const int GL_VERTEX_SHADER = 0x8B31;
        public const int GL_COMPILE_STATUS = 0x8B81;
        public const int GL_LINK_STATUS = 0x8B82;

        private readonly IntPtr display;

        public GL(IntPtr display)
        {
            this.display = display;
        }

        private static class Native
        {
            private const string Lib = "libGL.so.1";
            [DllImport(Lib)] public static extern void glActiveTexture(int texture);
            [DllImport(Lib)] public static extern void glAttachShader(int program, int shader);
            [DllImport(Lib)] public static extern void glBegin(int mode);
            [DllImport(Lib)] public static extern void glBindTexture(int target, int texture);
            [DllImport(Lib)] public static extern void glBlendFunc(int sfactor, int dfactor);
            [DllImport(Lib)] public static extern void glClear(int mask);
            [DllImport(Lib)] public static extern void glClearColor(float r, float g, float b, float a);
            [DllImport(Lib)] public static extern void glColor3f(float r, float g, float b);
            [DllImport(Lib)] public static extern void glColor4f(float r, float g, float b, float a);
            [DllImport(Lib)] public static extern void glCompileShader(int shader);
            [DllImport(Lib)] public static extern int glCreateProgram();
            [DllImport(Lib)] public static extern int glCreateShader(int type);
            [DllImport(Lib)] public static extern void glCullFace(int mode);
            [DllImport(Lib)] public static extern void glDeleteProgram(int program);
            [DllImport(Lib)] public static extern void glDeleteShader(int shader);
            [DllImport(Lib)] public static extern void glDeleteTextures(int n, int[] textures);
            [DllImport(Lib)] public static extern void glDisable(int cap);
            [DllImport(Lib)] public static extern void glEnable(int cap);
            [DllImport(Lib)] public static extern void glEnd();
            [DllImport(Lib)] public static extern void glGenTextures(int n, int[] textures);
            [DllImport(Lib)] public static extern int glGetAttribLocation(int program, string name);
            [DllImport(Lib)] public static extern int glGetError();
            [DllImport(Lib)] public static extern void glGetProgramInfoLog(int program, int bufSize, ref int length, StringBuilder infoLog);
            [DllImport(Lib)] public static extern void glGetShaderInfoLog(int shader, int bufSize, ref int length, StringBuilder infoLog);
            [DllImport(Lib)] public static extern void glGetProgramiv(int program, int pname, int[] parameters);
            [DllImport(Lib)] public static extern void glGetShaderiv(int shader, int pname, int[] parameters);
            [DllImport(Lib)] public static extern int glGetUniformLocation(int program, string name);
            [DllImport(Lib)] public static extern void glLineWidth(float width);
            [DllImport(Lib)] public static extern void glLinkProgram(int program);
            [DllImport(Lib)] public static extern void glLoadIdentity();
            [DllImport(Lib)] public static extern void glMatrixMode(int mode);
            [DllImport(Lib)] public static extern void glOrtho(double left, double right, double bottom, double top, double near, double far);
            [DllImport(Lib)] public static extern void glPopMatrix();
            [DllImport(Lib)] public static extern void glPushMatrix();
            [DllImport(Lib)] public static extern void glScalef(float x, float y, float z);
            [DllImport(Lib)] public static extern void glShaderSourceARB(int shader, int count, string[] source, int[] length);
            [DllImport(Lib)] public static extern void glTexCoord2f(float s, float t);
            [DllImport(Lib)] public static extern void glTexEnvi(int target, int pname, int param);
            [DllImport(Lib)] public static extern void glTexImage1D(int target, int level, int internalFormat, int width, int border, int format, int type, float[] pixels);
            [DllImport(Lib)] public static extern void glTexImage2D(int target, int level, int internalFormat, int width, int height, int border, int format, int type, float[] pixels);
            [DllImport(Lib)] public static extern void glTexParameteri(int target, int pname, int param);
            [DllImport(Lib)] public static extern void glTexSubImage1D(int target, int level, int xoffset, int width, int format, int type, float[] pixels);
            [DllImport(Lib)] public static extern void glTexSubImage2D(int target, int level, int xoffset, int yoffset, int width, int height, int format, int type, float[] pixels);
            [DllImport(Lib)] public static extern void glUniform1f(int location, float v0);
            [DllImport(Lib)] public static extern void glUniform1i(int location, int v0);
            [DllImport(Lib)] public static extern void glUniform3fv(int location, int count, float[] value);
            [DllImport(Lib)] public static extern void glUseProgram(int program);
            [DllImport(Lib)] public static extern void glVertex3f(float x, float y, float z);
            [DllImport(Lib)] public static extern void glViewport(int x, int y, int width, int height);
            [DllImport(Lib)] public static extern void glXSwapBuffers(IntPtr display, IntPtr drawable);
        }

        public void glActiveTexture(int texture) { Native.glActiveTexture(texture); }
        public void glAttachShader(int program, int shader) { Native.glAttachShader(program, shader); }
        public void glBegin(int mode) { Native.glBegin(mode); }
        public void glBindTexture(int target, int texture) { Native.glBindTexture(target, texture); }
        public void glBlendFunc(int sfactor, int dfactor) { Native.glBlendFunc(sfactor, dfactor); }
        public void glClear(int mask) { Native.glClear(mask); }
        public void glClearColor(float r, float g, float b, float a) { Native.glClearColor(r, g, b, a); }
        public void glColor3f(float r, float g, float b) { Native.glColor3f(r, g, b); }
        public void glColor4f(float r, float g, float b, float a) { Native.glColor4f(r, g, b, a); }
        public void glCompileShader(int shader) { Native.glCompileShader(shader); }
        public int glCreateProgram() { return Native.glCreateProgram(); }
        public int glCreateShader(int type) { return Native.glCreateShader(type); }
        public void glCullFace(int mode) { Native.glCullFace(mode); }
        public void glDeleteProgram(int program) { Native.glDeleteProgram(program); }
        public void glDeleteShader(int shader) { Native.glDeleteShader(shader); }
        public void glDeleteTextures(int n, int[] textures) { Native.glDeleteTextures(n, textures); }
        public void glDisable(int cap) { Native.glDisable(cap); }
        public void glEnable(int cap) { Native.glEnable(cap); }
        public void glEnd() { Native.glEnd(); }
        public void glGenTextures(int n, int[] textures) { Native.glGenTextures(n, textures); }
        public int glGetAttribLocation(int program, string name) { return Native.glGetAttribLocation(program, name); }
        public int glGetError() { return Native.glGetError(); }
        public int glGetUniformLocation(int program, string name) { return Native.glGetUniformLocation(program, name); }
        public void glGetProgramiv(int program, int pname, int[] parameters) { Native.glGetProgramiv(program, pname, parameters); }
        public void glGetShaderiv(int shader, int pname, int[] parameters) { Native.glGetShaderiv(shader, pname, parameters); }
        public void glGetProgramInfoLog(int program, int bufSize, ref int length, StringBuilder infoLog) { Native.glGetProgramInfoLog(program, bufSize, ref length, infoLog); }
        public void glGetShaderInfoLog(int shader, int bufSize, ref int length, StringBuilder infoLog) { Native.glGetShaderInfoLog(shader, bufSize, ref length, infoLog); }
        public void glLineWidth(float width) { Native.glLineWidth(width); }
        public void glLinkProgram(int program) { Native.glLinkProgram(program); }
        public void glLoadIdentity() { Native.glLoadIdentity(); }
        public void glMatrixMode(int mode) { Native.glMatrixMode(mode); }
        public void glOrtho(double left, double right, double bottom, double top, double near, double far) { Native.glOrtho(left, right, bottom, top, near, far); }
        public void glPopMatrix() { Native.glPopMatrix(); }
        public void glPushMatrix() { Native.glPushMatrix(); }
        public void glScalef(float x, float y, float z) { Native.glScalef(x, y, z); }
        public void glShaderSourceARB(int shader, int count, string[] source, int[] length) { Native.glShaderSourceARB(shader, count, source, length); }
        public void glTexCoord2f(float s, float t) { Native.glTexCoord2f(s, t); }
        public void glTexEnvi(int target, int pname, int param) { Native.glTexEnvi(target, pname, param); }
        public void glTexImage1D(int target, int level, int internalFormat, int width, int border, int format, int type, float[] pixels) { Native.glTexImage1D(target, level, internalFormat, width, border, format, type, pixels); }
        public void glTexImage2D(int target, int level, int internalFormat, int width, int height, int border, int format, int type, float[] pixels) { Native.glTexImage2D(target, level, internalFormat, width, height, border, format, type, pixels); }
        public void glTexParameteri(int target, int pname, int param) { Native.glTexParameteri(target, pname, param); }
        public void glTexSubImage1D(int target, int level, int xoffset, int width, int format, int type, float[] pixels) { Native.glTexSubImage1D(target, level, xoffset, width, format, type, pixels); }
        public void glTexSubImage2D(int target, int level, int xoffset, int yoffset, int width, int height, int format, int type, float[] pixels) { Native.glTexSubImage2D(target, level, xoffset, yoffset, width, height, format, type, pixels); }
        public void glUniform1f(int location, float v0) { Native.glUniform1f(location, v0); }
        public void glUniform1i(int location, int v0) { Native.glUniform1i(location, v0); }
        public void glUniform3fv(int location, int count, float[] value) { Native.glUniform3fv(location, count, value); }
        public void glUseProgram(int program) { Native.glUseProgram(program); }
        public void glVertex3f(float x, float y, float z) { Native.glVertex3f(x, y, z); }
        public void glViewport(int x, int y, int width, int height) { Native.glViewport(x, y, width, height); }

        /// <summary>
        /// Shows the back buffer of the X window hdc (glXSwapBuffers).
        /// </summary>
        public void wglSwapBuffers(IntPtr hdc)
        {
            // Unlike CSGL12, whose wglSwapBuffers swaps through a Windows device context, this
            // stub calls glXSwapBuffers on the display given to the constructor, so hdc must be an
            // X window on that display.
            Native.glXSwapBuffers(display, hdc);
        }
    }
}
