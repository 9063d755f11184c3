using System;
using CSGL12;

namespace FlowMarkt
{
    /// <summary>
    /// Steht für die lokale und GPU-Repräsentation von texturierten Oberflächen
    /// </summary>
    public abstract class Texture2D
    {
        private const int GL_POINT_SPRITE = 0x8861;
        private const int GL_COORD_REPLACE = 0x8862;

        /// <summary>
        /// Wird verwendet um die Texture/das Bild, welches auf der GPU liegt, anzusprechen
        /// </summary>
        protected int[] textureHandle;
        protected GL gl;
        protected float[] data;
        protected int width, height;
        protected int textureUnit;
        protected int actualWidth, actualHeight;
        protected float maxTexCoordWidth, maxTexCoordHeight;
        /// <summary>
        /// Wird in einem abgeleiteten Renderer/Shader implementiert und spezifiziert wie die Textur vom CPU- auf GPU-Speicher
        /// kommt.
        /// </summary>
        protected abstract void setupTexture();

        public int TextureHandle
        {
            get { return textureHandle[0]; }
        }

        public int Width
        {
            get { return width; }
        }

        public int Height
        {
            get { return height; }
        }

        public int TextureUnit
        {
            get { return textureUnit; }
        }

        public int ActualWidth
        {
            get { return actualWidth; }
        }

        public int ActualHeight
        {
            get { return actualHeight; }
        }

        public float MaxTexCoordWidth
        {
            get { return maxTexCoordWidth; }
        }

        public float MaxTexCoordHeight
        {
            get { return maxTexCoordHeight; }
        }

        public float[] Data
        {
            get { return data; }
        }

        protected Texture2D(GL _gl)
        {
            gl = _gl;
            textureHandle = null;
            // A GL texture name is requested during construction, so gl must be assigned first.
            generateHandle();
            // These defaults match the 3x3 RGB image built in the Texture2Drgb constructor.
            width = 3;
            height = 3;
            textureUnit = 0;
        }

        /// <summary>
        /// Erzeugt einen Handle auf GPU-Seite
        /// </summary>
        protected void generateHandle()
        {
            textureHandle = new int[1];
            gl.glGenTextures(1, textureHandle);
            Console.WriteLine("Texture handle generated: " + textureHandle[0]);
        }

        /// <summary>
        /// Bind-Texture
        /// </summary>
        public void bind()
        {
            if (textureHandle == null)
                throw new Exception("Texture bind failed: texture handle is null");
            gl.glActiveTexture(GL.GL_TEXTURE0 + textureUnit);
            gl.glBindTexture(GL.GL_TEXTURE_2D, textureHandle[0]);
        }

        /// <summary>
        /// Unbind-Texture
        /// </summary>
        public void unbind()
        {
            gl.glBindTexture(GL.GL_TEXTURE_2D, 0);
            // Unit 0 is left active, whichever unit bind() selected.
            gl.glActiveTexture(GL.GL_TEXTURE0);
        }

        /// <summary>
        /// Löscht die Texture
        /// </summary>
        public void delete()
        {
            if (textureHandle == null)
                throw new Exception("Texture bind failed: texture handle is null");
            gl.glDeleteTextures(1, textureHandle);
            // After deletion, bind() and delete() throw, and TextureHandle fails on the null
            // array.
            textureHandle = null;
        }

        /// <summary>
        /// Bild als Daten im CPU Speicher sichern.
        /// </summary>
        /// <param name="_data"></param>
        public void setData(float[] _data, int _width, int _height)
        {
            // Only the array reference and size are stored. Nothing reaches the GPU until load()
            // runs again.
            this.data = _data;
            this.width = _width;
            this.height = _height;
        }

        /// <summary>
        /// Laden der Texture auf die GPU
        /// </summary>
        public void load(int _textureUnit)
        {
            // This is set before bind() so that bind() selects the requested unit.
            textureUnit = _textureUnit;
            gl.glEnable(GL.GL_TEXTURE_2D);
            bind();

            // Texturkoordinaten für Point-Sprites ersetzen
            gl.glTexEnvi(GL_POINT_SPRITE, GL_COORD_REPLACE, GL.GL_TRUE);

            // The GPU storage is padded to the next power of two in each direction. For the
            // default 3x3 image, actualWidth and actualHeight are both 4.
            actualWidth = getNextPowerOfTwo(width);
            actualHeight = getNextPowerOfTwo(height);

            // This is the share of the padded texture that holds real pixels. For 3/4 it is 0.75,
            // so texture coordinates should stop there instead of at 1.0.
            maxTexCoordWidth = (float)width / (float)actualWidth;
            maxTexCoordHeight = (float)height / (float)actualHeight;

            // setupTexture and setTexParameter act on whatever texture is currently bound. They
            // must run between bind() and unbind().
            setupTexture();
            setTexParameter();
            unbind();
        }

        /// <summary>
        /// Spezifische Parameter der OpenGL-Texture in Ableitungen einstellen
        /// </summary>
        protected virtual void setTexParameter()
        {
            gl.glTexParameteri(GL.GL_TEXTURE_2D, GL.GL_TEXTURE_MIN_FILTER, GL.GL_LINEAR);
            gl.glTexParameteri(GL.GL_TEXTURE_2D, GL.GL_TEXTURE_MAG_FILTER, GL.GL_LINEAR);
            gl.glTexParameteri(GL.GL_TEXTURE_2D, GL.GL_TEXTURE_WRAP_S, GL.GL_CLAMP_TO_EDGE);
            gl.glTexParameteri(GL.GL_TEXTURE_2D, GL.GL_TEXTURE_WRAP_T, GL.GL_CLAMP_TO_EDGE);
        }

        /// <summary>
        /// Lineare Interpolation zwischen den Pixeln der Textur festlegen
        /// </summary>
        public void setLinear()
        {
            bind();
            gl.glTexParameteri(GL.GL_TEXTURE_2D, GL.GL_TEXTURE_MIN_FILTER, GL.GL_LINEAR);
            gl.glTexParameteri(GL.GL_TEXTURE_2D, GL.GL_TEXTURE_MAG_FILTER, GL.GL_LINEAR);
            unbind();
        }

        /// <summary>
        /// Darstellung einzelner Pixeln deaktivieren
        /// </summary>
        public void setNearest()
        {
            bind();
            gl.glTexParameteri(GL.GL_TEXTURE_2D, GL.GL_TEXTURE_MIN_FILTER, GL.GL_NEAREST);
            gl.glTexParameteri(GL.GL_TEXTURE_2D, GL.GL_TEXTURE_MAG_FILTER, GL.GL_NEAREST);
            unbind();
        }

        /// <summary>
        /// Get nächste 2er-Potenz von Value
        /// </summary>
        public static int getNextPowerOfTwo(int value)
        {
            // Values up to 1, including zero and negatives, return 1. Inputs above 2^30 have no
            // int power of two to reach.
            int result = 1;
            while (result < value)
                result *= 2;
            return result;
        }
    }

    class Texture2Drgb : Texture2D
    {
        public Texture2Drgb(GL _gl) : base(_gl)
        {
            // 3 (x) * 3 (y) * 3 (rgb)
            this.data = new float[] {
				1, 0, 0, 1, 1, 1, 1, 0, 0,
				1, 1, 1, 1, 0, 0, 1, 1, 1,
				1, 0, 0, 1, 1, 1, 1, 0, 0
			};
        }

        protected override void setupTexture()
        {
            // The full padded area is first allocated as zeros, then only width*height pixels from
            // data are uploaded. Data must therefore hold at least width*height*3 floats in RGB
            // order.
            float[] blankImage = new float[actualWidth * actualHeight * 3];
            for (int i = 0; i < blankImage.Length; i++)
                blankImage[i] = 0;

            // Speicher auf GPU mit Nullen
            gl.glTexImage2D(GL.GL_TEXTURE_2D, 0, GL.GL_RGB, actualWidth, actualHeight, 0, GL.GL_RGB, GL.GL_FLOAT, blankImage);
            // Bereich außerhalb wird beim Sampling ignoriert - sonst staendig Nullen
            gl.glTexSubImage2D(GL.GL_TEXTURE_2D, 0, 0, 0, width, height, GL.GL_RGB, GL.GL_FLOAT, data);
        }
    }
}
