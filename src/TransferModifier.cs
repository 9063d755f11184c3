using System;
using System.Drawing;
using System.Windows.Forms;
using System.Drawing.Drawing2D;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;

namespace FlowMarkt {

    /// <summary>
    /// Edits a transfer function made of points keyed by position in [0,1], with alpha as height
    /// and RGB from a colour dialog. The mouse cannot delete the points at 0 and 1 or move them
    /// sideways.
    /// </summary>
    public class TransferModifier : Form {
        private MenuStrip menuStrip1;
        private ToolStripMenuItem fileToolStripMenuItem;
        private ToolStripMenuItem mitImport;
        private ToolStripMenuItem mitExport;

        protected override void Dispose(bool disposing) {
            if (disposing && (components != null)) {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent() {
            this.picHist = new PictureBox();
            this.picPreview = new PictureBox();
            this.menuStrip1 = new MenuStrip();
            this.fileToolStripMenuItem = new ToolStripMenuItem();
            this.mitImport = new ToolStripMenuItem();
            this.mitExport = new ToolStripMenuItem();
            ((ISupportInitialize)(this.picHist)).BeginInit();
            ((ISupportInitialize)(this.picPreview)).BeginInit();
            this.menuStrip1.SuspendLayout();
            this.SuspendLayout();
            
			// PictureBox "picHist"
			this.picHist.Anchor = (AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right | AnchorStyles.Bottom);
			this.picHist.Location = new Point(12, 27);
			this.picHist.Name = "picHist";
			this.picHist.Size = new Size(296, 108);
			this.picHist.TabIndex = 1;
			this.picHist.TabStop = false;

            // PictureBox "picPreview"
            this.picPreview.Anchor = (AnchorStyles.Left | AnchorStyles.Right | AnchorStyles.Bottom);
            this.picPreview.Location = new Point(12, 141);
            this.picPreview.Name = "picPreview";
            this.picPreview.Size = new Size(296, 18);
            this.picPreview.TabIndex = 3;
            this.picPreview.TabStop = false;

			// MenuStrip1 "menuStrip1"
			this.menuStrip1.Items.AddRange(new ToolStripItem[] {
            this.fileToolStripMenuItem});
			this.menuStrip1.Location = new Point(0, 0);
			this.menuStrip1.Name = "menuStrip1";
			this.menuStrip1.Size = new Size(320, 24);
			this.menuStrip1.TabIndex = 4;
			this.menuStrip1.Text = "menuStrip1";
			this.fileToolStripMenuItem.DropDownItems.AddRange(new ToolStripItem[] { this.mitImport, this.mitExport });
			this.fileToolStripMenuItem.Name = "fileToolStripMenuItem";
			this.fileToolStripMenuItem.Size = new Size(37, 20);
			this.fileToolStripMenuItem.Text = "File";
			// "mitImport"
			this.mitImport.Name = "mitImport";
			this.mitImport.Size = new Size(158, 22);
			this.mitImport.Text = "Import function";
			this.mitImport.Click += new EventHandler(this.mitImport_Click);
			// "mitExport"
			this.mitExport.Name = "mitExport";
			this.mitExport.Size = new Size(158, 22);
			this.mitExport.Text = "Export function";
			this.mitExport.Click += new EventHandler(this.mitExport_Click);

			// TransferModifier
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.ClientSize = new System.Drawing.Size(320, 171);
			this.Controls.Add(this.picPreview);
			this.Controls.Add(this.picHist);
			this.Controls.Add(this.menuStrip1);
			this.MainMenuStrip = this.menuStrip1;
			this.MinimumSize = new System.Drawing.Size(300, 150);
			this.Name = "TransferModifier";
			this.Text = "TransferModifier";
			this.Load += new System.EventHandler(this.TransferModifier_Load);
			((System.ComponentModel.ISupportInitialize)(this.picHist)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.picPreview)).EndInit();
			this.menuStrip1.ResumeLayout(false);
			this.menuStrip1.PerformLayout();
			this.ResumeLayout(false);
			this.PerformLayout();
        }

        #region >>Events<<
        /// <summary>
        /// Dient als Container für alle Punkte der Transferfunktion und Punkten die für die Transferfunktion grad relevant sind
        /// </summary>
        private class TransferPicker
        {
            /// <summary>
            /// Alle Punkte werden sortiert nach der Position in einer SortedList abgelegt.
            /// </summary>
            private SortedList<double, Color> tfdata = new SortedList<double, Color>();

            /// <summary>
            /// Hält das aktuell aufgenommene Element
            /// </summary>
            private double? currentselection = null;
            /// <summary>
            /// Initialisiert einen neuen TransferPicker mit zwei Standardpunkten
            /// </summary>
            public TransferPicker()
            {
                // Transparent black at 0 and opaque black at 1. A point's height is its alpha.
                tfdata.Add(0, Color.FromArgb(0, 0, 0, 0));
                tfdata.Add(1, Color.FromArgb(255, 0, 0, 0));
            }
            /// <returns>Eine Liste von allen Punkten.</returns>
            public SortedList<double, Color> getTransferData()
            {
                return tfdata;
            }

            /// <summary>
            /// Legt pt als ausgewählten Punkt fest.
            /// </summary>
            /// <param name="pt">Eventuell ausgewählter Punkt</param>
            public void setSelection(double? pt)
            {
                currentselection = pt;
            }

            /// <summary>
            /// Gibt zurück ob der Punkt pt aktuell ausgewählt ist.
            /// </summary>
            public bool isSelected(double pt)
            {
                if (currentselection == null) return false;
                // Exact double comparison works because the selection is always copied from a key,
                // never recomputed.
                return pt == ((double)currentselection);
            }

            /// <summary>
            /// Gibt den aktuell ausgewählten Punkt zurück.
            /// </summary>
            /// <returns>Den ausgewählten Punkt falls vorhanden, sonst null</returns>
            public double? getSelection()
            {
                return currentselection;
            }
        }

        /// <summary>
        /// Die Interpolationsart
        /// </summary>
        public enum InterpolateMode
        {
            /// <summary>
            /// Stellt die Option für die Verwendung von linearer Interpolation dar
            /// </summary>
            Linear
        };




        /// <summary>
        /// Die Punkte auf der Transferfunktion sind im Picturebox picHist
        /// </summary>
        private PictureBox picHist;
        private IContainer components = null;
        /// <summary>
        /// Nimmt die aktuellen Punkte der Transferfunktion auf.
        /// </summary>
        private TransferPicker transp = new TransferPicker();

        public TransferModifier()
            : this(null)
        {

        }
        /// <summary>
        /// Erstellt ein neues TransferModifier Form und initialisiert die UI.
        /// Nimmt optional einen String der als erster Teil des Fenstertitels dient.
        /// </summary>
        /// <param name="title">Der erste Teil des Fenstertitels</param>
        public TransferModifier(string title)
            : base()
        {
            //Initialisere UI
            InitializeComponent();
            // Adds the context menu after the designer layout, so picHist already exists.
            InitializeComponentExt();
            if (!String.IsNullOrEmpty(title))
                this.Text = title + " - " + this.Text;

            //Eventlistener setzen
            this.FormClosing += TransferModifier_FormClosing;
            // Handlers are attached after both init steps, so they never run on half-built
            // controls.
            this.SizeChanged += TransferModifier_SizeChanged;
            picHist.Paint += picHist_Paint;
            picPreview.SizeChanged += picPreview_SizeChanged;
            picPreview.Paint += picPreview_Paint;
            picHist.MouseDown += new MouseEventHandler(picHist_MouseDown);
            picHist.MouseDoubleClick += new MouseEventHandler(picHist_MouseDoubleClick);
            picHist.MouseMove += new MouseEventHandler(picHist_MouseMove);
        }
        private PictureBox picPreview;

        /// <summary>
        /// Bei Größenänderungen wird die picHist PictureBox neu gezeichnet.
        /// </summary>
        private void TransferModifier_SizeChanged(object sender, EventArgs e)
        {
            picHist.Invalidate();
        }

        /// <summary>
        /// Initialisiert alle UI Komponenten die nicht im Designer festgelegt wurden.
        /// </summary>
        private void InitializeComponentExt()
        {
            ContextMenu menu = new ContextMenu(new MenuItem[] { 
                new MenuItem("Delete selected point", delete_Click) 
            });
            picHist.ContextMenu = menu;
        }

        /// <summary>
        /// MenuItem-Methode für den Eintrag "Delete selected point" im picHist-Kontextmenü
        /// </summary>
        private void delete_Click(object sender, EventArgs e)
        {
            double pt;
            if (transp.getSelection() == null)
            {
                MessageBox.Show("No point selected", "No selection", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                return;
            }
            pt = (double)transp.getSelection();
            // The end points are fixed.
            if (pt == 0 || pt == 1)
            {
                MessageBox.Show("You can not delete the most outer points", "Invalid selection", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                return;
            }
            transp.getTransferData().Remove(pt);
            // The removed key can no longer be selected.
            transp.setSelection(null);
            OnTransferChanged();
        }

        /// <summary>
        /// Bei Größenänderungen wird die picPreview PictureBox neu gezeichnet.
        /// </summary>
        private void picPreview_SizeChanged(object sender, EventArgs e)
        {
            picPreview.Invalidate();
        }

        /// <summary>
        /// Zeichnet die Vorschau der Transferfunktion im picPreview PictureBox.
        /// </summary>
        private void picPreview_Paint(object sender, PaintEventArgs e)
        {
            drawTransferFunctionOnGraphics(e.Graphics, picPreview.Width, picPreview.Height, InterpolateMode.Linear);
        }


        /// <summary>
        /// Enthält die Methode TransferChanged. Diese wird bei Änderungen der Transferfunktion aufgerufen.
        /// </summary>
        public delegate void TransferChangedEventHandler(TransferModifier sender, EventArgs e);
        /// <summary>
        /// Wird aufgerufen wenn die Transferfunktion geändert wurde.
        /// </summary>
        /// <param name="sender">Die Quelle des Events.</param>
        /// <param name="e"></param>
        public event TransferChangedEventHandler TransferChanged;

        /// <summary>
        /// Löst das Event TransferChanged aus um auf Transferfunktionsänderungen zu reagieren.
        /// Zeichnet auch picHist und picPreview neu.
        /// </summary>
        private void OnTransferChanged()
        {
            picHist.Invalidate();
            picPreview.Invalidate();
            if (TransferChanged != null)
                TransferChanged(this, new EventArgs());
        }
        #endregion


        #region >>Methods<<
        /// <summary>
        /// Gibt die Größe eines Punktes im PictureBox zurück, so dass der Punkt gut sichtbar ist.
        /// </summary>
        /// <param name="dimensions">Eine PictureBox</param>
        /// <returns>Den Radius eines Punktes</returns>
        private static int getDrawDotSize(PictureBox dimensions)
        {
            // 1/20 of the smaller side; the painter clamps it to [6,14].
            return (int)(Math.Min(dimensions.Width, dimensions.Height) / 20.0);
        }

        /// <summary>
        /// Gibt die relative X-Koordinate entsprechend der Breite des PictureBox für eine absolute X-Koordinate zurück.
        /// </summary>
        /// <param name="dimensions"></param>
        /// <param name="absoluteX"></param>
        /// <returns></returns>
        private static double getRelativeX(PictureBox dimensions, int absoluteX)
        {
            // Clamped, so drags outside the box map to the edges. Example: width 296, x=295 gives
            // 1.0.
            return Math.Min(Math.Max((double)absoluteX / (dimensions.Width - 1), 0), 1);
        }

        /// <summary>
        /// Gibt die relative Y-Koordinate entsprechend der Höhe des PictureBox für eine absolute Y-Koordinate zurück.
        /// </summary>
        /// <param name="dimensions"></param>
        /// <param name="absoluteY"></param>
        /// <returns></returns>
        private static double getRelativeY(PictureBox dimensions, int absoluteY)
        {
            // Inverted: the top row gives 1 (opaque) and the bottom row 0.
            return Math.Min(Math.Max(1 - (double)absoluteY / (dimensions.Height - 1), 0), 1);
        }

        /// <summary>
        /// Angenommen man hat eine Fläche über der der Reihenfolge der Transferfunktion, dann liefert diese Methode den nächsten Punkt unter dem relative
        /// Punkt (relx, rely).
        /// </summary>
        /// <param name="points">Transferfunktion</param>
        /// <param name="relx">relative x-Achsen</param>
        /// <param name="rely">relative y-Achse</param>
        /// <returns>Der nächste Punkt</returns>
        private static double? getSnappedPoint(TransferPicker points, double relx, double rely)
        {
            // Nearest point in (position, alpha) space, accepted only within 0.1. Both axes are
            // normalized, so in a 296x108 box the catch area is about 30 px wide but only 11 px
            // tall.
            double? snapp = null;
            double minDist = double.MaxValue;
            foreach (var pt in points.getTransferData())
            {
                double dx = pt.Key - relx;
                double dy = pt.Value.A / 255.0 - rely;
                double dist = Math.Sqrt(dx * dx + dy * dy);
                if (dist < minDist)
                {
                    minDist = dist;
                    snapp = pt.Key;
                }
            }
            if (snapp == null) return null;
            if (minDist < 0.1)
                return snapp;
            else
                return null;
        }
        #endregion


        #region Buttons/Methods
        /// <summary>
        /// Reagiert auf Klicks im picHist PictureBox. Wählt den Punkt am nähesten am Klick aus.
        /// Zeichnet picHist neu.
        /// </summary>
        private void picHist_MouseDown(object sender, MouseEventArgs e)
        {
            double relx = getRelativeX(picHist, e.X);
            double rely = getRelativeY(picHist, e.Y);
            var snapped = getSnappedPoint(transp, relx, rely);
            // A click away from all points clears the selection.
            transp.setSelection(snapped);
            picHist.Invalidate();
        }
        /// <summary>
        /// Reagiert auf Doppelklicks im picHist PictureBox.
        /// Wählt den Punkt am nähesten im Doppelklick aus und fragt nach der Farbe des nächsten Punktes.
        /// Löst das Event TransferChanged aus.
        /// </summary>
        private void picHist_MouseDoubleClick(object sender, MouseEventArgs e)
        {
            double relx = getRelativeX(picHist, e.X);
            double rely = getRelativeY(picHist, e.Y);
            var snapped = getSnappedPoint(transp, relx, rely);
            transp.setSelection(snapped);

            // Adding a key that already exists would throw, so a double click exactly on an
            // existing position that did not snap does nothing.
            if (snapped == null && transp.getTransferData().ContainsKey(relx))
                return;


            ColorDialog colDialog = new ColorDialog();
            if (colDialog.ShowDialog() == DialogResult.OK)
            {
                // A new point takes its alpha from the click height. An existing point keeps its
                // alpha and only gets the new RGB.
                Color colval = Color.FromArgb((int)(rely * 255), colDialog.Color);
                if (snapped == null) {
                    transp.getTransferData().Add(relx, colval);
                    transp.setSelection(relx);
                } else {
                    Color colold = transp.getTransferData()[(double)snapped];
                    transp.getTransferData()[(double)snapped] = Color.FromArgb(colold.A, colval);
                }
            }
            // Raised even when the dialog is cancelled.
            OnTransferChanged();
        }

        /// <summary>
        /// Reagiert auf das Verschieben der Maus wobei die linke Maustaste gedrückt ist im picHist PictureBox.
        /// 
        /// Verändert den einzigen ausgewählten Punkt auf der Transferfunktion.
        /// </summary>
        private void picHist_MouseMove(object sender, MouseEventArgs e)
        {

            if (e.Button != MouseButtons.Left) //Falls der Button nur bewegt wird ohne dabei gedrückt zu sein.
                return;
            if (transp.getSelection() == null)
                return;
            double orgrelx = (double)transp.getSelection();
            SortedList<double, Color> tfdata = transp.getTransferData();
            double relx = getRelativeX(picHist, e.X);
            double rely = getRelativeY(picHist, e.Y);
            // The end points only move vertically.
            if (orgrelx == 0 || orgrelx == 1)
                relx = orgrelx;
            Color org = tfdata[orgrelx];
            Color nw = Color.FromArgb((int)(rely * 255), org);
            // When the target position is already a key, only the selected point itself is
            // updated, so two points never merge.
            if (tfdata.ContainsKey(relx))
            {
                if (transp.isSelected(relx))
                {
                    tfdata[relx] = nw;
                }
                else
                    return;
            }
            else
            {
                // A move is remove plus add under the new key, and the selection follows so the
                // next move finds it. Because the list is sorted by key, a point dragged past a
                // neighbour changes order.
                tfdata.Remove(orgrelx);
                tfdata.Add(relx, nw);
                transp.setSelection(relx);
            }
            OnTransferChanged();
        }

        /// <summary>
        /// Event das bei Anfrage zum Schließen des Forms aufgerufen wird.
        /// 
        /// Versteckt das Form anstatt es wirklich zu schließen.
        /// </summary>
        private void TransferModifier_FormClosing(object sender, FormClosingEventArgs e)
        {
            // Hiding keeps the instance, its points and its event subscribers alive for the next
            // Show.
            e.Cancel = true;
            this.Hide();
        }




        /// <summary>
        /// Reagiert bei Aufruf des Forms TransferModifier
        /// </summary>
        private void TransferModifier_Load(object sender, EventArgs e)
        {

        }

        /// <summary>
        /// Zeichnet den Hintergrund, die Punkte und die lineare Transferfunktion(Linien) im picHist PictureBox Bereich.
        /// </summary>
        private void picHist_Paint(object sender, PaintEventArgs e)
        {

            Graphics g = e.Graphics;
            Pen lpen = new Pen(Color.Black, 1);
            g.SmoothingMode = SmoothingMode.AntiAlias;
            bool first = true;
            Point last = new Point(0, 0);
            foreach (KeyValuePair<double, Color> pair in transp.getTransferData())
            {
                int ptx = (int)(pair.Key * (picHist.Width - 1));
                int pty = (int)((1 - ((double)pair.Value.A / 255)) * (picHist.Height - 1));
                Point cur = new Point(ptx, pty);
                if (!first)
                    g.DrawLine(lpen, last, cur);
                last = cur;
                first = false;
            }
            lpen.Dispose();

            int radius = getDrawDotSize(picHist);
            // Clamped to [6,14] pixels; middleRadius centres the dot on the point.
            radius = Math.Max(Math.Min(radius, 14), 6);
            int middleRadius = radius / 2;
            foreach (KeyValuePair<double, Color> pair in transp.getTransferData())
            {
                int ptx = (int)(pair.Key * (picHist.Width - 1));
                int pty = (int)((1 - ((double)pair.Value.A / 255)) * (picHist.Height - 1));
                // Filled opaque so low-alpha points stay visible; the outline turns blue for the
                // selected point.
                Color dotCol = Color.FromArgb(255, pair.Value);
                Rectangle rect = new Rectangle(ptx - middleRadius, pty - middleRadius, radius, radius);
                // Shifts edge dots so they stay fully inside the box.
                if (rect.X < 0)
                    rect.X = 0;
                if (rect.X + rect.Width >= picHist.Width)
                    rect.X = picHist.Width - rect.Width - 1;
                if (rect.Y < 0)
                    rect.Y = 0;
                if (rect.Y + rect.Height >= picHist.Height)
                    rect.Y = picHist.Height - rect.Height - 1;
                using (SolidBrush brush = new SolidBrush(dotCol))
                    g.FillRectangle(brush, rect);
                if (transp.isSelected(pair.Key))
                    dotCol = Color.Blue;
                using (Pen pen = new Pen(dotCol))
                    g.DrawRectangle(pen, rect);
            }
        }

        /// <summary>
        /// Mischt 2 Farben
        /// </summary>
        /// <param name="left">linke Farbe</param>
        /// <param name="right">rechte Farbe</param>
        /// <param name="weight">Wie stark beide gemischt werden sollen</param>
        /// <returns>die neu gemischte Farbe</returns>
        private static Color linBlendCol(Color left, Color right, double weight)
        {
            // Channels are truncated to int. Example: A 0 to 255 at weight 0.5 gives 127.
            weight = Math.Max(Math.Min(weight, 1), 0);
            int[] buf = new int[4];
            buf[0] = (int)(left.A * (1 - weight) + right.A * weight);
            buf[1] = (int)(left.R * (1 - weight) + right.R * weight);
            buf[2] = (int)(left.G * (1 - weight) + right.G * weight);
            buf[3] = (int)(left.B * (1 - weight) + right.B * weight);
            return Color.FromArgb(buf[0], buf[1], buf[2], buf[3]);
        }

        /// <summary>
        /// Generiert für die aktuelle Transferfunktion eine Liste von FOATs mit Elementen with [R,G,B,A,R,G,B,A....]
        /// </summary>
        /// <param name="Length">Anzahl der RGBA Farbwerte welche die Liste enthält</param>
        /// <param name="Mode">Hier muss InterpolateMode.Linear sein</param>
        /// <returns>Die Transferfunktion als RGBA Liste</returns>
        public float[] generateRGBATransferFunction(int Length, InterpolateMode Mode)
        {
            // Index i stands for position i/(Length-1). Output order is R,G,B,A, while Color is
            // ARGB. Indices not covered by any segment stay 0.
            if (Length < 2)
                throw new ArgumentOutOfRangeException("Length muss mindesten 2 sein");
            if (Mode != InterpolateMode.Linear)
                throw new ArgumentException("Keine Unterstützung anderer Modi als InterpolateMode.Linear");
            float[] rgbaVals = new float[Length * 4];
            KeyValuePair<double, Color>? last = null;
            foreach (var pair in transp.getTransferData())
            {
                if (last != null)
                {
                    // Each segment fills fromInt..toInt inclusive. A shared end index is written
                    // twice, and the later segment wins. Example: Length 256 with points at 0 and
                    // 1 gives i=0 for the left colour and i=255 for the right.
                    int fromInt = (int)(((KeyValuePair<double, Color>)last).Key * (Length - 1));
                    int toInt = (int)(pair.Key * (Length - 1));
                    for (int i = fromInt; i <= toInt; i++)
                    {
                        // Two points on the same index are averaged.
                        double weight = toInt - fromInt > 0 ? ((double)(i - fromInt)) / (toInt - fromInt) : 0.5;
                        Color mix = linBlendCol(((KeyValuePair<double, Color>)last).Value, pair.Value, weight);
                        rgbaVals[4 * i] = (float)mix.R / 255;
                        rgbaVals[4 * i + 1] = (float)mix.G / 255;
                        rgbaVals[4 * i + 2] = (float)mix.B / 255;
                        rgbaVals[4 * i + 3] = (float)mix.A / 255;
                    }
                }
                last = pair;
            }
            return rgbaVals;
        }

        /// <summary>
        /// Zeichnet die aktuelle Transferfunktion auf ein Graphics Objekt.
        /// </summary>
        /// <param name="g">Graphics Objekt</param>
        /// <param name="width">Ausmaße des Objektes</param>
        /// <param name="height">Ausmaße des Objektes</param>
        /// <param name="Mode">Bisher nur Linear</param>
        private void drawTransferFunctionOnGraphics(Graphics g, int width, int height, InterpolateMode Mode)
        {
            if (Mode != InterpolateMode.Linear)
                throw new ArgumentException("Keine Unterstützung anderer Modi als InterpolateMode.Linear");

            SolidBrush br1 = new SolidBrush(Color.LightGray);
            SolidBrush br2 = new SolidBrush(Color.DarkGray);

            // Checkerboard behind the preview shows alpha. Blocks are half the height. Example:
            // height 18, block 9, so (0,0) and (9,9) are light. height must be 0 or at least 2, or
            // i never advances.
            int blockSize = height / 2;
            for (int i = 0; i < height; i += blockSize)
            {
                for (int j = 0; j < width; j += blockSize)
                {
                    if ((j + i) % height == 0)
                        g.FillRectangle(br1, j, i, blockSize, blockSize);
                    else
                        g.FillRectangle(br2, j, i, blockSize, blockSize);
                }
            }
            br1.Dispose();
            br2.Dispose();


            KeyValuePair<double, Color>? last = null;
            foreach (var pair in transp.getTransferData())
            {
                if (last != null)
            {
                int fromInt = (int)(((KeyValuePair<double, Color>)last).Key * (width - 1));
                int toInt = (int)(pair.Key * (width - 1));
                // Exclusive end; the last column is drawn only for a point at exactly 1.
                for (int i = fromInt; i < toInt; i++)
                {
                    double rel = (double)(i - fromInt) / (toInt - fromInt);
                    var res = linBlendCol(((KeyValuePair<double, Color>)last).Value, pair.Value, rel);
                    using (Pen pen = new Pen(res))
                        g.DrawLine(pen, i, 0, i, height - 1);
                }
                if (pair.Key == 1)
                    using (Pen pen = new Pen(pair.Value))
                        g.DrawLine(pen, width - 1, 0, width - 1, height - 1);
            }
                last = pair;
        }
    }
        #endregion

        #region >> Import/Export <<
        /// <summary>
        /// Importiert von einer Datei die Transferfunktion.
        /// </summary>
        private void mitImport_Click(object sender, EventArgs e)
        {
            // Format: an int32 count, then per point an 8-byte double position and the bytes
            // A,R,G,B, as written by export. BitConverter uses the machine's byte order.
            var fileDlg = new OpenFileDialog();
            fileDlg.DefaultExt = "trf";
            fileDlg.Filter = "Transfer function file (*.trf)|*.trf|All files (*.*)|*.*";
            fileDlg.RestoreDirectory = true;
            fileDlg.Title = "Import transfer function";
            if (fileDlg.ShowDialog() == DialogResult.OK)
            {
                TransferPicker picker = new TransferPicker();
                SortedList<double, Color> tfdata = picker.getTransferData();
                // Drops the default points, so the file defines every point.
                tfdata.Clear();
                try
                {
                    using (FileStream fs = new FileStream(fileDlg.FileName, FileMode.Open))
                    {
                        byte[] len = new byte[4];
                        fs.Read(len, 0, len.Length);
                        int itemCount = BitConverter.ToInt32(len, 0);
                        for (int i = 0; i < itemCount; i++)
                        {
                            byte[] valAsDouble = new byte[8];
                            fs.Read(valAsDouble, 0, valAsDouble.Length);
                            double val = BitConverter.ToDouble(valAsDouble, 0);
                            byte[] col = new byte[4];
                            fs.Read(col, 0, col.Length);
                            tfdata.Add(val, Color.FromArgb(col[0], col[1], col[2], col[3]));
                        }
                    }
                    // The new picker replaces the current one only after the whole file was read,
                    // so a failure leaves the current function and selection untouched.
                    transp = picker;
                    OnTransferChanged();
                }
                catch (ArgumentException)
                {
                    // eine abgeschnittene Datei liefert Nullen, also doppelte Positionen
                    MessageBox.Show("The file holds no valid transfer function", "Invalid file", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                }
            }
            fileDlg.Dispose();
        }

        /// <summary>
        /// Exportiert die Transferfunktion in eine Datei.
        /// </summary>
        private void mitExport_Click(object sender, EventArgs e)
        {
            var saveDlg = new SaveFileDialog();
            saveDlg.DefaultExt = "trf";
            saveDlg.AddExtension = true;
            saveDlg.Filter = "Transfer function file (*.trf)|*.trf|All files (*.*)|*.*";
            saveDlg.RestoreDirectory = true;
            saveDlg.Title = "Export transfer function";
            if (saveDlg.ShowDialog() == DialogResult.OK)
            {
                SortedList<double, Color> tfdata = transp.getTransferData();
                // The count comes first, and the byte order A,R,G,B matches
                // Color.FromArgb(col[0..3]) on import.
                byte[] len = BitConverter.GetBytes(tfdata.Count);
                using (FileStream fs = new FileStream(saveDlg.FileName, FileMode.Create))
                {
                    fs.Write(len, 0, len.Length);
                    foreach (var pair in tfdata)
                    {
                        byte[] keyBytes = BitConverter.GetBytes(pair.Key);
                        fs.Write(keyBytes, 0, keyBytes.Length);
                        fs.WriteByte(pair.Value.A);
                        fs.WriteByte(pair.Value.R);
                        fs.WriteByte(pair.Value.G);
                        fs.WriteByte(pair.Value.B);
                    }
                }
            }
            saveDlg.Dispose();
        }
        #endregion
    }
}
