/*
 * Drives FlowMarkt end to end as a user would. Each UI test opens a RunningProgram, changes a
 * setting by reaching a control through reflection (Reach), and judges a screenshot of the GL view
 * by counting or boxing pixels with dark, red and Shot.white. Screenshots are copied from the
 * screen, so any window over the view would be captured, and editors are hidden before shooting.
 * Thresholds rest on the start field, the window size and the default settings. The last test
 * builds FlowData and textures on a GL with a zero display and checks only the arrays they hold.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Xunit;

namespace FlowMarkt.Tests
{
    /// <summary>
    /// One test for each job, through the program as Program.Main joins it.
    /// </summary>
    public class JobTests
    {
        /// <summary>
        /// True only when all three channels are under 160, so (120, 120, 120) counts and (170,
        /// 100, 100) does not; counting such pixels shows that strokes or shading landed on the
        /// white background.
        /// </summary>
        private static bool dark(Color c)
        {
            return c.R < 160 && c.G < 160 && c.B < 160;
        }

        /// <summary>
        /// A strongly red pixel with almost no green or blue: (200, 10, 10) passes, (200, 40, 10)
        /// fails on green and (50, 0, 0) fails as too dark.
        /// </summary>
        private static bool red(Color c)
        {
            return c.R > 60 && c.G < 30 && c.B < 30;
        }

        [Fact]
        public void startComputesTheCircularTestFieldAndSettingsComesBackFromTheMenu()
        {
            using (RunningProgram program = new RunningProgram())
            {
                // The magnitude texture of the built-in start field, computed while the main form
                // came up and before any data set is opened.
                float[] magnitude = Reach.field<Texture2DFloat>(program.Renderlogic, "velocityMagTex").Data;
                // Indices 50 * 100 + 5 and 5 * 100 + 50 lie 45 cells from the centre along either
                // axis, so equal values there show the field is circular; the centre is near zero
                // and index 0, a corner, holds 1.
                Assert.Equal(100 * 100, magnitude.Length);
                Assert.True(magnitude[50 * 100 + 50] < 0.02f);
                Assert.Equal(1f, magnitude[0], 3);
                Assert.Equal(magnitude[50 * 100 + 5], magnitude[5 * 100 + 50], 3);
                Assert.NotEmpty(Reach.field<Streamlines>(program.Renderlogic, "streamlinesEuler").StreamlineArray);
                Assert.Equal(100, Reach.field<int>(program.Renderlogic, "dataWidth"));

                // Close must leave Settings usable, because the menu item mitSettings shows that
                // same instance again.
                Assert.True(program.Settings.Visible);
                program.Settings.Close();
                Assert.False(program.Settings.Visible);
                Reach.field<ToolStripMenuItem>(program.Form, "mitSettings").PerformClick();
                Assert.True(program.Settings.Visible);
            }
        }

        [Fact]
        public void checkingALayerDrawsItAndShowsItsPanelUncheckingRemovesIt()
        {
            using (RunningProgram program = new RunningProgram())
            {
                // Check list items 0 to 3 must match these four panels in this order, since the
                // loop picks the panel by item index.
                Panel contents = Reach.field<Panel>(program.Settings, "panContents");
                Control[] panels = { program.Settings.ArrowPlotSettings, program.Settings.StreamLinesSettings,
                    program.Settings.VelocityMagnitudeSettings, program.Settings.ColorCodingSettings };
                Assert.Equal(0, program.screen().count(c => !Shot.white(c)));
                for (int item = 0; item < panels.Length; item++)
                {
                    program.layer(item, true);
                    Assert.Same(panels[item], contents.Controls[0]);
                    Assert.True(program.screen().count(dark) > 1000, "layer " + item);
                    program.layer(item, false);
                    // Unchecking must clear the view completely, so each pass of the loop sees one
                    // layer alone.
                    Assert.Equal(0, program.screen().count(c => !Shot.white(c)));
                }
            }
        }

        [Fact]
        public void arrowPlotFollowsDensityScaleFactorAndItsTransferFunction()
        {
            using (RunningProgram program = new RunningProgram())
            {
                SettingsArrowPlot panel = program.Settings.ArrowPlotSettings;
                program.layer(0, true);
                int few = program.screen().count(red);
                // Setting Value raises the track bar's ValueChanged as a drag would; density 30
                // must draw more red than the default.
                Reach.field<TrackBar>(panel, "tbDensity").Value = 30;
                int many = program.screen().count(red);
                Assert.True(many > few);
                Reach.field<TrackBar>(panel, "tbScaleFactor").Value = 50;
                Assert.True(program.screen().count(red) > many);

                Reach.field<Button>(panel, "button1").PerformClick();
                Assert.True(panel.getTransferModifier().Visible);
                // Hidden so the editor window stays out of the screenshots while the object and
                // its function live on.
                panel.getTransferModifier().Hide();
                // the arrows are red where the function is transparent: all of them, once its outer point is down
                int pure = program.screen().count(c => c.R > 200 && c.G < 30);
                Reach.dragOuterPointDown(panel.getTransferModifier());
                // The drag must at least double the pure red pixels, e.g. 400 before means over
                // 800 after.
                Assert.True(program.screen().count(c => c.R > 200 && c.G < 30) > 2 * pure);
            }
        }

        [Fact]
        public void streamLinesFollowIntegrationDisplayModeSpacingScaleAndColour()
        {
            using (RunningProgram program = new RunningProgram())
            {
                SettingsStreamLines panel = program.Settings.StreamLinesSettings;
                program.layer(1, true);
                Shot euler = program.screen();
                Reach.field<RadioButton>(panel, "rbRungeKutta").Checked = true;
                // Runge-Kutta gives another picture, and going back to Euler must restore it pixel
                // for pixel, so drawing repeats exactly for equal settings.
                Assert.False(program.screen().sameAs(euler));
                Reach.field<RadioButton>(panel, "rbEuler").Checked = true;
                Assert.True(program.screen().sameAs(euler));

                ComboBox modes = Reach.field<ComboBox>(panel, "cbDisplayMode");
                List<Shot> shots = new List<Shot>();
                // Each enum value is used as the combo index, which relies on the values running
                // from 0 in combo order; getDisplayMode must return the same value.
                foreach (SettingsStreamLines.DisplayMode mode in Enum.GetValues(typeof(SettingsStreamLines.DisplayMode)))
                {
                    modes.SelectedIndex = (int)mode;
                    Assert.Equal(mode, panel.getDisplayMode());
                    shots.Add(program.screen());
                }
                for (int i = 0; i < shots.Count; i++)
                    for (int j = i + 1; j < shots.Count; j++)
                        Assert.False(shots[i].sameAs(shots[j]), "modes " + i + " and " + j);

                modes.SelectedIndex = (int)SettingsStreamLines.DisplayMode.Tapering;
                int thin = program.screen().count(dark);
                Reach.field<TrackBar>(panel, "tbScale").Value = 100;
                // Tapering with scale 100 must darken more pixels than the default scale.
                Assert.True(program.screen().count(dark) > thin);

                modes.SelectedIndex = (int)SettingsStreamLines.DisplayMode.Standard;
                int dense = program.screen().count(dark);
                Reach.field<TrackBar>(panel, "tbDSep").Value = 100;
                // In Standard mode a separation of 100 must cut dark pixels below two thirds by
                // integer division, e.g. 3000 to under 2000.
                Assert.True(program.screen().count(dark) < dense * 2 / 3);
                Streamlines lines = Reach.field<Streamlines>(program.Renderlogic, "streamlinesEuler");
                Reach.field<TrackBar>(panel, "tbDTest").Value = 100;
                // Changing tbDTest must replace the Euler streamlines with a new object; only the
                // reference is compared.
                Assert.NotSame(lines, Reach.field<Streamlines>(program.Renderlogic, "streamlinesEuler"));

                // The colour is set before the click because Reach.answer only accepts the colour
                // dialog; the test relies on the button taking the colour from the accepted
                // dialog.
                Reach.field<ColorDialog>(panel, "colorDialog1").Color = Color.Blue;
                Reach.answer(() => Reach.field<Button>(panel, "btnColor").PerformClick());
                Assert.True(program.screen().count(c => c.B > 200 && c.R < 100 && c.G < 100) > 100);
            }
        }

        [Fact]
        public void streamLinesOfADataSetWiderThanTheWindowLieInsideItsPicture()
        {
            using (RunningProgram program = new RunningProgram())
            {
                // x runs from 0 to 1.92 in 20 columns, every odd one pulled 0.08 left (0, 0.0253,
                // 0.2105, ...); y runs from 0 to 1 in 15 rows; the flow turns about (1, 0.5).
                float[] xs = Enumerable.Range(0, 20).Select(i => i / 19f * 2f + (i % 2 == 1 ? -0.08f : 0f)).ToArray();
                float[] ys = Enumerable.Range(0, 15).Select(j => j / 14f).ToArray();
                program.Renderlogic.loadData(DataSet.write(xs, ys, 0, (x, y) => new float[] { -(y - 0.5f), x - 1f, 0f }), 256);
                program.layer(2, true);
                // The box drawn by the magnitude layer, grown by 2 pixels on each side, marks
                // where the picture lies.
                Rectangle picture = program.screen().drawn();
                picture.Inflate(2, 2);
                program.layer(2, false);
                program.layer(1, true);
                Shot lines = program.screen();
                Assert.True(lines.count(c => !Shot.white(c)) > 1000);
                Assert.True(picture.Contains(lines.drawn()), lines.drawn() + " lies outside " + picture);

                Reach.field<ComboBox>(program.Settings.StreamLinesSettings, "cbDisplayMode").SelectedIndex = (int)SettingsStreamLines.DisplayMode.GlyphMapping;
                Rectangle glyphs = program.screen().drawn();
                picture.Inflate(4, 4); //a glyph at the edge reaches past it by half its size
                // After both Inflate calls the box reaches 6 pixels past the magnitude picture on
                // each side.
                Assert.True(picture.Contains(glyphs), glyphs + " lies outside " + picture);
            }
        }

        [Fact]
        public void velocityMagnitudeIsDrawnThroughItsTransferFunction()
        {
            using (RunningProgram program = new RunningProgram())
            {
                SettingsVelocityMagnitude panel = program.Settings.VelocityMagnitudeSettings;
                program.layer(2, true);
                Shot shot = program.screen();
                // The start field is slow at its centre and fast toward its edges, so a point 2
                // pixels inside the left edge at mid height is dark and the middle is white.
                Rectangle field = shot.drawn();
                Point side = new Point(field.Left + 2, field.Top + field.Height / 2);
                Assert.True(dark(shot.at(side.X, side.Y)));
                Assert.True(Shot.white(shot.at(field.Left + field.Width / 2, side.Y)));

                Reach.field<Button>(panel, "button1").PerformClick();
                Assert.True(panel.getTransferModifier().Visible);
                panel.getTransferModifier().Hide();
                // With the outer point at alpha 0 the fastest values turn transparent, so the dark
                // point near the edge shows white.
                Reach.dragOuterPointDown(panel.getTransferModifier());
                Assert.True(Shot.white(program.screen().at(side.X, side.Y)));
            }
        }

        [Fact]
        public void colourCodingOffersEachChannelOfTheDataSetAndDrawsTheChosenOne()
        {
            using (RunningProgram program = new RunningProgram())
            {
                SettingsColorCoding panel = program.Settings.ColorCodingSettings;
                // Before any load the panel offers one channel; read again after loading the set
                // with one extra channel, the list holds the four named below.
                Assert.Single(Reach.field<List<RadioButton>>(panel, "m_rbs"));
                program.Renderlogic.loadData(DataSet.rotating(), 256);
                List<RadioButton> channels = Reach.field<List<RadioButton>>(panel, "m_rbs");
                Assert.Equal(4, channels.Count);
                program.layer(3, true);

                // x², grid x, grid y, |v|: the higher, the darker
                Func<Shot, Rectangle, float, float, int> grey = (s, r, x, y) => s.at(r.Left + (int)(x * r.Width), r.Top + (int)(y * r.Height)).R;
                // grey reads the red component at a fraction of the box, e.g. (0.5, 0.5) of a 300
                // x 200 box at (10, 20) is pixel (160, 120); |v| is zero at the centre, so the
                // middle must be over 50 lighter than near the left edge.
                channels[3].Checked = true;
                Shot shot = program.screen();
                Rectangle field = shot.drawn();
                Assert.True(grey(shot, field, 0.5f, 0.5f) > grey(shot, field, 0.02f, 0.5f) + 50);
                channels[0].Checked = true;
                shot = program.screen();
                Assert.True(grey(shot, field, 0.5f, 0.5f) > grey(shot, field, 0.9f, 0.5f) + 50);
                channels[1].Checked = true;
                shot = program.screen();
                Assert.True(grey(shot, field, 0.1f, 0.5f) > grey(shot, field, 0.9f, 0.5f) + 50);
                // The point 0.9 down the box must be lighter than the one 0.1 down, so larger grid
                // y is drawn toward the top.
                channels[2].Checked = true;
                shot = program.screen();
                Assert.True(grey(shot, field, 0.5f, 0.9f) > grey(shot, field, 0.5f, 0.1f) + 50);
            }
        }

        [Fact]
        public void transferFunctionEditorSelectsDragsAddsDeletesRefusesAndExportsForImport()
        {
            using (TransferModifier tf = new TransferModifier("Test"))
            {
                PictureBox hist = Reach.field<PictureBox>(tf, "picHist");
                // The first context menu item of the editor picture is the delete command used
                // below.
                MenuItem delete = hist.ContextMenu.MenuItems[0];
                int changes = 0;
                tf.TransferChanged += delegate { changes++; };
                // one entry per pixel of the editor: entry x is the function at pixel x
                Func<float[]> function = () => tf.generateRGBATransferFunction(hist.Width, TransferModifier.InterpolateMode.Linear);
                // Row 0 is alpha 1 and row bottom alpha 0; with four floats per entry, the alpha
                // of entry x sits at x * 4 + 3. For a 257-pixel-wide editor, quarter is 64 and
                // half is 128.
                int quarter = (hist.Width - 1) / 4, half = (hist.Width - 1) / 2, bottom = hist.Height - 1;

                // add: a double-click at the top asks for the colour of a point with alpha 1
                Reach.answer(() => Reach.mouse(hist, "DoubleClick", MouseButtons.Left, quarter, 0));
                Assert.Equal(1f, function()[quarter * 4 + 3], 2);
                // select it and drag it to the bottom, alpha 0
                Reach.mouse(hist, "Down", MouseButtons.Left, quarter, 0);
                Reach.mouse(hist, "Move", MouseButtons.Left, half, bottom);
                // At half the function is now 0; entry half + quarter, e.g. 192, lies midway
                // between 0 at 128 and the right outer point's 1 at 256, so about 0.5.
                Assert.Equal(0f, function()[half * 4 + 3], 2);
                Assert.Equal(0.5f, function()[(half + quarter) * 4 + 3], 1);
                // The add and the drag together raised exactly two TransferChanged events.
                Assert.Equal(2, changes);

                string file = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N") + ".trf");
                // Reach.answer types the file name into the save dialog and returns its caption;
                // exported keeps the edited function for the import check.
                Assert.Equal("Export transfer function", Reach.answer(() => Reach.field<ToolStripMenuItem>(tf, "mitExport").PerformClick(), file));
                float[] exported = function();

                // delete it: the ramp from 0 to 1 is back; nothing selected and the outer points are refused
                delete.PerformClick();
                Assert.Equal(0.5f, function()[half * 4 + 3], 1);
                Assert.Equal("No selection", Reach.answer(() => delete.PerformClick()));
                // A press at the lower left selects the left outer point, whose delete is refused
                // while the function stays as it was.
                Reach.mouse(hist, "Down", MouseButtons.Left, 0, bottom);
                float[] ramp = function();
                Assert.Equal("Invalid selection", Reach.answer(() => delete.PerformClick()));
                Assert.Equal(ramp, function());

                Reach.answer(() => Reach.field<ToolStripMenuItem>(tf, "mitImport").PerformClick(), file);
                Assert.Equal(exported, function());
                // Only the successful delete and the import add events, two more; the refused
                // deletes raise none.
                Assert.Equal(4, changes);
                File.Delete(file);
            }
        }

        [Fact]
        public void openingADataSetDrawsItsFieldAndABadFileIsRefused()
        {
            using (RunningProgram program = new RunningProgram())
            {
                // a header may hold further fields after the time
                Reach.answer(() => Reach.field<ToolStripMenuItem>(program.Form, "mitOpen").PerformClick(), DataSet.rotating(time: "0 1"));
                Texture2Drgb velocity = Reach.field<Texture2Drgb>(program.Renderlogic, "velocityTex");
                // The extent 2.01 x 1.33 over half the smallest spacing, 0.045, gives 44.67 x
                // 29.56, here 44 x 29 texels.
                Assert.Equal(new[] { 44, 29 }, new[] { velocity.Width, velocity.Height });
                program.layer(2, true);
                Shot shot = program.screen();
                Rectangle field = shot.drawn();
                // The box keeps the data's aspect, 2.01 / 1.33 ≈ 1.51, within 1.45 to 1.6.
                Assert.InRange((float)field.Width / field.Height, 1.45f, 1.6f);
                Assert.True(Shot.white(shot.at(field.Left + field.Width / 2, field.Top + field.Height / 2)));
                Assert.True(dark(shot.at(field.Left + 2, field.Top + field.Height / 2)));

                // not 2D, more channels than the slots left after loading, no simulation file
                string lone = DataSet.rotating();
                // Without its .dat file this set has a grid but no simulation data.
                File.Delete(lone.Replace(".gri", ".00000.dat"));
                foreach (string bad in new[] { DataSet.rotating(dimZ: 2), DataSet.withChannels(11), lone })
                {
                    // loadData reports failure on Console.Out, so its output is captured, and the
                    // old writer is put back in finally even if loadData throws.
                    TextWriter console = Console.Out;
                    StringWriter output = new StringWriter();
                    Console.SetOut(output);
                    try
                    {
                        program.Renderlogic.loadData(bad, 256);
                    }
                    finally
                    {
                        Console.SetOut(console);
                    }
                    Assert.Contains("Could not load file", output.ToString());
                    // A refused file must leave the previous data set loaded and the picture
                    // unchanged pixel for pixel.
                    Assert.True(program.screen().sameAs(shot));
                }
            }
        }

        [Fact]
        public void wheelZoomsLeftDragPansAndResizingKeepsThePictureSquare()
        {
            using (RunningProgram program = new RunningProgram())
            {
                program.layer(2, true);
                Rectangle start = program.screen().drawn();
                // Two wheel notches of +120 zoom in, so the box grows; the one notch back below
                // shrinks it, but not to its start size.
                Reach.mouse(program.View, "Wheel", MouseButtons.None, 10, 10, 120);
                Reach.mouse(program.View, "Wheel", MouseButtons.None, 10, 10, 120);
                Rectangle zoomed = program.screen().drawn();
                Assert.True(zoomed.Width > start.Width && zoomed.Height > start.Height);
                Reach.mouse(program.View, "Wheel", MouseButtons.None, 10, 10, -120);
                Rectangle back = program.screen().drawn();
                Assert.True(back.Width < zoomed.Width && back.Width > start.Width);

                // A tall 400 x 700 client area must still give a square picture, within 2 pixels.
                program.Form.ClientSize = new Size(400, 700);
                start = program.screen().drawn();
                Assert.InRange(start.Width - start.Height, -2, 2);

                // A left drag 50 pixels left and 20 down must move the picture's box left and
                // down.
                Reach.mouse(program.View, "Down", MouseButtons.Left, 200, 200);
                Reach.mouse(program.View, "Move", MouseButtons.Left, 150, 220);
                Reach.mouse(program.View, "Up", MouseButtons.Left, 150, 220);
                Rectangle panned = program.screen().drawn();
                Assert.True(panned.Left < start.Left && panned.Top > start.Top);
            }
        }

        [Fact]
        public void flowDataAndFlowChannelSampleAndWriteTexturesOfTheDataSet()
        {
            CSGL12.GL gl = new CSGL12.GL(IntPtr.Zero);
            // A set with 14 extra channels is refused outright by loadDataset.
            Assert.False(new FlowData().loadDataset(DataSet.withChannels(14)));
            FlowData flow = new FlowData();
            Assert.True(flow.loadDataset(DataSet.rotating()));
            // The set loads four channels (vx, vy, vz and x²), so the derived ones get indices 4,
            // 5 and 6 and the count becomes 7.
            int gridX = flow.createChannelGeometry(0);
            int gridY = flow.createChannelGeometry(1);
            int speed = flow.createChannelVectorLength(0, 1, 2);
            Assert.Equal(new[] { 4, 5, 6, 7 }, new[] { gridX, gridY, speed, flow.getChannelCount() });

            // getValueNormPos takes positions from 0 to 1 over the extent: (0.5, 0.5) is (1.005,
            // 0.665), and at (0, 0) the flow (0.665, -1.005) has length √1.4523 ≈ 1.205.
            Assert.Equal(1.005f, flow.getChannel(gridX).getValueNormPos(0.5f, 0.5f), 3);
            Assert.Equal(0.665f, flow.getChannel(gridY).getValueNormPos(0.5f, 0.5f), 3);
            Assert.Equal(Math.Sqrt(1.005 * 1.005 + 0.665 * 0.665), flow.getChannel(speed).getValueNormPos(0f, 0f), 3);
            // Four samples along x step by 2.01 / 4 from 0, so the right edge 2.01 itself is not
            // sampled.
            Assert.Equal(new[] { 0f, 0.5025f, 1.005f, 1.5075f }, flow.getChannel(gridX).sampleRegular(4, 1).Select(v => (float)Math.Round(v, 4)));

            // Nyquist: half the smallest spacing, 0.045, over the extent 2.01 x 1.33
            Texture2DFloat x = new Texture2DFloat(gl);
            // LinearMinMax maps the smallest x to 0 and the largest to 1; texel 43 of 44 holds
            // 43/44, so texel i sits at i / 44 of the extent.
            flow.writeToTexture(new[] { gridX }, x, 256, FlowData.MappingTypes.LinearMinMax);
            Assert.Equal(new[] { 44, 29 }, new[] { x.Width, x.Height });
            Assert.Equal(0f, x.Data[0]);
            Assert.Equal(43f / 44f, x.Data[43], 3);
            Texture2Drgb velocity = new Texture2Drgb(gl);
            // A limit of 20 caps the longer side and keeps the aspect: 20 × 1.33 / 2.01 ≈ 13.2
            // gives 13 rows.
            flow.writeToTexture(new[] { 0, 1, 2 }, velocity, 20, FlowData.MappingTypes.LinearCentered);
            Assert.Equal(new[] { 20, 13 }, new[] { velocity.Width, velocity.Height });
            // at the lower left corner the flow is (0.665, -1.005), and 1.005 is the largest component
            Assert.Equal(0.665f / 2.01f + 0.5f, velocity.Data[0], 3);
            Assert.Equal(0f, velocity.Data[1], 3);
            Assert.Equal(0.5f, velocity.Data[2], 3);

#pragma warning disable 618
            Texture2DFloat old = new Texture2DFloat(gl);
            flow.getChannel(gridY).writeToTexture(old, FlowChannel.MappingTypes.LinearCentered);
#pragma warning restore 618
            // This per-channel path rounds 44.67 x 29.56 up to 45 x 30, where
            // FlowData.writeToTexture gave 44 x 29.
            Assert.Equal(new[] { 45, 30 }, new[] { old.Width, old.Height });
            // Centred over grid y with half-range 1.33: the bottom row, y = 0, gives 0.5, and
            // texel 45, first of the second row at y = 0.045, gives 0.045 / 2.66 + 0.5.
            Assert.Equal(0.5f, old.Data[0], 3);
            Assert.Equal(0.045f / 2.66f + 0.5f, old.Data[45], 3);
            // By now a ProgressForm exists in its static m_instance field.
            Assert.NotNull(Reach.field<ProgressForm>(typeof(ProgressForm), "m_instance"));
        }
    }
}
