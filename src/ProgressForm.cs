/*
 * Shows a borderless progress dialog through one static instance on a thread of its own, so a long
 * task on the calling thread can update it and close it. Calls from other threads are handed to
 * the dialog's thread with Invoke. ShowFrame must come before SetProgress or CloseFrame, because
 * both use the instance it creates.
 */
using System;
using System.Threading;
using System.Windows.Forms;

namespace FlowMarkt
{
    public partial class ProgressForm : Form
    {
        private static ProgressForm m_instance;

        private ProgressForm()
        {
            InitializeComponent();
        }

        private delegate void SetProgressCallback(int percent);
        private delegate void CloseCallback();

        private void _setprogress(int percent)
        {
            if(this.prgProgress.InvokeRequired)
            {
                // Goes back in through the static SetProgress, which reaches this method again on
                // the form's own thread and takes the else branch.
                SetProgressCallback scall=new SetProgressCallback(SetProgress);
                this.Invoke(scall, new object[] { percent });
            }
            else{
                // Out-of-range input is clamped, e.g. 130 becomes 100 and -5 becomes 0, because
                // ProgressBar.Value throws outside the default 0 to 100 range.
                percent = Math.Max(Math.Min(percent, 100), 0);
                this.prgProgress.Value = percent;
            }
        }

        public static void ShowFrame(String text)
        {
            m_instance = new ProgressForm();
            m_instance.lblMsg.Text = text;
            // ShowDialog runs its message loop on the new thread, so the caller goes on at once.
            // The wait below holds it until the window handle exists, which Invoke depends on.
            Thread t = new Thread(_showinstance);
            t.Start();
            while (!m_instance.IsHandleCreated) Thread.Sleep(1);
        }

        public static void SetProgress(int percent)
        {
            m_instance._setprogress(percent);
        }

        public static void CloseFrame()
        {
            m_instance._closeframe();
        }

        private void _closeframe()
        {
            if (this.InvokeRequired)
            {
                CloseCallback cc = new CloseCallback(CloseFrame);
                this.Invoke(cc);
            }
            else
            {
                this.Close();
            }
        }
 
        private static void _showinstance()
        {
            // The using disposes the form once Close ends ShowDialog, and the thread then exits.
            using (ProgressForm form = m_instance)
                form.ShowDialog();
        }
    }
}
