namespace FlowMarkt
{
    partial class SettingsArrowPlot
    {
        /// <summary> 
        /// Erforderliche Designervariable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary> 
        /// Verwendete Ressourcen bereinigen.
        /// </summary>
        /// <param name="disposing">True, wenn verwaltete Ressourcen gelöscht werden sollen; andernfalls False.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Vom Komponenten-Designer generierter Code

        /// <summary> 
        /// Erforderliche Methode für die Designerunterstützung. 
        /// Der Inhalt der Methode darf nicht mit dem Code-Editor geändert werden.
        /// </summary>
        private void InitializeComponent()
        {
            this.lblDensity = new System.Windows.Forms.Label();
            this.tbDensity = new System.Windows.Forms.TrackBar();
            this.lblScaleFactor = new System.Windows.Forms.Label();
            this.tbScaleFactor = new System.Windows.Forms.TrackBar();
            this.button1 = new System.Windows.Forms.Button();
            this.gbSettings = new System.Windows.Forms.GroupBox();
            ((System.ComponentModel.ISupportInitialize)(this.tbDensity)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.tbScaleFactor)).BeginInit();
            this.gbSettings.SuspendLayout();
            this.SuspendLayout();
            // 
            // lblDensity
            // 
            this.lblDensity.AutoSize = true;
            this.lblDensity.Location = new System.Drawing.Point(6, 16);
            this.lblDensity.Name = "lblDensity";
            this.lblDensity.Size = new System.Drawing.Size(45, 13);
            this.lblDensity.TabIndex = 0;
            this.lblDensity.Text = "Density:";
            // 
            // tbDensity
            // 
            this.tbDensity.Location = new System.Drawing.Point(6, 32);
            this.tbDensity.Maximum = 100;
            this.tbDensity.Name = "tbDensity";
            this.tbDensity.Size = new System.Drawing.Size(190, 45);
            this.tbDensity.TabIndex = 1;
            this.tbDensity.TickFrequency = 10;
            this.tbDensity.Value = 9;
            this.tbDensity.ValueChanged += new System.EventHandler(this.tbDensity_ValueChanged);
            // 
            // lblScaleFactor
            // 
            this.lblScaleFactor.AutoSize = true;
            this.lblScaleFactor.Location = new System.Drawing.Point(6, 80);
            this.lblScaleFactor.Name = "lblScaleFactor";
            this.lblScaleFactor.Size = new System.Drawing.Size(67, 13);
            this.lblScaleFactor.TabIndex = 2;
            this.lblScaleFactor.Text = "Scale factor:";
            // 
            // tbScaleFactor
            // 
            this.tbScaleFactor.Location = new System.Drawing.Point(6, 96);
            this.tbScaleFactor.Maximum = 100;
            this.tbScaleFactor.Name = "tbScaleFactor";
            this.tbScaleFactor.Size = new System.Drawing.Size(190, 45);
            this.tbScaleFactor.TabIndex = 3;
            this.tbScaleFactor.TickFrequency = 10;
            this.tbScaleFactor.ValueChanged += new System.EventHandler(this.tbScaleFactor_ValueChanged);
            // 
            // button1
            // 
            this.button1.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.button1.Location = new System.Drawing.Point(121, 150);
            this.button1.Name = "button1";
            this.button1.Size = new System.Drawing.Size(75, 23);
            this.button1.TabIndex = 4;
            this.button1.Text = "Show TF";
            this.button1.UseVisualStyleBackColor = true;
            this.button1.Click += new System.EventHandler(this.button1_Click);
            // 
            // gbSettings
            // 
            this.gbSettings.Controls.Add(this.lblDensity);
            this.gbSettings.Controls.Add(this.tbDensity);
            this.gbSettings.Controls.Add(this.lblScaleFactor);
            this.gbSettings.Controls.Add(this.tbScaleFactor);
            this.gbSettings.Controls.Add(this.button1);
            this.gbSettings.Location = new System.Drawing.Point(3, 3);
            this.gbSettings.Name = "gbSettings";
            this.gbSettings.Size = new System.Drawing.Size(202, 179);
            this.gbSettings.TabIndex = 0;
            this.gbSettings.TabStop = false;
            this.gbSettings.Text = "Arrow plot settings";
            // 
            // SettingsArrowPlot
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.gbSettings);
            this.Name = "SettingsArrowPlot";
            this.Size = new System.Drawing.Size(208, 185);
            ((System.ComponentModel.ISupportInitialize)(this.tbDensity)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.tbScaleFactor)).EndInit();
            this.gbSettings.ResumeLayout(false);
            this.gbSettings.PerformLayout();
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.Label lblDensity;
        private System.Windows.Forms.TrackBar tbDensity;
        private System.Windows.Forms.Label lblScaleFactor;
        private System.Windows.Forms.TrackBar tbScaleFactor;
        private System.Windows.Forms.Button button1;
        private System.Windows.Forms.GroupBox gbSettings;
    }
}
