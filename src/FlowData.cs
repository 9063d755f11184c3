using System;
using System.IO;

namespace FlowMarkt
{
    /// <summary>
    /// Holds one geometry and up to 16 channel slots. freeChannel[i] is true while slot i is empty,
    /// and a channel keeps its slot index until it is deleted.
    /// </summary>
    internal class FlowData
    {
        public enum MappingTypes
        {
            LinearMinMax,
            LinearCentered
        }

        private const int max_channels = 16;
        private int timesteps;
        private FlowGeometry geometry;
        private bool[] freeChannel;
        private FlowChannel[] channels;

        public FlowData()
        {
            geometry = new FlowGeometry();
            channels = new FlowChannel[max_channels];
            freeChannel = new bool[max_channels];
            for (int i = 0; i < max_channels; i++)
            {
                channels[i] = null;
                freeChannel[i] = true;
            }
        }

        /// <summary>
        /// The finalizer only empties the occupied slots.
        /// </summary>
        ~FlowData()
        {
            for (int i = 0; i < max_channels; i++)
                if (!freeChannel[i]) deleteChannel(i);
        }

		//---------------------------------------------------

        /// <summary>
		/// Loads a set of grid and simulation files, &lt;Filename&gt;.gri and
		/// &lt;Filename&gt;.00000.dat for grid and simulation data, respectively.
        /// </summary>
		/// <param name="filename">Base file</param>
		/// <returns>True if loading succeeded</returns>
        public bool loadDataset(string filename)
        {
			BinaryReader gridreader=null;
            BinaryReader simreader=null;

			// keep the full header for later use
			string header;

			// Set filename
			int lastpoint=filename.LastIndexOf(".");
			// Strips the extension, so picking "run.gri" loads "run.gri" and "run.00000.dat".
			if(lastpoint!=-1) {
				filename=filename.Substring(0,lastpoint);
			}

			// First step: load the geometry
			string gridfile=filename+".gri";
			Console.WriteLine("- Loading grid file '"+gridfile+"' ... ");
			gridreader = new BinaryReader(File.OpenRead(gridfile));

			// read grid file
			header=new string(gridreader.ReadChars(40));

			// evaluate header
			bool isGrid;
			// gridreader already sits past the 40-char header, so readFromFile starts at the
			// vertex data. The using block closes the reader even if reading throws.
			using(gridreader)
				isGrid=geometry.readFromFile(header,gridreader);
			if(!isGrid)
				return false;
			else {

                int niX,niY,niZ;
				float referenceTime;

				// find text part: 200 CSSWT DATASET DESCRIPTOR t-ni x-ni y-ni z-ni timesteps times version ...
				int end=header.IndexOf('\0')-6;
				if(end<0) end=header.Length-6;
				string text=header.Substring(6,end).Trim();

				// fetch time data
				niX=System.Convert.ToInt32(text.Substring(0,text.IndexOf(" ")));
				text=text.Substring(text.IndexOf(" ")+1).Trim();

				// Fields are read in the order dimX, dimY, dimZ, channel count, timesteps,
				// reference time. Each of these parses needs a space after its field, otherwise
				// IndexOf returns -1 and Substring throws.
				niY=System.Convert.ToInt32(text.Substring(0,text.IndexOf(" ")));
				text=text.Substring(text.IndexOf(" ")+1).Trim();

				niZ=System.Convert.ToInt32(text.Substring(0,text.IndexOf(" ")));
				text=text.Substring(text.IndexOf(" ")+1).Trim();

				// The fourth field, the channel count, overwrites the dimZ value read just before.
				niZ=System.Convert.ToInt32(text.Substring(0,text.IndexOf(" ")));
				text=text.Substring(text.IndexOf(" ")+1).Trim();

                // timesteps
				timesteps=System.Convert.ToInt32(text.Substring(0,text.IndexOf(" ")));
				// The guard lets the reference time be the last field in the text.
				if(text.IndexOf(" ")!=-1) text=text.Substring(text.IndexOf(" ")+1);

				// reference time
				referenceTime=System.Convert.ToSingle(text.Trim().Split(' ')[0]);

				Console.WriteLine("Channels: {0}\nTimesteps: {1}\n",niZ,timesteps);

				// Second step: load the first simulation file
				string simfile=filename+".00000.dat";
				Console.WriteLine("- Loading grid file '"+simfile+"' ... ");
				simreader = new BinaryReader(File.OpenRead(simfile));

				// Add three more channels for positions
				niZ=niZ+3;

                // niZ now includes the three extra values. Every vertex record in the .dat file is
                // niZ floats, and the file must hold niZ * DimX * DimY of them.
                int[] ids = new int[niZ];
                float[] data = new float[niZ * geometry.DimX * geometry.DimY];

				// Read from simreader and create channels
                using (simreader)
                {
                    for (int i = 0; i < niZ * geometry.DimX * geometry.DimY; i++)
                    {
                        // If the file ends early, ReadBytes returns fewer than 4 bytes and
                        // BitConverter throws. Floats are decoded in the machine's byte order.
                        data[i] = System.BitConverter.ToSingle(simreader.ReadBytes(4), 0);
                    }
                }

				// fill channels from buffer
                for (int i = 0; i < niZ; i++)
                {
                    // The object is fresh, so slots fill in order and ids[i] equals i. Channel
                    // index therefore equals the value's position within a vertex record.
                    ids[i] = createChannel();
                    // More than 16 values per vertex makes the load fail. Slots filled before that
                    // stay occupied.
                    if (ids[i] < 0) return false;
                    // Channel i takes every niZ-th float starting at i.
                    channels[ids[i]].copyValues(data, niZ, i);
                }

                return true;
            }
        }

        public int NumTimesteps
        {
            get { return timesteps; }
        }

        public int createChannel()
        {
            // find free slot
            int index = 0;
            // The lowest free slot is reused first, including slots freed by deleteChannel.
            while (index < max_channels && !freeChannel[index])
                index++;

            if (index < max_channels)
            {
                Console.WriteLine("Creating channel at " + index + " ... ");
                channels[index] = new FlowChannel(geometry);
                freeChannel[index] = false;
                return index;
            }
            else
            {
                Console.WriteLine("There is no free channel slot!");
                // -1 means all slots are taken, and callers test for a negative index.
                return -1;
            }
        }

        public void deleteChannel(int i)
        {
            if (!freeChannel[i])
            {
                Console.WriteLine("Deleting channel at " + i + " ... ");
                channels[i] = null;
                freeChannel[i] = true;
            }
            else
                Console.WriteLine("Tried to delete a non-existing channel at " + i + ".");
        }

        public FlowChannel getChannel(int i)
        {
            return channels[i];
        }

        public int createChannelGeometry(int dimension)
        {
            int new_id = createChannel();
            if (new_id < 0) return new_id;

            // Flattens the vertex positions to x, y, z triples. dimension 0, 1 or 2 then picks
            // that coordinate for every vertex.
            float[] alc_data = new float[geometry.GeometryData.Length * 3];

            for (int i = 0; i < geometry.GeometryData.Length; i++)
            {
                alc_data[i * 3] = geometry.GeometryData[i][0];
                alc_data[i * 3 + 1] = geometry.GeometryData[i][1];
                alc_data[i * 3 + 2] = geometry.GeometryData[i][2];
            }

            channels[new_id].copyValues(alc_data, 3, dimension);

            return new_id;
        }

		/// <summary>
		/// Creates a new channel (based on its indices) containing the sum of squared vector coordinates.
		/// Both two- and three-dimensional vectors are supported as not existing coordinates are
		/// indicated by a negative index.
		/// </summary>
		/// <param name="chX">Index of X-coordinate</param>
		/// <param name="chY">Index of Y-coordinate</param>
		/// <param name="chZ">Index of Z coordinate (optional)</param>
		/// <returns>New index</returns>
        public int createChannelVectorLength(int chX, int chY, int chZ)
        {
            // A negative chZ selects the two-component case.
            if (chZ >= 0)
                return createChannelVectorLength(getChannel(chX), getChannel(chY), getChannel(chZ));
            else
                return createChannelVectorLength(getChannel(chX), getChannel(chY), null);
        }

        public int createChannelVectorLength(FlowChannel chX, FlowChannel chY, FlowChannel chZ)
        {
            int index = createChannel();
            if (index < 0) return index;

            if (chZ != null)
            {
                // Stores the Euclidean length per vertex; the components (3, 4) give 5.
                for (int i = 0; i < geometry.DimX * geometry.DimY; i++)
                    channels[index].setValue(i, (float)Math.Sqrt(chX.getValue(i) * chX.getValue(i) + chY.getValue(i) * chY.getValue(i) + chZ.getValue(i) * chZ.getValue(i)));
            }
            else
            {
                for (int i = 0; i < geometry.DimX * geometry.DimY; i++)
                    channels[index].setValue(i, (float)Math.Sqrt(chX.getValue(i) * chX.getValue(i) + chY.getValue(i) * chY.getValue(i)));
            }

            return index;
        }

        /// <summary>
        /// Creates a 2d texture with resolution based on the niquist theorem, and maps the values
        /// of flowchannels to its red, green and blue components.
        /// Channel values are either linearly mapped between their minimum and maximum values (LinearMinMax),
        /// or centered at zero and mapped linearly between the negative and positive maximum values (LinearCentered).
        /// </summary>
        /// <param name="channels">Indices of channels to be written into the texture</param>
        /// <param name="target">Target texture</param>
        /// <param name="maxSize">Max. resolution of the texture</param>
        /// <param name="mapping">Mapping mode</param>
        public void writeToTexture(int[] channels, Texture2D target, int maxSize, MappingTypes mapping)
        {
            Console.WriteLine("FlowData::writeToTexture: called");

            // An empty selection is rejected before any sampling.
            if (channels.Length < 1)
                throw new ArgumentException("Es muss zumindest ein Channel ausgewählt sein");

            // determine niquist length resolution
            float ni_x = geometry.getNiquistLengthX();
            // Niquist Y
            float ni_y = geometry.getNiquistLengthY();
            // Sampling Steps X
            int sampling_x = (int)((geometry.MaxX - geometry.MinX) / ni_x);
            // Sampling Steps Y
            int sampling_y = (int)((geometry.MaxY - geometry.MinY) / ni_y);

            // Samples per axis are the extent divided by the Nyquist length, truncated. An extent
            // of 10 with a smallest line spacing of 0.5 gives 10 / 0.25 = 40.
            Console.WriteLine("FlowData::writeToTexture: Niquist xSteps=" + sampling_x + "; ySteps=" + sampling_y + ";");

            int maxCoord = Math.Max(sampling_x, sampling_y);

            if (maxCoord > maxSize)
            {
                // Shrinks both axes by the same factor so the aspect ratio is kept. 600 x 300 with
                // maxSize 256 becomes 256 x 128, with integer division truncating.
                sampling_x = sampling_x * maxSize / maxCoord;
                sampling_y = sampling_y * maxSize / maxCoord;
            }

            Console.WriteLine("FlowData::writeToTexture: Using   xSteps=" + sampling_x + "; ySteps=" + sampling_y + ";");

            // determine channels and normalization constants
            float groupMinValue = float.MaxValue, groupMaxValue = float.MinValue, groupAbsMax = 0.0f;
            float[][] data = new float[channels.Length][];

            for (int k = 0; k < channels.Length; k++)
            {
                data[k] = this.channels[channels[k]].sampleRegular(sampling_x, sampling_y);

                // Min, max and abs-max are pooled over all selected channels, so they share one
                // scale and stay comparable within the texture.
                float minValue = this.channels[channels[k]].Min;
                float maxValue = this.channels[channels[k]].Max;
                float absMax = this.channels[channels[k]].AbsMax;

                if (minValue < groupMinValue) groupMinValue = minValue;
                if (maxValue > groupMaxValue) groupMaxValue = maxValue;
                if (absMax > groupAbsMax) groupAbsMax = absMax;
            }

            // sample data lines for all selected channels and normalize it
            float[] iData = new float[channels.Length * sampling_x * sampling_y];

            for (int k = 0; k < channels.Length; k++)
            {
                for (int i = 0; i < sampling_x * sampling_y; i++)
                {
                    // Interleaves channels per texel: channel k of texel i sits at i *
                    // channels.Length + k, so three channels give RGB triples.
                    iData[i * channels.Length + k] = data[k][i];

                    // Samples outside the grid come back as 0, which can widen the pooled range
                    // here.
                    if (data[k][i] < groupMinValue) groupMinValue = data[k][i];
                    if (data[k][i] > groupMaxValue) groupMaxValue = data[k][i];
                }
            }

            for (int i = 0; i < iData.Length; i++)
            {
                switch (mapping)
                {
                    case MappingTypes.LinearMinMax:
                        // This is the same LinearMinMax and LinearCentered mapping as in
                        // FlowChannel, applied with the pooled constants.
                        iData[i] = groupMaxValue > groupMinValue ? (iData[i] - groupMinValue) / (groupMaxValue - groupMinValue) : 0f;
                        break;
                    case MappingTypes.LinearCentered:
                        iData[i] = groupAbsMax > 0 ? (iData[i] / (2.0f * groupAbsMax)) + 0.5f : 0.5f;
                        break;
                    default:
                        throw new ArgumentException("Invalid mapping", "mapping");
                }
            }

            target.setData(iData, sampling_x, sampling_y);

        }

        /// <summary>
        /// Counts only the leading run of occupied slots. With slots 0-5 used and 6 free, the
        /// result is 6 even if later slots are used.
        /// </summary>
        public int getChannelCount()
        {
            int count = 0;
            for (; count < max_channels; count++)
                if (freeChannel[count])
                    return count;

            return count;
        }

    }

}
