/*
 * A 1D RGBA texture whose default content is a grey ramp from black to white with full alpha.
 */
namespace FlowMarkt
{
    class Texture1Drgba : Texture1D
    {
        public Texture1Drgba(CSGL12.GL _gl) : base(_gl) {
            data = getDefaultTfRgba(3);
        }

        protected override void setupTexture() {
            float[] tmp = new float[actualWidth * 4]; // Is initialized with zeros at creation
            for (int i = 0; i < tmp.Length; i++)
                tmp[i] = 0.0f;
            // Allocates the full power-of-two texture zeroed, then writes only the first width
            // texels, so the padding stays transparent black; data must hold width*4 floats.
            gl.glTexImage1D(CSGL12.GL.GL_TEXTURE_1D, 0, CSGL12.GL.GL_RGBA, actualWidth, 0, CSGL12.GL.GL_RGBA, CSGL12.GL.GL_FLOAT, tmp);    
            gl.glTexSubImage1D(CSGL12.GL.GL_TEXTURE_1D, 0, 0, width, CSGL12.GL.GL_RGBA, CSGL12.GL.GL_FLOAT, data);
    }

        public static float[] getDefaultTfRgba(int dim) {
            float[] tmp = new float[dim * 4];

            int i=0;
            float last = 0.0f;
            // dim 3 gives step 0.5 and greys 0, 0.5 and 1.
            float step = 1.0f / (dim - 1);
            while (i < tmp.Length) {
                tmp[i++] = last;
                tmp[i++] = last;
                tmp[i++] = last;
                tmp[i++] = 1.0f;
                last += step;
            }

            return tmp;
        }
    }
}
