/*
 * Holds one float per grid vertex of a FlowGeometry, filled per vertex or from an interleaved raw
 * array, while tracking the minimum, maximum and largest absolute value seen. Position lookups ask
 * the geometry for four vertex ids and weights and blend the stored values; normalized positions
 * are first mapped back to geometry coordinates. Grid sampling and texture export both walk the
 * geometry bounds through that lookup. Export rescales each sample to [0,1] using the tracked
 * extremes, so values must be loaded before exporting.
 */
using System;
using GL = CSGL12.GL;

namespace FlowMarkt {
  public class FlowChannel { // stores one scalar field, defined over the flowgeometry
    public enum MappingTypes : int {
        LinearMinMax = 0, LinearCentered = 1
    }

    private FlowGeometry geom;
    private float[] values;
    
    private float minimum;
    private float maximum;
    private float absmaximum;

    public FlowChannel(FlowGeometry g) {
      geom = g;
      
      // Init all values to 0.0f
      values = new float[geom.DimX * geom.DimY];
      
      // Sentinels: the first value stored replaces both extremes. The extremes only ever widen,
      // even when a vertex is later overwritten with a smaller value.
      minimum = float.MaxValue;
      maximum = float.MinValue;
      absmaximum = float.MinValue;

      Console.WriteLine("ok");
    }

    public void setValue(int vtxID, float val) {
      values[vtxID] = val;
      minimum = val < minimum ? val : minimum;
      maximum = val > maximum ? val : maximum;
      absmaximum = Math.Abs(val) > absmaximum ? Math.Abs(val) : absmaximum;
    }

    // Benutzt die Information aus dem Geometrie-Objekt
    // um mittels bilinearer interpolation konsistente Werte 
    // innerhalb des von Geometrie unterspannten Bereichs zu liefern.
    public float getValue(Vec3 pos) {
      int[] ids = new int[4];
      float[] weights = new float[4];
      // Zunächst berechnet man den Fluss an der gesuchten Position
      if (geom.getInterpolationAt(pos, ids, weights))
      {
          // Weighted sum of the four vertices the geometry picked; a position outside the geometry
          // yields 0 rather than an exception.
          return values[ids[0]] * weights[0] + values[ids[1]] * weights[1]
              + values[ids[2]] * weights[2] + values[ids[3]] * weights[3];
      }
      else
      {
          Console.WriteLine("Outside of the dataset");
          return 0.0f;
      }
    }

    public void copyValues(float[] rawdata, int vtxSize, int offset) {
      for (int i=0  ; i<geom.DimX*geom.DimY; i++) {
        // Reads one component out of interleaved vertex records: with vtxSize 3 and offset 1,
        // vertex 2 reads rawdata[7]. rawdata must reach index (DimX*DimY-1)*vtxSize+offset.
        values[i]  = rawdata[i*vtxSize + offset];
        minimum    = values[i]       < minimum    ? values[i]       : minimum;
        maximum    = values[i]       > maximum    ? values[i]       : maximum;
        absmaximum = Math.Abs(values[i]) > absmaximum ? Math.Abs(values[i]) : absmaximum;
      }
      Console.WriteLine("Maximum value in channel: {0}", maximum);
      Console.WriteLine("Minimum value in channel: {0}", minimum);
    }

    public float getValue(int vtxID) {
      return values[vtxID];
    }

    public float getValueNormPos(Vec3 pos) {
      // Maps the normalized position to geometry coordinates before interpolating.
      Vec3 p = geom.unNormalizeCoords(pos);
      return getValue(p);
    }

    public float getValueNormPos(float x, float y) {
      return getValueNormPos(new Vec3(x, y));
    }

    private float normalizeValue(float val) {
        // Maps [minimum, maximum] onto [0,1]: with minimum -2 and maximum 6, the value 2 gives
        // 0.5. Until two distinct values are stored it returns 0.
        return maximum > minimum ? (val - minimum) / (maximum - minimum) : 0f;
    }

    private float normalizeValueCentered(float val) {
        // Maps [-absmaximum, absmaximum] onto [0,1] with zero at 0.5: with absmaximum 4, the value
        // -2 gives 0.25.
        return absmaximum > 0 ? (val / (2 * absmaximum) + 0.5f) : 0.5f;
    }
    
    public float Min { get { return minimum; } }
    public float Max { get { return maximum; } }
    public float Range { get { return (maximum - minimum); } }
    public float AbsMax { get { return absmaximum; } }

    // Assumes normalized positions over the geometry extents
    public float[] sampleRegular(int width, int height) {
        float[] tmp = new float[width * height];
        // Each step divides the extent by the sample count, so the last sample sits one step
        // before MaxX/MaxY; output is row-major with rows along y.
        float xstep = (geom.MaxX - geom.MinX) / width;
        float ystep = (geom.MaxY - geom.MinY) / height;
        for (int j = 0; j < height; j++) {
            for (int i = 0; i < width; i++) {
                tmp[j * width + i] = this.getValue(new Vec3(geom.MinX + xstep * i, geom.MinY + ystep * j));
            }
        }
        return tmp;
    }

    [Obsolete("In allen Belangen sinnvoller FlowData::writeToTexture zu verwenden")]
    public void writeToTexture(Texture2DFloat target, FlowChannel.MappingTypes mapping) {
            Console.WriteLine("writeToTexture: called");
            ProgressForm.ShowFrame("Generiere Textur...");
            ProgressForm.SetProgress(0);

           float xstep = geom.getNiquistLengthX();
           float ystep = geom.getNiquistLengthY();

           int xSteps = 0;
           int ySteps = 0;
           
           // Counts how many steps fit from Min to Max by repeated float addition, so rounding can
           // add or drop one sample; an extent of 1 with step 0.25 gives 4.
           for (float x = geom.MinX; x < geom.MaxX; x += xstep)
                xSteps++;
           for (float y = geom.MinY; y < geom.MaxY; y += ystep)
                ySteps++;

           Console.WriteLine("writeToTexture: xSteps: " + xSteps + ", ySteps: " + ySteps);
           int progress_last = 0;
           float[] data = new float[xSteps * ySteps];
           for (int y = 0; y < ySteps; y++) {
               // Progress is pushed only when the truncated percentage grows, e.g. every second
               // row when ySteps is 200.
               int percent = (int)((y / (double)ySteps) * 100.0);
               if (percent > progress_last) {
                   progress_last = percent;
                   ProgressForm.SetProgress(percent);
               }

               for (int x = 0; x < xSteps; x++) {
                   float val = this.getValue(new Vec3(geom.MinX + xstep * x, geom.MinY + ystep * y));
                   // A mapping not listed here leaves the texel at its initial 0.
                   switch (mapping) {
                       case MappingTypes.LinearMinMax:
                           data[y * xSteps + x] = normalizeValue(val);
                           break;
                       case MappingTypes.LinearCentered:
                            data[y * xSteps + x] = normalizeValueCentered(val);
                            break;
                   }
               }
           }
           
           ProgressForm.CloseFrame();
           target.setData(data, xSteps, ySteps);	
    }
    
  }
}
