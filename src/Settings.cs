/*
 * Offers a settings window with a checked list of four options and shows the panel of the selected
 * option. Checking or unchecking an item adds or removes that panel in a selection set and raises
 * SelectionChanged. Callers ask isSettingActive which options are on and read each panel through
 * its property. Closing the window only hides it, so selections and panel values survive.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;

namespace FlowMarkt
{
    public partial class Settings : Form
    {
        public enum SettingsTypeEnum
        {
            ArrowPlot,
            StreamLines,
            Lic,
			ColorCoding,
        }

        public delegate void SelectionChangedEventHandler(Settings sender, EventArgs e);
        public event SelectionChangedEventHandler SelectionChanged;

        /// <summary>
        /// Each panel is created once and reused. List position maps to a panel only through
        /// getUcByIndex.
        /// </summary>
        private SettingsArrowPlot m_ap = new SettingsArrowPlot();
        private SettingsStreamLines m_ss = new SettingsStreamLines();
        private SettingsVelocityMagnitude m_velmag = new SettingsVelocityMagnitude();
		private SettingsColorCoding m_cc = new SettingsColorCoding();
        /// <summary>
        /// Holds the panel objects of the checked items, and isSettingActive tests this set.
        /// </summary>
        private HashSet<Object> m_selected = new HashSet<Object>();

        public Settings()
        {
            InitializeComponent();

        }

        private void OnSelectionChanged()
        {
            if (SelectionChanged != null)
                SelectionChanged(this, new EventArgs());
        }

        /// <summary>
        /// Indices 0 to 3 follow the list's item order. Any other index, including -1 when nothing
        /// is selected, throws ArgumentException.
        /// </summary>
        private UserControl getUcByIndex(int index)
        {
            switch (index)
            {
                case 0:
                    return m_ap;
                case 1:
                    return m_ss;
				case 2:
					return m_velmag;
				case 3:
					return m_cc;
			    default:
					throw new ArgumentException();
            }
        }

        private void checkedListBox1_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Clearing first keeps a single panel in the container at a time.
            panContents.Controls.Clear();
            panContents.Controls.Add(getUcByIndex(checkedListBox1.SelectedIndex));

            Object selected = checkedListBox1.SelectedItem;

            // The shown panel can be edited only while its own item is checked.
            if (selected != null)
                panContents.Enabled = checkedListBox1.CheckedItems.Contains(selected);
        }


        private void Settings_FormClosing(object sender, FormClosingEventArgs e)
        {
            // Cancelling the close and hiding keeps the form and its panels alive, so it can be
            // shown again with its state intact.
            e.Cancel = true;
            this.Hide();
        }

        private void checkedListBox1_ItemCheck(object sender, ItemCheckEventArgs e)
        {
            // ItemCheck fires before the list updates CheckedItems, so e.NewValue holds the new
            // state. Indeterminate leaves the set unchanged.
            switch (e.NewValue)
            {
                case CheckState.Checked:
                    panContents.Enabled = true;
                    m_selected.Add(getUcByIndex(e.Index));
                    break;
                case CheckState.Unchecked:
                    panContents.Enabled = false;
                    m_selected.Remove(getUcByIndex(e.Index));
                    break;
                default:
                	break;
            }

            // Listeners run before the list box shows the new check state, but isSettingActive
            // already agrees with it because m_selected was updated above.
            OnSelectionChanged();

        }

        public bool isSettingActive(SettingsTypeEnum setting)
        {
            switch (setting)
            {
                case SettingsTypeEnum.ArrowPlot:
                    return m_selected.Contains(m_ap);
                case SettingsTypeEnum.StreamLines:
                    return m_selected.Contains(m_ss);
                // Lic is answered by the velocity magnitude panel, list index 2.
                case SettingsTypeEnum.Lic:
                    return m_selected.Contains(m_velmag);
                case SettingsTypeEnum.ColorCoding:
                    return m_selected.Contains(m_cc);
                default:
                    return false;
            }
        }

		public SettingsArrowPlot ArrowPlotSettings
		{
			get { return m_ap; }
		}

		public SettingsStreamLines StreamLinesSettings
		{
			get { return m_ss; }
		}

		public SettingsVelocityMagnitude VelocityMagnitudeSettings
		{
			get { return m_velmag; }
		}

		public SettingsColorCoding ColorCodingSettings
		{
			get { return m_cc; }
		}
    }
}
