/*
 * Keeps one TransferModifier window, made with the panel; the button shows it when hidden or
 * brings it to the front when open, and getTransferModifier returns that same instance.
 */
using System;
using System.Windows.Forms;

namespace FlowMarkt
{
    public partial class SettingsVelocityMagnitude : UserControl
    {
        private TransferModifier m_tf = new TransferModifier("Velocity magnitude");

        public SettingsVelocityMagnitude()
        {
            InitializeComponent();
        }

        private void button1_Click(object sender, EventArgs e)
        {
            if (!m_tf.Visible)
                m_tf.Show();
            else
                m_tf.BringToFront();
        }

        public TransferModifier getTransferModifier()
        {
            return m_tf;
        }
    }
}
