using System;
using System.IO;

namespace FlowMarkt
{
    /// <summary>
    /// Das rechtwinklige 2D-Gitter eines Datensatzes: x ändert sich entlang einer Zeile, y entlang einer Spalte,
    /// die Abstände dürfen ungleich sein. Vertex-Id = x + y * DimX.
    /// </summary>
    public class FlowGeometry
    {
        private int dimX;
        private int dimY;
        private Vec3[] geometryData = new Vec3[0];
        private float[] linesX = new float[0];
        private float[] linesY = new float[0];

        public int DimX { get { return dimX; } }
        public int DimY { get { return dimY; } }
        /// <summary>
        /// These rely on the grid lines being sorted ascending; the first and last line are the
        /// extent.
        /// </summary>
        public float MinX { get { return linesX[0]; } }
        public float MaxX { get { return linesX[dimX - 1]; } }
        public float MinY { get { return linesY[0]; } }
        public float MaxY { get { return linesY[dimY - 1]; } }
        public Vec3[] GeometryData { get { return geometryData; } }

        /// <summary>
        /// Liest das Gitter: dimX und dimY aus dem Header ("SN4DB dimX dimY dimZ channels timesteps time"),
        /// dann x, y, z jedes Vertex als float.
        /// </summary>
        /// <returns>False, wenn das Gitter nicht 2D ist</returns>
        public bool readFromFile(string header, BinaryReader reader)
        {
            // Skips the 6-char prefix and trims NUL padding, so fields[0..2] are dimX, dimY and
            // dimZ.
            string[] fields = header.Substring(6).Trim('\0', ' ').Split(new char[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
            int dimZ = Convert.ToInt32(fields[2]);
            if (dimZ != 1)
            {
                Console.WriteLine("Only 2D grids can be loaded, this one has dimZ = " + dimZ);
                return false;
            }
            dimX = Convert.ToInt32(fields[0]);
            dimY = Convert.ToInt32(fields[1]);

            geometryData = new Vec3[dimX * dimY];
            // C# evaluates arguments left to right, so each Vec3 reads x, y, z in file order.
            for (int i = 0; i < geometryData.Length; i++)
                geometryData[i] = new Vec3(reader.ReadSingle(), reader.ReadSingle(), reader.ReadSingle());

            // Gitterlinien: x aus der ersten Zeile, y aus der ersten Spalte
            linesX = new float[dimX];
            // x lines come from the first row and y lines from the first column. Other rows and
            // columns are assumed to share them.
            for (int x = 0; x < dimX; x++)
                linesX[x] = geometryData[x][0];
            linesY = new float[dimY];
            for (int y = 0; y < dimY; y++)
                linesY[y] = geometryData[y * dimX][1];
            return true;
        }

        /// <summary>
        /// Liefert die vier Eck-Vertices der Zelle, die pos enthält, und ihre bilinearen Gewichte.
        /// </summary>
        /// <returns>False außerhalb des Gitters</returns>
        public bool getInterpolationAt(Vec3 pos, int[] ids, float[] weights)
        {
            int x, y;
            float tx, ty;
            if (!findCell(linesX, pos[0], out x, out tx) || !findCell(linesY, pos[1], out y, out ty))
                return false;

            // The corners are (x, y), (x+1, y), (x, y+1), (x+1, y+1), matching the weight order
            // below.
            ids[0] = x + y * dimX;
            ids[1] = x + 1 + y * dimX;
            ids[2] = x + (y + 1) * dimX;
            ids[3] = x + 1 + (y + 1) * dimX;
            // With tx 0.25 and ty 0.5, the weights are 0.375, 0.125, 0.375, 0.125, which sum to 1.
            weights[0] = (1 - tx) * (1 - ty);
            weights[1] = tx * (1 - ty);
            weights[2] = (1 - tx) * ty;
            weights[3] = tx * ty;
            return true;
        }

        /// <summary>
        /// Sucht die Zelle zwischen zwei Gitterlinien, die v enthält, und die relative Lage von v darin.
        /// </summary>
        private static bool findCell(float[] lines, float v, out int cell, out float t)
        {
            cell = 0;
            t = 0;
            // Both ends are inclusive and at least two lines are needed. A value on the last line
            // lands in the last cell with t = 1.
            if (lines.Length < 2 || v < lines[0] || v > lines[lines.Length - 1])
                return false;
            // The scan stops at lines.Length - 2 so that cell + 1 is always a valid line.
            while (cell < lines.Length - 2 && v > lines[cell + 1])
                cell++;
            t = (v - lines[cell]) / (lines[cell + 1] - lines[cell]);
            return true;
        }

        /// <summary>
        /// Bildet normierte Koordinaten [0,1]^2 auf die Ausdehnung des Gitters ab.
        /// </summary>
        public Vec3 unNormalizeCoords(Vec3 pos)
        {
            // z passes through unchanged. x = 0.5 over the extent 2..6 gives 4.
            return new Vec3(MinX + pos[0] * (MaxX - MinX), MinY + pos[1] * (MaxY - MinY), pos[2]);
        }

        /// <summary>
        /// Halber kleinster Abstand benachbarter Gitterlinien in x: die Abtastlänge nach Nyquist.
        /// </summary>
        public float getNiquistLengthX()
        {
            return getNiquistLength(linesX);
        }

        public float getNiquistLengthY()
        {
            return getNiquistLength(linesY);
        }

        private static float getNiquistLength(float[] lines)
        {
            float min = float.MaxValue;
            for (int i = 0; i + 1 < lines.Length; i++)
                min = Math.Min(min, lines[i + 1] - lines[i]);
            return min / 2;
        }
    }
}
