/*
 * User control for arrow plot settings. Slider moves become DensityChanged and ScaleFactorChanged
 * events that carry no values. Listeners read the current values back through getDensity and
 * getScaleFactor, each scaled to 0 to 1.
 */
using System;
using System.Windows.Forms;

namespace FlowMarkt
{
    public partial class SettingsArrowPlot : UserControl
    {
        /// <summary>
        /// One TransferModifier window is created with the control and reused; the button only
        /// shows it or brings it forward.
        /// </summary>
        private TransferModifier m_tf = new TransferModifier("Arrow plot");

        public SettingsArrowPlot()
        {
            InitializeComponent();
        }

        public delegate void DensityChangedEventHandler(SettingsArrowPlot sender, EventArgs e);
        public event DensityChangedEventHandler DensityChanged;

        public delegate void ScaleFactorChangedEventHandler(SettingsArrowPlot sender, EventArgs e);
        public event ScaleFactorChangedEventHandler ScaleFactorChanged;

        private void tbDensity_ValueChanged(object sender, EventArgs e)
        {
            if (DensityChanged != null)
                DensityChanged(this, new EventArgs());
        }

        private void tbScaleFactor_ValueChanged(object sender, EventArgs e)
        {
            if (ScaleFactorChanged != null)
                ScaleFactorChanged(this, new EventArgs());
        }

        private void button1_Click(object sender, EventArgs e)
        {
            if (!m_tf.Visible)
                m_tf.Show();
            else
                m_tf.BringToFront();
        }

        /// <returns>Dichte der Pfeile zwischen 0 und 1</returns>
        public double getDensity()
        {
            // The slider runs from 0 to 100 and starts at 9, so the first value read is 9 / 100 =
            // 0.09.
            return (double)tbDensity.Value / tbDensity.Maximum;
        }

        /// <returns>Skalierung der Pfeile zwischen 0 und 1</returns>
        public double getScaleFactor()
        {
            // No start value is set for this slider, so this returns 0 until it is moved.
            return (double)tbScaleFactor.Value / tbScaleFactor.Maximum;
        }

        public TransferModifier getTransferModifier()
        {
            return m_tf;
        }
    }
}
