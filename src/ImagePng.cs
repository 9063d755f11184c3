/*
 * Loads an image file through System.Drawing and flattens it into a float array of RGBA
 * quadruples, rows top to bottom and pixels left to right, with each channel scaled from 0–255 to
 * 0–1, so a red of 51 becomes 0.2.
 */
using GL = CSGL12.GL;
using System.Drawing;

namespace FlowMarkt
{
    class ImagePng
    {
        private int width;
        private int height;
        private float[] rawData;

        public int Width { get { return width; } }
        public int Height { get { return height; } }
        public float[] RawData { get { return rawData; } }

        public ImagePng(string path) {
            Bitmap image = new Bitmap(path);
            width = image.Width;
            height = image.Height;

            rawData = new float[width * height * 4]; // 4 color components, initialized with zeros
            int count = 0;
            for (int i = 0; i < height; i++) {
                for (int j = 0; j < width; j++) {
                    rawData[count] = image.GetPixel(j, i).R / 255.0f;
                    count++;

                    rawData[count] = image.GetPixel(j, i).G / 255.0f;
                    count++;

                    rawData[count] = image.GetPixel(j, i).B / 255.0f;
                    count++;

                    rawData[count] = image.GetPixel(j, i).A / 255.0f;
                    count++;
                }
            }
            // The bitmap is released once its pixels are copied; only the float copy is kept.
            image.Dispose();
        }
    }
}
