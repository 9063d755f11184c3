/*
 * Fills the unit square with streamlines of a 2D vector field read from an RGB texture, then draws
 * them with legacy OpenGL calls. The constructor traces one line from a random seed, then works
 * through a queue: seeds are placed dsep to each side of a line's points, and each accepted seed
 * is traced into a new queued line. MetaGrid stores every accepted point, so tracing stops near
 * existing points and crowded seeds are rejected. finalizeForRendering must run before any draw
 * call.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using CSGL12;

namespace FlowMarkt
{

	class Streamlines
	{
		CSGL12.GL gl;

		internal Streamline[] StreamlineArray
		{
			get { return streamlineArray; }
		}

		private Streamline[] streamlineArray;
		private Texture2Drgb tex;

		private MetaGrid mg;

		private Integration integration;

		/// <summary>
		/// Integration step length in unit-square units; equal to dsep, so an Euler step moves
		/// exactly dsep.
		/// </summary>
		private float step;
		private float dsep;
		/// <summary>
		/// Tracing stops within this distance of any stored point, including the line's own earlier
		/// points, so a step no longer than dtest ends a direction at once.
		/// </summary>
		private float dtest;

		private Vec3 color;

		/// <summary>
		/// Width over height; scales the y of sampled directions and the x of render points.
		/// </summary>
		private float aspectRatio;


		private System.Random rand = new System.Random();

		public Streamlines (Texture2Drgb _tex, float _dsep, float _dtest, Integration _integration, Vec3 _color, CSGL12.GL _gl)
		{
			this.gl = _gl;

			tex = _tex;

			dsep = _dsep;
			dtest = _dtest;

			integration = _integration;

			color = _color;

			aspectRatio = ((float)tex.Width)/((float)tex.Height);

			step = dsep;

			mg = new MetaGrid (dsep, dtest);

			// A point in [0,1) is pulled halfway to the centre, into [0.25,0.75): (0.9, 0.1)
			// becomes (0.4, -0.4), then (0.2, -0.2), then (0.7, 0.3).
			Vec3 initPoint = getRandPoints (1)[0];

			initPoint = initPoint - new Vec3 (0.5f, 0.5f, 0f);
			initPoint *= 0.5f;
			initPoint = initPoint + new Vec3 (0.5f, 0.5f, 0f);

			List<Streamline> slToProcess = new List<Streamline>();
			List<Streamline> slProcessed = new List<Streamline>();

			Streamline initStream = calcEvenlySpacedStreamline (initPoint);

			if (initStream != null) {
				slToProcess.Add (initStream);
			} else {
				Console.WriteLine ("Init sl failed");
			}

			// Breadth-first: the front line is expanded, its new lines go to the back, and it
			// moves to the processed list; the loop ends when the queue empties.
			while (true) {
				if (slToProcess.Count > 0) {
					Streamline[] newStreamArr = getAllStreamlines (slToProcess.ElementAt(0));

					slToProcess.AddRange (newStreamArr);
					slProcessed.Add (slToProcess.ElementAt (0));
					slToProcess.RemoveAt (0);
				}
				else {
					break;
				}
			}

			streamlineArray = slProcessed.ToArray ();

			Console.WriteLine ("Streamlines generated: " + streamlineArray.Length);
		}

		//seedPoint in Tex-Space
		private Streamline calcEvenlySpacedStreamline(Vec3 initPoint){

			// Traces both ways from the seed, one step per direction per round, registering each
			// point at once so the other direction and later lines are tested against it;
			// putPoint's value becomes the point's size.
			float? init_dist = mg.putPoint(initPoint);

			if(init_dist.HasValue == false) {
				Console.WriteLine("INIT POINT IS INVALID ... DARF NED SEIN");
				return null;
			}

			List<Vec3> streamPointsForward = new List<Vec3> ();
			List<Vec3> streamPointsBackwards = new List<Vec3> ();

			List<float> sizeForward = new List<float> ();
			List<float> sizeBackwards = new List<float> ();

			Vec3 lastPointForward = initPoint;
			Vec3 lastPointBackwards = initPoint;

			Vec3 nextPointForward = null;
			Vec3 nextPointBackwards = null;

			bool forwardsValid = true;
			bool backwardsValid = true;

			nextPointForward = doStep (lastPointForward, true);
			if (nextPointForward == null) forwardsValid = false;

			nextPointBackwards = doStep (lastPointBackwards, false);
			if (nextPointBackwards == null) backwardsValid = false;

			float? nextForwardDist = null;
			float? nextBackDist = null;

			if (forwardsValid) {
				nextForwardDist = mg.putPoint (nextPointForward);
				if (nextForwardDist == null)
					forwardsValid = false;
			}

			if (backwardsValid) {
				nextBackDist = mg.putPoint (nextPointBackwards);
				if (nextBackDist == null)
					backwardsValid = false;
			}

			// The seed stays registered in the grid even when null is returned.
			if (!forwardsValid && !backwardsValid) {
				return null;
			}

			// The backward list is reversed and put in front of this one, so points run from the
			// far backward end through the seed to the far forward end, sizes at matching indices.
			streamPointsForward.Add (initPoint);
			sizeForward.Add (init_dist.Value);

			if (forwardsValid) {
				streamPointsForward.Add (nextPointForward);
				sizeForward.Add (nextForwardDist.Value);

				lastPointForward = nextPointForward;
			}

			if (backwardsValid) {
				streamPointsBackwards.Add (nextPointBackwards);
				sizeBackwards.Add (nextBackDist.Value);

				lastPointBackwards = nextPointBackwards;
			}

			while(forwardsValid || backwardsValid){

				if (forwardsValid) {
					nextPointForward = doStep (lastPointForward, true);

					if (nextPointForward == null) {
						forwardsValid = false;
					}

					else {
						float? forwardDist = mg.putPoint (nextPointForward);

						if (forwardDist.HasValue) {
							streamPointsForward.Add (nextPointForward);
							sizeForward.Add (forwardDist.Value);

							lastPointForward = nextPointForward;
						} else {
							forwardsValid = false;
						}
					}
				}

				if (backwardsValid) {
					nextPointBackwards = doStep (lastPointBackwards, false);

					if (nextPointBackwards == null) {
						backwardsValid = false;
					}

					else {

						float? backwardsDist = mg.putPoint (nextPointBackwards);

						if (backwardsDist.HasValue) {
							streamPointsBackwards.Add (nextPointBackwards);
							sizeBackwards.Add (backwardsDist.Value);

							lastPointBackwards = nextPointBackwards;
						} else {
							backwardsValid = false;
						}
					}
				}
			}

			streamPointsBackwards.Reverse ();

			streamPointsBackwards.AddRange (streamPointsForward);
			Vec3[] finalStreamPoints = streamPointsBackwards.ToArray ();


			sizeBackwards.Reverse ();

			sizeBackwards.AddRange (sizeForward);
			float[] finalSize = sizeBackwards.ToArray ();


			if (finalStreamPoints.Length < 2) {
				return null;
			}

			return new Streamline (finalStreamPoints, finalSize, aspectRatio, color, gl);
		}

		/// <summary>
		/// Null means the integrator returned its input: a zero direction, or a Runge-Kutta probe
		/// outside the unit square; an Euler step leaving the square is caught by putPoint instead.
		/// </summary>
		private Vec3 doStep(Vec3 pos, bool forward) {
			Vec3 newPos = new Vec3 ();
			switch (integration) {
			case Integration.Euler:
				newPos = eulerStep (pos, step, forward);
				break;
			case Integration.RungeKutta:
				newPos = rungeKuttaStep (pos, step, forward);
				break;
			default:
				throw new Exception ("Integration not supported");
			}


			if (Vec3.equal (newPos, pos))
				return null;
			else
				return newPos;
		}
		private Vec3 eulerStep(Vec3 pos, float step, bool forward) {
			Vec3 norm = getNormTang (pos);

			// A texel whose red and green are both 0.5 gives a zero vector, and returning pos
			// stops this direction.
			if (norm.Length () == 0)
				return pos;
			
			if (!forward)
				norm = norm * -1;
			
			Vec3 posStep = pos + norm * step;

			return posStep;
		}
		/// <summary>
		/// Classic fourth order on unit directions: k2 and k3 sampled half a step out, k4 a full
		/// step, result (k1 + 2k2 + 2k3 + k4) * step / 6; each probe is bounds-checked before
		/// getNormTang samples it.
		/// </summary>
		private Vec3 rungeKuttaStep(Vec3 pos, float step, bool forward) {

			float substep = step / 2;

			//k1
			Vec3 k1 = getNormTang (pos);
			if (!forward)
				k1 *= -1;

			Vec3 midPos1 = pos + k1 * substep;

			if (!isValidNorm (midPos1))
				return pos;

			//k2

			Vec3 k2 = getNormTang (midPos1);
			if (!forward)
				k2 *= -1;

			Vec3 midPos2 = pos + k2 * substep;

			if (!isValidNorm (midPos2))
				return pos;

			//k3

			Vec3 k3 = getNormTang (midPos2);
			if (!forward)
				k3 *= -1;

			Vec3 midPos3 = pos + k3 * step;

			if (!isValidNorm (midPos3))
				return pos;

			//k4
			Vec3 k4 = getNormTang (midPos3);
			if (!forward)
				k4 *= -1;

			Vec3 addVec = (k1 + k2 * 2 + k3 * 2 + k4) * (step / 6);

			// Directions that cancel return the input, which doStep treats as a stop.
			if (addVec.Length () == 0)
				return pos;
			
			Vec3 posRK = pos + addVec;

			return posRK;
		}

		//Texspace - normalized
		private Vec3 getNormTang(Vec3 normPos) {
			Vec3 resNorm = new Vec3 ();

			// Texels hold three floats in row-major order; for a 200x100 texture, (0.5, 0.25)
			// gives texel (100, 25) and index (200*25 + 100)*3 = 15300. Red and green minus 0.5
			// give a signed vector, y scaled by the aspect ratio, normalized when nonzero.
			Vec3 pos = new Vec3 (tex.Width * normPos [0], tex.Height * normPos [1], 0);

			int index = (tex.Width * (int)Math.Floor(pos[1]) + (int)Math.Floor(pos[0])) * 3;

			resNorm [0] = tex.Data [index] - 0.5f;
			resNorm [1] = (tex.Data [index + 1] - 0.5f) * aspectRatio;

			if(resNorm.Length() > 0)
				resNorm.Normalize ();

			return resNorm;
		}

		/// <summary>
		/// Half-open [0,1) on x and y, z ignored, which keeps floored texel and grid indices in
		/// range.
		/// </summary>
		public static bool isValidNorm(Vec3 p) {
			if (p [0] < 0 || p [0] >= 1) {
				return false;
			} else if (p [1] < 0 || p [1] >= 1) {
				return false;
			} else
				return true;
		}


		#region Drawing

		/// <summary>
		/// Uses the passed colour, not each line's stored one.
		/// </summary>
		public void draw(float z, Vec3 color){
			for (int i = 0; i < streamlineArray.Length; i++) {
				streamlineArray [i].draw (z, color);
			}
		}

		public void draw(float z){
			for (int i = 0; i < streamlineArray.Length; i++) {
				streamlineArray [i].draw (z);
			}
		}

		public void drawLic(bool mod, int licN, float z) {
			for (int i = 0; i < streamlineArray.Length; i++) {
				streamlineArray [i].drawLic (mod, licN, z);
			}
		}

		public void drawWithSize(float sizeScale, float z){
			for (int i = 0; i < streamlineArray.Length; i++) {
				streamlineArray [i].drawWithSize (sizeScale, z);
			}
		}

		/// <summary>
		/// Must run before drawing; also gives each line a random phase in [0,1) for drawLic.
		/// </summary>
		public void finalizeForRendering(float z){
			for(int i = 0; i < streamlineArray.Length; i++){
				streamlineArray [i].finalizeForRendering (z);
				streamlineArray [i].setOffset (rand.NextDouble ());
			}
		}

		public void setColor(Vec3 c) {
			for (int i = 0; i < streamlineArray.Length; i++) {
				streamlineArray [i].setColor (c);
			}
		}

		public Vec3[] getRandPoints(int n){

			Vec3[] points = new Vec3[n];

			for (int i = 0; i < points.Length; i++) points [i] = new Vec3 ((float)rand.NextDouble(), (float)rand.NextDouble(), 0);

			return points;
		}
		#endregion



		#region StreamFunc
		//seedPoint in Normalized Space
		private Streamline[] getAllStreamlines(Streamline sl){

			// Tries a seed on each side of every point: the first point uses the direction to the
			// second, later points the direction to their predecessor. Each accepted seed is
			// traced at once, so its points are in the grid before the next check. Lines from
			// calcEvenlySpacedStreamline have at least two points.
			List<Streamline> newStreams = new List<Streamline> ();

			Vec3[] sl_points = sl.getPoints ();

			Vec3 seedPoint = null;
			Streamline newStream;

			seedPoint = getSeedPoint (sl_points [0], sl_points [1], false);
			if (seedPoint != null) {
				newStream = calcEvenlySpacedStreamline (seedPoint);
				if (newStream != null) newStreams.Add (newStream);
			}

			seedPoint = getSeedPoint (sl_points [0], sl_points [1], true);
			if (seedPoint != null) {
				newStream = calcEvenlySpacedStreamline (seedPoint);
				if (newStream != null) newStreams.Add (newStream);
			}

			for (int i = 1; i < sl_points.Length; i++) {

				seedPoint = getSeedPoint (sl_points [i], sl_points [i - 1], true);

				if (seedPoint != null) {
					newStream = calcEvenlySpacedStreamline (seedPoint);
					if (newStream != null)newStreams.Add (newStream);
					
				}

				seedPoint = getSeedPoint (sl_points [i], sl_points [i - 1], false);

				if (seedPoint != null){
					newStream = calcEvenlySpacedStreamline (seedPoint);
					if (newStream != null)  newStreams.Add (newStream);
				}
			}

			return newStreams.ToArray ();
		}

		// Normalized Space
		private Vec3 getSeedPoint(Vec3 a, Vec3 b, Boolean inv) {

			//Calc normalized middle vector
			Vec3 middle = b - a;

			// Rotating (x, y) to (y, -x) gives a perpendicular: a = (0.5, 0.5), b = (0.52, 0.5),
			// dsep 0.02 give (0, -0.02) and seed (0.5, 0.48), or (0.5, 0.52) with inv.
			float tmpMidV = middle [0];

			middle [0] = middle [1];
			middle [1] = -tmpMidV;

			if(middle.Length() > 0)
				middle.Normalize ();

			middle *= dsep;

			if (inv) {
				middle *= -1;
			}

			// The seed lies exactly dsep from a, which passes the strict check against a; if a
			// equals b it lands on a and is rejected. It is registered later by putPoint.
			Vec3 seedPoint = a + middle;


			float? eval = mg.getDistForSeedIfValid (seedPoint);

			if (eval.HasValue) return seedPoint;
			else return null;

		}
		#endregion

		public enum Integration { Euler, RungeKutta };

		#region Streamlineclass

		/// <summary>
		/// Points in unit-square units, a per-point size from the grid check, and render points
		/// made by finalizeForRendering.
		/// </summary>
		public class Streamline {
			
			CSGL12.GL gl;


			double offset;
			public void setOffset(double n) { offset = n; }


			private Vec3[] points;
			private Vec3 color;
			private float aspectRatio;
			private float[] size;
			private Vec3[] renderPoints;
			private bool isFinal;

			public void setColor(Vec3 c) {
				color = c;
			}

			//big init
			public Streamline(Vec3[] _points, float[] _size, float _aspectRatio, Vec3 _color, CSGL12.GL _gl) {
				gl = _gl;

				points = _points;
				color = _color;
				aspectRatio = _aspectRatio;
				size = _size;

				renderPoints = null;

				isFinal = false;
			}

			public Vec3[] getPoints() { return points; }
			public Vec3[] getRenderPoints() { return renderPoints; }

			public bool final() {
				return isFinal;
			}

			#region drawing

			public void draw(float z, Vec3 color) {

				if (!isFinal)
					throw new Exception ("Streamline not ready for Rendering please call finalizeForRendering() first");


				// Depth testing is off for the strip and always enabled afterward.
				gl.glDisable (CSGL12.GL.GL_DEPTH_TEST);

				gl.glBegin (CSGL12.GL.GL_LINE_STRIP);

				gl.glColor3f (color [0], color [1], color [2]);
				devPoints (z);

				gl.glEnd ();


				gl.glEnable (CSGL12.GL.GL_DEPTH_TEST);
			}

			public void draw(float z) {

				if (!isFinal)
					throw new Exception ("Streamline not ready for Rendering please call finalizeForRendering() first");


				gl.glDisable (CSGL12.GL.GL_DEPTH_TEST);

				gl.glBegin (CSGL12.GL.GL_LINE_STRIP);

				gl.glColor3f (color [0], color [1], color [2]);
				devPoints (z);

				gl.glEnd ();


				gl.glEnable (CSGL12.GL.GL_DEPTH_TEST);
			}

			public void drawLic(bool mod, int licN, float z) {

				if (!isFinal)
					throw new Exception ("Streamline not ready for Rendering please call finalizeForRendering() first");


				gl.glDisable (CSGL12.GL.GL_DEPTH_TEST);

				gl.glBegin (CSGL12.GL.GL_LINE_STRIP);

				for(int i=0; i < points.Length; i++) {

					float alpha = 1;
					// Alpha repeats every licN vertices, shifted by floor(licN * offset); mod
					// gives a 0-to-1 ramp (licN 4, offset 0.5: shift 2, first alpha 2/3),
					// otherwise a sine between 0 and 1.
					if(mod) alpha = (float)((i + (int)(licN * offset)) % licN) / (float)(licN - 1);
					else alpha = 0.5f * (1f + (float)Math.Sin(2 * Math.PI * (i + (int)(licN * offset)) / (float)licN));

					gl.glColor4f (color[0], color[1], color[2], alpha);

					gl.glVertex3f (renderPoints [i][0], renderPoints [i][1], renderPoints [i][2]);
				}

				gl.glEnd ();


				gl.glEnable (CSGL12.GL.GL_DEPTH_TEST);
			}

			public void drawWithSize(float sizeScale, float z){

				if (!isFinal)
					throw new Exception ("Streamline not ready for Rendering please call finalizeForRendering() first");

				gl.glDisable (CSGL12.GL.GL_DEPTH_TEST);

				for (int i = 0; i < points.Length - 1; i++) {

					// Width can't change inside glBegin/glEnd, so each segment is its own pair;
					// sizes 1 and 0.5 with scale 4 give width 3.
					float lineSize = (size [i] + size [i + 1]) / 2;

					gl.glLineWidth (lineSize * sizeScale);

					gl.glBegin (CSGL12.GL.GL_LINES);

					gl.glColor3f (color [0], color [1], color [2]);

					gl.glVertex3f (renderPoints [i] [0], renderPoints [i] [1], renderPoints [i] [2]);
					gl.glVertex3f (renderPoints [i + 1] [0], renderPoints [i + 1] [1], renderPoints [i + 1] [2]);

					gl.glEnd ();
				}

				gl.glEnable (CSGL12.GL.GL_DEPTH_TEST);
			}

			private void devPoints(float z) {
				for(int i = 0; i<points.Length; i++) {
					gl.glVertex3f(renderPoints[i][0], renderPoints[i][1], renderPoints[i][2]);
				}
			}

			public void finalizeForRendering(float z) {
				// x spans [-aspect/2, aspect/2), y [-0.5, 0.5); with aspect 2, (0.75, 0.25)
				// becomes (0.5, -0.25, z).
				renderPoints = new Vec3[points.Length];

				for (int i = 0; i < points.Length; i++) {
					renderPoints [i] = new Vec3 (aspectRatio * points [i] [0] - aspectRatio * 0.5f, points [i] [1] - 0.5f, z);
				}

				isFinal = true;
			}

			#endregion
		}
		#endregion

		/// <summary>
		/// Cells are 1/gridDim wide, at least dsep, so any point within dsep of a query lies in its
		/// cell or a neighbour.
		/// </summary>
		private class MetaGrid {

			private List<Vec3>[][] grid;

			private int gridDim;

			float dsep;
			float dtest;

			public MetaGrid(float _dsep, float _dtest) {

				dsep = _dsep;
				dtest = _dtest;

				// dsep 0.03 gives 33 cells per side.
				gridDim = (int)(1 / dsep);

				grid = new List<Vec3>[gridDim][];

				for (int i = 0; i < grid.Length; i++) {
					grid [i] = new List<Vec3>[gridDim];

					for (int j = 0; j < grid [i].Length; j++) {
						grid [i] [j] = new List<Vec3> ();
					}
				}
			}

			public float? putPoint(Vec3 p) {
				float? eval = getDistForStepIfValid (p);

				if (eval == null)
					return null;

				int[] ij = getIndex (p);
				int i = ij [0];
				int j = ij [1];

				grid [i] [j].Add (p);

				return eval;
			}

			/// <summary>
			/// Null outside the square or when a point in the 3x3 neighbourhood is within dtest;
			/// else 1 if the nearest is at least dsep away, otherwise (minDist - dtest) / (dsep -
			/// dtest): 0.015 with dtest 0.01, dsep 0.02 gives 0.5.
			/// </summary>
			public float? getDistForStepIfValid(Vec3 p) {
				if (!Streamlines.isValidNorm (p))
					return null;

				float minDist = float.MaxValue;

				int[] ij = getIndex (p);
				int i = ij [0];
				int j = ij [1];


				int istart = i - 1;
				int iend = i + 1;

				int jstart = j - 1;
				int jend = j + 1;

				if (istart < 0)
					istart = 0;

				if (iend > gridDim - 1)
					iend = gridDim - 1;

				if (jstart < 0)
					jstart = 0;

				if (jend > gridDim - 1)
					jend = gridDim - 1;

				for (int ii = istart; ii <= iend; ii++) {
					for (int jj = jstart; jj <= jend; jj++) {
						Vec3[] list = grid [ii] [jj].ToArray ();

						for (int k = 0; k < list.Length; k++) {
							Vec3 vec = list [k] - p;

							float dist = vec.Length ();

							if (minDist > dist) minDist = dist;

							if (dist <= dtest)
								return null;
						}
					}
				}

				if (minDist >= dsep) return 1;
				else return (minDist - dtest) / (dsep - dtest);
			}

			/// <summary>
			/// Rejects points strictly closer than dsep, so a non-null result is always 1.
			/// </summary>
			public float? getDistForSeedIfValid(Vec3 p) {
				if (!Streamlines.isValidNorm (p))
					return null;

				float minDist = float.MaxValue;

				int[] ij = getIndex (p);
				int i = ij [0];
				int j = ij [1];


				int istart = i - 1;
				int iend = i + 1;

				int jstart = j - 1;
				int jend = j + 1;

				if (istart < 0)
					istart = 0;

				if (iend > gridDim - 1)
					iend = gridDim - 1;

				if (jstart < 0)
					jstart = 0;

				if (jend > gridDim - 1)
					jend = gridDim - 1;

				for (int ii = istart; ii <= iend; ii++) {
					for (int jj = jstart; jj <= jend; jj++) {
						Vec3[] list = grid [ii] [jj].ToArray ();

						for (int k = 0; k < list.Length; k++) {
							Vec3 vec = list [k] - p;

							float dist = vec.Length ();

							if (minDist > dist) minDist = dist;

							if (dist < dsep)
								return null;
						}
					}
				}

				if (minDist >= dsep) return 1;
				else return (minDist - dtest) / (dsep - dtest);
			}


			/// <summary>
			/// Inputs in [0,1) give indices 0 to gridDim - 1.
			/// </summary>
			private int[] getIndex(Vec3 p) {
				int[] res = new int[2];
				res[0] = (int)(gridDim * p [0]);
				res[1] = (int)(gridDim * p [1]);
				return res;
			}
		}


	}
}
