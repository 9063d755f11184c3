/*
 * Tests the flow-data rules with xUnit. A helper writes grid points and a header to memory and has
 * FlowGeometry read them. The tests then check bilinear sampling and coordinate scaling on uneven
 * grids, the refusal of a non-2D grid, the channel slots of FlowData, the RGBA ramp of
 * TransferModifier, and stream lines traced through a rotating texture field. Each test builds its
 * own objects; only the GL wrapper over IntPtr.Zero is shared, passed to the texture and to
 * Streamlines.
 */
using System;
using System.IO;
using System.Linq;
using Xunit;

namespace FlowMarkt.Tests
{
    /// <summary>
    /// The rules that the jobs rest on: sampling the grid, channel slots, transfer functions, stream lines.
    /// </summary>
    public class RuleTests
    {
        private static readonly CSGL12.GL noContext = new CSGL12.GL(IntPtr.Zero);

        /// <summary>
        /// Writes one (x, y, 0) float triple per grid point, with x varying fastest, so point (i,
        /// j) sits at index j * xs.Length + i. It returns whatever readFromFile reports.
        /// </summary>
        private static bool read(FlowGeometry grid, float[] xs, float[] ys, int dimZ = 1)
        {
            MemoryStream data = new MemoryStream();
            BinaryWriter writer = new BinaryWriter(data);
            foreach (float y in ys)
                foreach (float x in xs)
                {
                    writer.Write(x); writer.Write(y); writer.Write(0f);
                }
            // The reader shares this stream, so it must be rewound or it would start past the last
            // point.
            data.Position = 0;
            // The header carries the x, y and z point counts and is padded with NUL characters to
            // 40 characters.
            string header = ("SN4DB " + xs.Length + " " + ys.Length + " " + dimZ + " 0 1 0").PadRight(40, '\0');
            return grid.readFromFile(header, new BinaryReader(data));
        }

        [Fact]
        public void interpolationIsBilinearInsideAndOnTheEdgesOfAnUnevenGridAndRefusedOutside()
        {
            FlowGeometry grid = new FlowGeometry();
            Assert.True(read(grid, new[] { 0f, 0.1f, 0.3f }, new[] { 0f, 0.2f, 0.25f }));
            int[] ids = new int[4];
            float[] weights = new float[4];
            // The point (0.15, 0.1) lies in the cell spanning x 0.1..0.3 and y 0..0.2, with
            // corners 1, 2, 4 and 5. Here fx = 0.05 / 0.2 = 0.25 and fy = 0.1 / 0.2 = 0.5. The
            // weights are therefore 0.75 * 0.5, 0.25 * 0.5, 0.75 * 0.5 and 0.25 * 0.5.
            Assert.True(grid.getInterpolationAt(new Vec3(0.15f, 0.1f), ids, weights));
            Assert.Equal(new[] { 1, 2, 4, 5 }, ids);
            Assert.Equal(new[] { 0.375f, 0.125f, 0.375f, 0.125f }, weights);

            // a bilinear function is met exactly anywhere in the grid, on its lines and corners too
            Func<float, float, float> f = (x, y) => x + 10 * y + 100 * x * y;
            FlowChannel channel = new FlowChannel(grid);
            // Each geometry entry gives its x and y, so the channel holds f at every grid point.
            channel.copyValues(grid.GeometryData.Select(v => f(v[0], v[1])).ToArray(), 1, 0);
            foreach (float[] p in new[] { new[] { 0.15f, 0.1f }, new[] { 0.05f, 0.22f }, new[] { 0f, 0f }, new[] { 0.3f, 0.25f }, new[] { 0.1f, 0.2f }, new[] { 0.3f, 0.1f } })
                Assert.Equal(f(p[0], p[1]), channel.getValue(new Vec3(p[0], p[1])), 4);

            // Each probe lies 0.01 beyond one of the four outer edges.
            foreach (float[] p in new[] { new[] { -0.01f, 0.1f }, new[] { 0.31f, 0.1f }, new[] { 0.1f, 0.26f }, new[] { 0.1f, -0.01f } })
                Assert.False(grid.getInterpolationAt(new Vec3(p[0], p[1]), ids, weights));
        }

        [Fact]
        public void nyquistLengthIsHalfTheSmallestSpacingAndNormalisedCoordinatesSpanTheGrid()
        {
            FlowGeometry grid = new FlowGeometry();
            Assert.True(read(grid, new[] { 0f, 0.1f, 0.3f, 0.35f }, new[] { 1f, 1.2f, 1.3f }));
            // The x spacings are 0.1, 0.2 and 0.05, so the smallest gives 0.025. The y spacings
            // are 0.2 and 0.1, giving 0.05.
            Assert.Equal(0.025f, grid.getNiquistLengthX(), 5);
            Assert.Equal(0.05f, grid.getNiquistLengthY(), 5);
            // Here x = 0 + 0.5 * 0.35 and y = 1 + 0.5 * 0.3.
            Vec3 middle = grid.unNormalizeCoords(new Vec3(0.5f, 0.5f));
            Assert.Equal(0.175f, middle[0], 5);
            Assert.Equal(1.15f, middle[1], 5);
        }

        [Fact]
        public void aGridThatIsNot2DIsRefused()
        {
            TextWriter console = Console.Out;
            StringWriter output = new StringWriter();
            // The reader's console message is captured. The finally block restores the console
            // even if the assertion throws.
            Console.SetOut(output);
            try
            {
                Assert.False(read(new FlowGeometry(), new[] { 0f, 1f }, new[] { 0f, 1f }, 2));
            }
            finally
            {
                Console.SetOut(console);
            }
            Assert.Single(output.ToString().Trim().Split('\n'));
        }

        [Fact]
        public void channelSlotsRunOutAtSixteenAndTheCountStopsAtTheFirstFreeSlot()
        {
            FlowData flow = new FlowData();
            // The first sixteen calls return the slots 0 to 15 in order.
            Assert.Equal(Enumerable.Range(0, 16), Enumerable.Range(0, 16).Select(i => flow.createChannel()).ToArray());
            Assert.Equal(-1, flow.createChannel());
            Assert.Equal(16, flow.getChannelCount());
            // Freeing slot 3 makes the count stop there, even though slots 4 to 15 are still
            // taken. The next call reuses that slot.
            flow.deleteChannel(3);
            Assert.Equal(3, flow.getChannelCount());
            Assert.Equal(3, flow.createChannel());
        }

        [Fact]
        public void transferFunctionRefusesShortLengthsAndOtherModesAndInterpolatesLinearly()
        {
            using (TransferModifier tf = new TransferModifier())
            {
                // Assert.Throws needs the exact type, so the two cases tell
                // ArgumentOutOfRangeException apart from its base ArgumentException.
                Assert.Throws<ArgumentOutOfRangeException>(() => tf.generateRGBATransferFunction(1, TransferModifier.InterpolateMode.Linear));
                Assert.Throws<ArgumentException>(() => tf.generateRGBATransferFunction(5, (TransferModifier.InterpolateMode)1));
                // the two outer points: black, transparent at 0 and opaque at 1
                float[] ramp = tf.generateRGBATransferFunction(5, TransferModifier.InterpolateMode.Linear);
                // Each entry takes four floats, and alpha is at offset 3. Five entries spread 0..1
                // evenly in steps of 0.25.
                Assert.Equal(new[] { 0f, 0.25f, 0.5f, 0.75f, 1f }, Enumerable.Range(0, 5).Select(i => ramp[i * 4 + 3]), new Near());
                // Red, green and blue add up to zero, so every entry is black.
                Assert.All(Enumerable.Range(0, 5), i => Assert.Equal(0f, ramp[i * 4] + ramp[i * 4 + 1] + ramp[i * 4 + 2]));
            }
        }

        /// <summary>
        /// This comparer treats floats within 0.01 as equal. The constant hash keeps values that
        /// compare equal from getting different hashes.
        /// </summary>
        private class Near : System.Collections.Generic.IEqualityComparer<float>
        {
            public bool Equals(float a, float b) { return Math.Abs(a - b) < 0.01f; }
            public int GetHashCode(float f) { return 0; }
        }

        [Theory]
        [InlineData((int)Streamlines.Integration.Euler)]
        [InlineData((int)Streamlines.Integration.RungeKutta)]
        public void streamLinesFollowARotatingFieldAndKeepTheirDistance(int integration)
        {
            // (-(y - 0.5), x - 0.5) on 64 x 64 texels, centred at 0.5 as FlowData writes it
            const int size = 64;
            float[] field = new float[size * size * 3];
            for (int y = 0; y < size; y++)
                for (int x = 0; x < size; x++)
                {
                    int i = (y * size + x) * 3;
                    // The sample is taken at the texel centre and the vector is shifted by 0.5.
                    // For x = 0, the y component is (0.5 / 64 - 0.5) + 0.5 ≈ 0.0078.
                    field[i] = -((y + 0.5f) / size - 0.5f) + 0.5f;
                    field[i + 1] = ((x + 0.5f) / size - 0.5f) + 0.5f;
                    field[i + 2] = 0.5f;
                }
            Texture2Drgb texture = new Texture2Drgb(noContext);
            texture.setData(field, size, size);

            const float dsep = 0.05f, dtest = 0.03f;
            // Lines are seeded with separation 0.05 and test distance 0.03.
            Streamlines.Streamline[] lines = new Streamlines(texture, dsep, dtest, (Streamlines.Integration)integration, new Vec3(), noContext).StreamlineArray;
            Assert.True(lines.Length > 5);
            foreach (Streamlines.Streamline line in lines)
            {
                Vec3[] points = line.getPoints();
                for (int k = 0; k + 1 < points.Length; k++)
                {
                    Vec3 radius = points[k] - new Vec3(0.5f, 0.5f);
                    // Points closer than 0.15 to the centre are skipped.
                    if (radius.Length() < 0.15f)
                        continue;
                    // (-r_y, r_x) is the counter-clockwise tangent, which matches the direction of
                    // the field.
                    Vec3 tangent = new Vec3(-radius[1], radius[0]) / radius.Length();
                    Vec3 step = points[k + 1] - points[k];
                    // A cosine above 0.9 keeps each step within about 26 degrees of the circle.
                    Assert.True(step.Dot(tangent) / step.Length() > 0.9f, "step " + k + " leaves the circle");
                }
            }
            // For every pair of lines, the closest pair of their points must be farther apart than
            // the test distance.
            Vec3[][] all = lines.Select(l => l.getPoints()).ToArray();
            for (int a = 0; a < all.Length; a++)
                for (int b = a + 1; b < all.Length; b++)
                    Assert.True(all[a].Min(p => all[b].Min(q => p.dist(q))) > dtest, "lines " + a + " and " + b);
        }
    }
}
