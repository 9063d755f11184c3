/*
 * Single-channel float texture: setupTexture allocates a zero-filled luminance image of
 * actualWidth by actualHeight, then writes data into its top-left width by height region with
 * glTexSubImage2D.
 */
using CSGL12;

/*
 * A one channel 2D texture with floating point values
 * */

namespace FlowMarkt
{
	public class Texture2DFloat : Texture2D
	{
		protected override void setupTexture() {
			float[] blankImage = new float[actualWidth*actualHeight];
			for(int i=0; i<blankImage.Length; i++) blankImage[i] = 0;
			gl.glTexImage2D(GL.GL_TEXTURE_2D, 0, GL.GL_LUMINANCE, actualWidth, actualHeight, 0, GL.GL_LUMINANCE, GL.GL_FLOAT, blankImage);
			gl.glTexSubImage2D(GL.GL_TEXTURE_2D, 0, 0, 0, width, height, GL.GL_LUMINANCE, GL.GL_FLOAT, data);
		}

		public Texture2DFloat(GL _gl) : base(_gl) {
			data = new float[] {
				0.0f, 1.0f, 0.0f,
				1.0f, 0.0f, 1.0f,
				0.0f, 1.0f, 0.0f
			};
		}
	}
}
