/*
 * Main window that hosts the OpenGL control and a File menu. Once the GL context exists it creates
 * the Renderlogic, then forwards paint, resize and file loading to it. The designer's enabled 40
 * ms timer invalidates the control, so it repaints about 25 times a second.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using CSGL12;

namespace FlowMarkt
{
    public partial class MainForm : Form
    {
        private Settings settings = new Settings();
        private Renderlogic renderlogic;

        public MainForm()
        {
            InitializeComponent();
        }

        private void MainForm_Shown(object sender, EventArgs e)
        {
            settings.Show();
        }

        private void glControl_OpenGLStarted(CSGL12Control control)
        {
            renderlogic = new Renderlogic(control, settings, Color.White);
            renderlogic.init();
        }

        private void glControl_Paint(object sender, PaintEventArgs e)
        {
            // renderlogic is null until glControl_OpenGLStarted has run, so paints and resizes
            // before that do nothing.
            if (renderlogic != null)
                renderlogic.paint();
        }

        private void glControl_Resize(object sender, EventArgs e)
        {
            if (renderlogic != null)
                renderlogic.sizeChanged();
        }

        private void timer1_Tick(object sender, EventArgs e)
        {
            glControl.Invalidate();
        }

        private void mitOpen_Click(object sender, EventArgs e)
        {
            if (openFileDialog1.ShowDialog() == DialogResult.OK)
                renderlogic.loadData(openFileDialog1.FileName, 256);
        }

        private void mitSettings_Click(object sender, EventArgs e)
        {
            settings.Show();
            // BringToFront raises the settings window when it is already shown but covered by
            // other windows.
            settings.BringToFront();
        }
    }
}
