/*
 * Lets the user choose one data channel for color coding from radio buttons built at runtime, and
 * opens a transfer function window. Any change of the checked button raises
 * ChannelSelectionChanged, and getActiveChannel reports the choice as a zero-based index.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

namespace FlowMarkt
{
    public partial class SettingsColorCoding : UserControl
    {
        private List<RadioButton> m_rbs = new List<RadioButton>();
        private TransferModifier m_tf = new TransferModifier("Color coding");

        public SettingsColorCoding()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Throws away the old buttons: each is removed, unhooked and disposed. It then stacks new
        /// ones under the label, labelled from 1, e.g. 3 channels give buttons 1, 2 and 3.
        /// </summary>
        public void setChannelListItems(int channels)
        {
            foreach (RadioButton rb in m_rbs)
            {
                gbSettings.Controls.Remove(rb);
                rb.CheckedChanged -= rb_CheckedChanged;
                rb.Dispose();
            }
            m_rbs.Clear();

            int top = lblUse.Top + lblUse.Height;
            int left = lblUse.Left;
            for (int i = 0; i < channels; i++)
            {
                RadioButton rb = new RadioButton();
                rb.Text = (i + 1).ToString();
                rb.Left = left;
                rb.Top = top;
                top += rb.Height;
                m_rbs.Add(rb);
                gbSettings.Controls.Add(rb);
                rb.CheckedChanged += rb_CheckedChanged;
                // The handler is attached before checking, so every rebuild with at least one
                // channel raises ChannelSelectionChanged.
                if (i == 0) rb.Checked = true;
            }
        }

        public delegate void ChannelSelectionChangedEventHandler(SettingsColorCoding sender, EventArgs e);
        public event ChannelSelectionChangedEventHandler ChannelSelectionChanged;

        private void OnChannelSelectionChanged()
        {
            if (ChannelSelectionChanged != null)
                ChannelSelectionChanged(this, new EventArgs());
        }

        /// <summary>
        /// Buttons in one container uncheck one another, so a single user choice fires this for the
        /// button losing its check and for the one gaining it.
        /// </summary>
        void rb_CheckedChanged(object sender, EventArgs e)
        {
            OnChannelSelectionChanged();
        }

        private void button1_Click(object sender, EventArgs e)
        {
            // The window lives as long as this control. It is shown if hidden, and otherwise
            // brought to the front.
            if (!m_tf.Visible)
                m_tf.Show();
            else
                m_tf.BringToFront();
        }

        /// <summary>
        /// Returns one less than the checked button's label. It returns -1 when no button is
        /// checked, e.g. after setChannelListItems(0).
        /// </summary>
        public int getActiveChannel()
        {
            for (int i = 0; i < m_rbs.Count; i++)
            {
                if (m_rbs[i].Checked)
                    return i;
            }
            return -1;
        }

        public TransferModifier getTransferModifier()
        {
            return m_tf;
        }
    }

}
