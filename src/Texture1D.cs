/*
 * Wraps one OpenGL 1D texture. The constructor generates the handle, setData stores texel data and
 * width on the CPU side, and load uploads it on a chosen texture unit by binding, letting the
 * subclass fill the image, then setting linear filtering and edge clamping. The GPU texture is
 * padded to the next power of two, and MaxTexCoordWidth tells callers how much of the coordinate
 * range holds real data.
 */
using System;

namespace FlowMarkt
{
	abstract class Texture1D
	{
        protected CSGL12.GL gl;
		protected float[] data;
		protected int[] textureHandle;
		protected int width;
        protected int textureUnit;
        protected int actualWidth;
        protected float maxTexCoordWidth;
		
		// Handle, use in bind and unbind
        public int TextureHandle { get { return textureHandle[0]; } }
        public int Width { get { return width; } }
        public int TextureUnit { get { return textureUnit; } }
        public int ActualWidth { get { return actualWidth; } }
        public float MaxTexCoordWidth { get { return maxTexCoordWidth; } }
        public float[] Data { get { return data; }}
		
        protected Texture1D(CSGL12.GL _gl)
		{
            gl = _gl;
			textureHandle = null;
			generateHandle();
            // A default width of 3 matches the three-texel default ramp that Texture1Drgba stores.
            width = 3;
            textureUnit = 0;
        }

		protected abstract void setupTexture();

        protected void generateHandle() {
            textureHandle = new int[1];
            gl.glGenTextures(1, textureHandle);
            Console.WriteLine("Texture handle generated: " + textureHandle[0]);
        }
		
		public void bind() 
		{
			if (textureHandle == null)
				throw new Exception("Texture bind failed: texture handle is null");
            gl.glActiveTexture(CSGL12.GL.GL_TEXTURE0 + textureUnit);
			gl.glBindTexture(CSGL12.GL.GL_TEXTURE_1D, textureHandle[0]);
		}
		
		public void unbind()
		{
            // Clears the binding on whichever unit is active, which after bind is the texture's
            // own unit, then returns to unit 0.
            gl.glBindTexture(CSGL12.GL.GL_TEXTURE_1D, 0);
            gl.glActiveTexture(CSGL12.GL.GL_TEXTURE0);
        }
		
		public void delete()
		{
			if (textureHandle == null)
				throw new Exception("Texture bind failed: texture handle is null");
            gl.glDeleteTextures(1, textureHandle);
			// Clearing the handle makes any later bind or delete throw.
			textureHandle = null;
		}
		
		public void setData(float[] _data, int _width)
		{
			// Only stores the array; nothing reaches the GPU until load is called.
			data = _data;
            width = _width;
        }
		
		public void load(int _textureUnit)
		{
            textureUnit = _textureUnit;
            gl.glEnable(CSGL12.GL.GL_TEXTURE_1D);

            bind();

            actualWidth = getNextPowerOfTwo(width);
            // Width 3 pads to 4 texels, so real data covers texture coordinates 0 to 0.75.
            maxTexCoordWidth = (float)width / (float)actualWidth;

            // Runs while this texture is bound, so the subclass's image calls target this handle.
            setupTexture();    
            
            setTexParameter();

            unbind();
        }

        protected virtual void setTexParameter() {
            gl.glTexParameteri(CSGL12.GL.GL_TEXTURE_1D, CSGL12.GL.GL_TEXTURE_MIN_FILTER, CSGL12.GL.GL_LINEAR);
            gl.glTexParameteri(CSGL12.GL.GL_TEXTURE_1D, CSGL12.GL.GL_TEXTURE_MAG_FILTER, CSGL12.GL.GL_LINEAR);
            gl.glTexParameteri(CSGL12.GL.GL_TEXTURE_1D, CSGL12.GL.GL_TEXTURE_WRAP_S, CSGL12.GL.GL_CLAMP_TO_EDGE);
        }
		
		public void setLinear() 
		{
			bind();
            gl.glTexParameteri(CSGL12.GL.GL_TEXTURE_1D, CSGL12.GL.GL_TEXTURE_MIN_FILTER, CSGL12.GL.GL_LINEAR);
            gl.glTexParameteri(CSGL12.GL.GL_TEXTURE_1D, CSGL12.GL.GL_TEXTURE_MAG_FILTER, CSGL12.GL.GL_LINEAR);
			unbind();
        }
		
		public void setNearest()
		{
			bind();
            gl.glTexParameteri(CSGL12.GL.GL_TEXTURE_1D, CSGL12.GL.GL_TEXTURE_MIN_FILTER, CSGL12.GL.GL_NEAREST);
            gl.glTexParameteri(CSGL12.GL.GL_TEXTURE_1D, CSGL12.GL.GL_TEXTURE_MAG_FILTER, CSGL12.GL.GL_NEAREST);
			unbind();
        }

        public static int getNextPowerOfTwo(int value) {
            // Doubles from 1 until reaching value: 5 gives 8, 8 stays 8, and zero or negative
            // input gives 1.
            int retval = 1;
            while (retval < value) retval *= 2;
            return retval;
        }
	}
}
