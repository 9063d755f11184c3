/*
 * User control for stream line settings: integration method, display mode, three sliders and a
 * line color. Each change raises its own event without values, and listeners read the state back
 * through the get methods. Sliders are scaled to 0 to 1, and the display mode is the combo box
 * index cast to DisplayMode.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace FlowMarkt
{
    public partial class SettingsStreamLines : UserControl
    {
        /// <summary>
        /// Darstellungsarten der Stromlinien, in der Reihenfolge der Auswahlliste
        /// </summary>
        public enum DisplayMode
        {
            /// <summary>
            /// getDisplayMode casts the combo box index straight to this enum, so reordering or
            /// inserting items here or in the designer list changes what each index means.
            /// </summary>
            Standard,
            Tapering,
            LicModulo,
            LicSinus,
            GlyphMapping
        }

        public SettingsStreamLines()
        {
            InitializeComponent();
            // Selecting index 0 keeps getDisplayMode from seeing -1, the index of an empty
            // selection. The SelectedIndexChanged this fires reaches no listener, because none can
            // subscribe before the constructor returns.
            cbDisplayMode.SelectedIndex = 0;
        }

        public delegate void StreamLinesSettingChangedEventHandler(SettingsStreamLines sender, EventArgs e);
        /// <summary>
        /// Wird bei jedem Wechsel zwischen Euler und Runge-Kutta einmal ausgelöst.
        /// </summary>
        public event StreamLinesSettingChangedEventHandler StreamLineModeChanged;
        public event StreamLinesSettingChangedEventHandler DisplayModeChanged;
        public event StreamLinesSettingChangedEventHandler DSepChanged;
        public event StreamLinesSettingChangedEventHandler DTestChanged;
        public event StreamLinesSettingChangedEventHandler ScaleChanged;
        public event StreamLinesSettingChangedEventHandler ColorChanged;

        private void raise(StreamLinesSettingChangedEventHandler handler)
        {
            if (handler != null)
                handler(this, new EventArgs());
        }

        // rbEuler meldet beide Richtungen des Wechsels, rbRungeKutta daher nicht
        private void rbEuler_CheckedChanged(object sender, EventArgs e)
        {
            raise(StreamLineModeChanged);
        }

        private void cbDisplayMode_SelectedIndexChanged(object sender, EventArgs e)
        {
            raise(DisplayModeChanged);
        }

        private void tbDSep_ValueChanged(object sender, EventArgs e)
        {
            raise(DSepChanged);
        }

        private void tbDTest_ValueChanged(object sender, EventArgs e)
        {
            raise(DTestChanged);
        }

        private void tbScale_ValueChanged(object sender, EventArgs e)
        {
            raise(ScaleChanged);
        }

        private void btnColor_Click(object sender, EventArgs e)
        {
            // ColorChanged is raised only when the dialog closes with OK; cancelling raises
            // nothing.
            if (colorDialog1.ShowDialog() == DialogResult.OK)
                raise(ColorChanged);
        }

        public DisplayMode getDisplayMode()
        {
            return (DisplayMode)cbDisplayMode.SelectedIndex;
        }

        /// <returns>Abstand der Stromlinien zwischen 0 und 1</returns>
        public double getDSep()
        {
            // The dsep slider starts at 34 of 100, giving 0.34; dtest starts at 25 (0.25) and
            // scale at 50 (0.5).
            return (double)tbDSep.Value / tbDSep.Maximum;
        }

        /// <returns>Testabstand der Stromlinien zwischen 0 und 1</returns>
        public double getDTest()
        {
            return (double)tbDTest.Value / tbDTest.Maximum;
        }

        /// <returns>Skalierung zwischen 0 und 1</returns>
        public double getScale()
        {
            return (double)tbScale.Value / tbScale.Maximum;
        }

        public Color getColor()
        {
            return colorDialog1.Color;
        }
    }
}
