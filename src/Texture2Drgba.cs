/*
 * Four-channel float texture: setupTexture allocates a zero-filled RGBA image of actualWidth by
 * actualHeight texels, four floats each, then writes data into its top-left width by height region
 * with glTexSubImage2D.
 */
using CSGL12;

namespace FlowMarkt
{
	class Texture2Drgba : Texture2D
	{
		protected override void setupTexture() {
			float[] blankImage = new float[actualWidth*actualHeight*4];
			for(int i=0; i<blankImage.Length; i++) blankImage[i] = 0;
			gl.glTexImage2D(GL.GL_TEXTURE_2D, 0, GL.GL_RGBA, actualWidth, actualHeight, 0, GL.GL_RGBA, GL.GL_FLOAT, blankImage);
			gl.glTexSubImage2D(GL.GL_TEXTURE_2D, 0, 0, 0, width, height, GL.GL_RGBA, GL.GL_FLOAT, data);
		}

		public Texture2Drgba(GL _gl) : base(_gl) {
			data = new float[] {
				1.0f, 0.0f, 0.0f, 1.0f,
				0.0f, 1.0f, 0.0f, 1.0f,
				0.0f, 0.0f, 1.0f, 1.0f,
				1.0f, 1.0f, 1.0f, 0.5f,
				1.0f, 1.0f, 1.0f, 0.5f,
				1.0f, 1.0f, 1.0f, 0.5f,
				1.0f, 1.0f, 1.0f, 1.0f,
				0.5f, 0.5f, 0.5f, 1.0f,
				0.0f, 0.0f, 0.0f, 1.0f
			};
		}
	}
}
