using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Threading;
using System.Windows.Forms;
using Xunit;

// GL and Windows Forms under Mono want one test at a time
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace FlowMarkt.Tests
{
    /// <summary>
    /// FlowMarkt as Program.Main starts it: the main form with its GL view, Settings and Renderlogic.
    /// </summary>
    internal sealed class RunningProgram : IDisposable
    {
        /// <summary>
        /// The main form is created with the test, before the constructor body runs.
        /// </summary>
        public readonly MainForm Form = new MainForm();
        public readonly Settings Settings;
        public readonly Control View;

        public RunningProgram()
        {
            // Showing the form and pumping its messages lets it finish starting up before its
            // private fields are read.
            Form.Show();
            Application.DoEvents();
            Settings = Reach.field<Settings>(Form, "settings");
            // Settings is moved beside the main form because CopyFromScreen takes whatever lies on
            // top, so an overlapping window would end up in the shot.
            Settings.Location = new Point(Form.Right, 0);
            View = Reach.field<Control>(Form, "glControl");
        }

        public Renderlogic Renderlogic { get { return Reach.field<Renderlogic>(Form, "renderlogic"); } }

        /// <summary>
        /// Selects an item of the Settings check list and checks or unchecks it, as a click does.
        /// </summary>
        public void layer(int item, bool on)
        {
            CheckedListBox list = Reach.field<CheckedListBox>(Settings, "checkedListBox1");
            list.SelectedIndex = item;
            list.SetItemChecked(item, on);
        }

        /// <summary>
        /// What the GL view shows on the screen after the next paints.
        /// </summary>
        public Shot screen()
        {
            // Three rounds of refresh, pump and wait give the GL view time to finish painting
            // before the screen is read.
            for (int i = 0; i < 3; i++)
            {
                View.Refresh();
                Application.DoEvents();
                Thread.Sleep(30);
            }
            using (Bitmap shot = new Bitmap(View.Width, View.Height))
            {
                using (Graphics g = Graphics.FromImage(shot))
                    g.CopyFromScreen(View.PointToScreen(Point.Empty), Point.Empty, View.Size);
                // Shot copies the pixels out, so the bitmap can be disposed here.
                return new Shot(shot);
            }
        }

        public void Dispose()
        {
            Form.Close();
            Settings.Dispose();
            Form.Dispose();
        }
    }

    internal static class Reach
    {
        private const BindingFlags Any = BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.Static;

        /// <summary>
        /// A field of owner, or a static field where owner is a type.
        /// </summary>
        public static T field<T>(object owner, string name)
        {
            // A Type owner means a static field, read with a null target. A name that matches no
            // field makes GetField return null, and the next line throws NullReferenceException.
            Type type = owner as Type ?? owner.GetType();
            return (T)type.GetField(name, Any).GetValue(owner is Type ? null : owner);
        }

        /// <summary>
        /// Raises a mouse event on a control as the mouse would (OnMouseDown, OnMouseMove, ...).
        /// </summary>
        public static void mouse(Control control, string what, MouseButtons button, int x, int y, int delta = 0)
        {
            // The On... methods are protected, hence reflection. Invoke on a virtual method runs
            // the control's override. The event reports one click.
            typeof(Control).GetMethod("OnMouse" + what, Any).Invoke(control, new object[] { new MouseEventArgs(button, 1, x, y, delta) });
        }

        /// <summary>
        /// Runs action and answers the modal dialog it opens: a file dialog gets fileName and is accepted,
        /// a colour dialog is accepted, a message box is closed. Returns the dialog's caption.
        /// </summary>
        public static string answer(Action action, string fileName = null)
        {
            string caption = null;
            // A Windows Forms timer still ticks inside the nested message loop of a modal dialog,
            // so it can answer the dialog while action is blocked in it. Until a modal form
            // appears, each tick just returns.
            System.Windows.Forms.Timer timer = new System.Windows.Forms.Timer { Interval = 100 };
            timer.Tick += delegate
            {
                Form dialog = Application.OpenForms.Cast<Form>().FirstOrDefault(f => f.Modal);
                if (dialog == null)
                    return;
                // The timer is stopped before answering, so a tick during the click's own message
                // pumping cannot answer a second time.
                timer.Stop();
                caption = dialog.Text;
                // The file name box is an editable plain ComboBox, and the exact type check passes
                // over derived combo boxes.
                ComboBox name = all(dialog).OfType<ComboBox>().FirstOrDefault(c => c.GetType() == typeof(ComboBox) && c.DropDownStyle == ComboBoxStyle.DropDown);
                if (name != null)
                    name.Text = fileName;
                // Mnemonic ampersands are dropped, so "&Open" matches. A dialog with none of these
                // buttons, such as a message box, is closed instead.
                Button ok = all(dialog).OfType<Button>().FirstOrDefault(b => new[] { "OK", "Open", "Save" }.Contains(b.Text.Replace("&", "")));
                if (ok != null)
                    ok.PerformClick();
                else
                    dialog.Close();
            };
            timer.Start();
            action();
            timer.Stop();
            // Null when action opened no modal dialog.
            return caption;
        }

        /// <summary>
        /// Drags the outer point at 1 of a transfer function down to alpha 0 in its editor.
        /// </summary>
        public static void dragOuterPointDown(TransferModifier tf)
        {
            PictureBox hist = field<PictureBox>(tf, "picHist");
            // The top right pixel is the outer point at 1 with alpha 1, and moving it to the
            // bottom row sets its alpha to 0. No mouse up is sent.
            mouse(hist, "Down", MouseButtons.Left, hist.Width - 1, 0);
            mouse(hist, "Move", MouseButtons.Left, hist.Width - 1, hist.Height - 1);
        }

        private static IEnumerable<Control> all(Control parent)
        {
            // Depth first, each parent before its children.
            foreach (Control c in parent.Controls)
            {
                yield return c;
                foreach (Control d in all(c))
                    yield return d;
            }
        }
    }

    /// <summary>
    /// A screenshot of the GL view.
    /// </summary>
    internal sealed class Shot
    {
        public readonly int Width, Height;
        private readonly int[] argb;

        public Shot(Bitmap bitmap)
        {
            Width = bitmap.Width;
            Height = bitmap.Height;
            argb = new int[Width * Height];
            // Format32bppArgb rows are Width * 4 bytes with no padding, so one copy of Width *
            // Height ints fills argb row after row.
            BitmapData bits = bitmap.LockBits(new Rectangle(0, 0, Width, Height), ImageLockMode.ReadOnly, PixelFormat.Format32bppArgb);
            Marshal.Copy(bits.Scan0, argb, 0, argb.Length);
            bitmap.UnlockBits(bits);
        }

        public Color at(int x, int y)
        {
            // Row-major, y * Width + x.
            return Color.FromArgb(argb[y * Width + x]);
        }

        public int count(Func<Color, bool> which)
        {
            return argb.Count(c => which(Color.FromArgb(c)));
        }

        public bool sameAs(Shot other)
        {
            return argb.SequenceEqual(other.argb);
        }

        public static bool white(Color c)
        {
            // Near-white counts as white: above 245 in every channel.
            return c.R > 245 && c.G > 245 && c.B > 245;
        }

        /// <summary>
        /// The box around everything that is not white.
        /// </summary>
        public Rectangle drawn()
        {
            // With no non-white pixel the result is inverted: a 100 x 80 all-white shot gives
            // Rectangle (100, 80, -100, -80).
            int left = Width, top = Height, right = -1, bottom = -1;
            for (int y = 0; y < Height; y++)
                for (int x = 0; x < Width; x++)
                    if (!white(at(x, y)))
                    {
                        left = Math.Min(left, x);
                        right = Math.Max(right, x);
                        top = Math.Min(top, y);
                        bottom = Math.Max(bottom, y);
                    }
            // FromLTRB takes exclusive right and bottom, hence + 1: a single pixel at (3, 4) gives
            // (3, 4, 1, 1).
            return Rectangle.FromLTRB(left, top, right + 1, bottom + 1);
        }
    }

    /// <summary>
    /// Writes a data set as FlowData.loadDataset reads it: NAME.gri and NAME.00000.dat.
    /// </summary>
    internal static class DataSet
    {
        /// <summary>one folder for the run's data sets, removed when the test run ends</summary>
        static readonly string folder = createFolder();

        static string createFolder()
        {
            string path = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), "flowmarkt-" + Guid.NewGuid().ToString("N"))).FullName;
            // The folder and every data set in it are deleted when the app domain unloads.
            AppDomain.CurrentDomain.DomainUnload += (sender, e) => Directory.Delete(path, true);
            return path;
        }

        /// <param name="xs">x of each grid column</param>
        /// <param name="ys">y of each grid row</param>
        /// <param name="vertex">vx, vy, vz and the extra channels at (x, y)</param>
        /// <param name="time">the header's last fields</param>
        public static string write(float[] xs, float[] ys, int channels, Func<float, float, float[]> vertex, int dimZ = 1, string time = "0")
        {
            string baseName = Path.Combine(folder, Guid.NewGuid().ToString("N"));
            // The header is padded with NULs to 40 chars and written one byte per ASCII char. A
            // longer header is not cut. For rotating, "SN4DB 20 15 1 1 1 0" is 19 chars plus 21
            // NULs.
            string header = ("SN4DB " + xs.Length + " " + ys.Length + " " + dimZ + " " + channels + " 1 " + time).PadRight(40, '\0');
            using (BinaryWriter gri = new BinaryWriter(File.Create(baseName + ".gri")))
            using (BinaryWriter dat = new BinaryWriter(File.Create(baseName + ".00000.dat")))
            {
                gri.Write(header.ToCharArray());
                // x runs fastest. Only one z layer is written whatever dimZ says, and vertex must
                // return 3 + channels floats per vertex.
                foreach (float y in ys)
                    foreach (float x in xs)
                    {
                        // Grid positions go to .gri with z 0, and values go to .dat in the same
                        // order.
                        gri.Write(x); gri.Write(y); gri.Write(0f);
                        foreach (float v in vertex(x, y))
                            dat.Write(v);
                    }
            }
            return baseName + ".gri";
        }

        /// <summary>
        /// 20 x 15 vertices over 2.01 x 1.33, spacing alternating 0.12 and 0.09 in x, 0.09 and 0.1 in y,
        /// a flow rotating about the middle (1.005, 0.665) and one extra channel x².
        /// </summary>
        public static string rotating(int dimZ = 1, string time = "0")
        {
            // i = 19 gives 0.105 * 19 + 0.015 = 2.01, the x extent, and j = 14 gives 0.095 * 14 =
            // 1.33.
            float[] xs = Enumerable.Range(0, 20).Select(i => 0.105f * i + (i % 2 == 1 ? 0.015f : 0f)).ToArray();
            float[] ys = Enumerable.Range(0, 15).Select(j => 0.095f * j - (j % 2 == 1 ? 0.005f : 0f)).ToArray();
            return write(xs, ys, 1, (x, y) => new float[] { -(y - 0.665f), x - 1.005f, 0f, x * x }, dimZ, time);
        }

        /// <summary>
        /// 2 x 2 vertices, everything zero, with the given number of extra channels.
        /// </summary>
        public static string withChannels(int channels)
        {
            return write(new[] { 0f, 1f }, new[] { 0f, 1f }, channels, (x, y) => new float[3 + channels]);
        }
    }
}
