namespace FlowMarkt
{
    partial class SettingsStreamLines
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
            this.rbEuler = new System.Windows.Forms.RadioButton();
            this.rbRungeKutta = new System.Windows.Forms.RadioButton();
            this.lblDisplayMode = new System.Windows.Forms.Label();
            this.cbDisplayMode = new System.Windows.Forms.ComboBox();
            this.lblDSep = new System.Windows.Forms.Label();
            this.tbDSep = new System.Windows.Forms.TrackBar();
            this.lblDTest = new System.Windows.Forms.Label();
            this.tbDTest = new System.Windows.Forms.TrackBar();
            this.lblScale = new System.Windows.Forms.Label();
            this.tbScale = new System.Windows.Forms.TrackBar();
            this.btnColor = new System.Windows.Forms.Button();
            this.colorDialog1 = new System.Windows.Forms.ColorDialog();
            this.gbSettings = new System.Windows.Forms.GroupBox();
            ((System.ComponentModel.ISupportInitialize)(this.tbDSep)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.tbDTest)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.tbScale)).BeginInit();
            this.gbSettings.SuspendLayout();
            this.SuspendLayout();
            // 
            // rbEuler
            // 
            this.rbEuler.AutoSize = true;
            this.rbEuler.Checked = true;
            this.rbEuler.Location = new System.Drawing.Point(6, 19);
            this.rbEuler.Name = "rbEuler";
            this.rbEuler.Size = new System.Drawing.Size(49, 17);
            this.rbEuler.TabIndex = 0;
            this.rbEuler.TabStop = true;
            this.rbEuler.Text = "Euler";
            this.rbEuler.UseVisualStyleBackColor = true;
            this.rbEuler.CheckedChanged += new System.EventHandler(this.rbEuler_CheckedChanged);
            // 
            // rbRungeKutta
            // 
            this.rbRungeKutta.AutoSize = true;
            this.rbRungeKutta.Location = new System.Drawing.Point(90, 19);
            this.rbRungeKutta.Name = "rbRungeKutta";
            this.rbRungeKutta.Size = new System.Drawing.Size(84, 17);
            this.rbRungeKutta.TabIndex = 1;
            this.rbRungeKutta.Text = "Runge-Kutta";
            this.rbRungeKutta.UseVisualStyleBackColor = true;
            // 
            // lblDisplayMode
            // 
            this.lblDisplayMode.AutoSize = true;
            this.lblDisplayMode.Location = new System.Drawing.Point(6, 46);
            this.lblDisplayMode.Name = "lblDisplayMode";
            this.lblDisplayMode.Size = new System.Drawing.Size(73, 13);
            this.lblDisplayMode.TabIndex = 2;
            this.lblDisplayMode.Text = "Display mode:";
            // 
            // cbDisplayMode
            // 
            this.cbDisplayMode.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbDisplayMode.Items.AddRange(new object[] {
            "Standard",
            "Tapering",
            "LicModulo",
            "LicSinus",
            "GlyphMapping"});
            this.cbDisplayMode.Location = new System.Drawing.Point(6, 62);
            this.cbDisplayMode.Name = "cbDisplayMode";
            this.cbDisplayMode.Size = new System.Drawing.Size(190, 21);
            this.cbDisplayMode.TabIndex = 3;
            this.cbDisplayMode.SelectedIndexChanged += new System.EventHandler(this.cbDisplayMode_SelectedIndexChanged);
            // 
            // lblDSep
            // 
            this.lblDSep.AutoSize = true;
            this.lblDSep.Location = new System.Drawing.Point(6, 92);
            this.lblDSep.Name = "lblDSep";
            this.lblDSep.Size = new System.Drawing.Size(33, 13);
            this.lblDSep.TabIndex = 4;
            this.lblDSep.Text = "dsep:";
            // 
            // tbDSep
            // 
            this.tbDSep.Location = new System.Drawing.Point(6, 108);
            this.tbDSep.Maximum = 100;
            this.tbDSep.Name = "tbDSep";
            this.tbDSep.Size = new System.Drawing.Size(190, 45);
            this.tbDSep.TabIndex = 5;
            this.tbDSep.TickFrequency = 10;
            this.tbDSep.Value = 34;
            this.tbDSep.ValueChanged += new System.EventHandler(this.tbDSep_ValueChanged);
            // 
            // lblDTest
            // 
            this.lblDTest.AutoSize = true;
            this.lblDTest.Location = new System.Drawing.Point(6, 156);
            this.lblDTest.Name = "lblDTest";
            this.lblDTest.Size = new System.Drawing.Size(35, 13);
            this.lblDTest.TabIndex = 6;
            this.lblDTest.Text = "dtest:";
            // 
            // tbDTest
            // 
            this.tbDTest.Location = new System.Drawing.Point(6, 172);
            this.tbDTest.Maximum = 100;
            this.tbDTest.Name = "tbDTest";
            this.tbDTest.Size = new System.Drawing.Size(190, 45);
            this.tbDTest.TabIndex = 7;
            this.tbDTest.TickFrequency = 10;
            this.tbDTest.Value = 25;
            this.tbDTest.ValueChanged += new System.EventHandler(this.tbDTest_ValueChanged);
            // 
            // lblScale
            // 
            this.lblScale.AutoSize = true;
            this.lblScale.Location = new System.Drawing.Point(6, 220);
            this.lblScale.Name = "lblScale";
            this.lblScale.Size = new System.Drawing.Size(37, 13);
            this.lblScale.TabIndex = 8;
            this.lblScale.Text = "Scale:";
            // 
            // tbScale
            // 
            this.tbScale.Location = new System.Drawing.Point(6, 236);
            this.tbScale.Maximum = 100;
            this.tbScale.Name = "tbScale";
            this.tbScale.Size = new System.Drawing.Size(190, 45);
            this.tbScale.TabIndex = 9;
            this.tbScale.TickFrequency = 10;
            this.tbScale.Value = 50;
            this.tbScale.ValueChanged += new System.EventHandler(this.tbScale_ValueChanged);
            // 
            // btnColor
            // 
            this.btnColor.Location = new System.Drawing.Point(121, 286);
            this.btnColor.Name = "btnColor";
            this.btnColor.Size = new System.Drawing.Size(75, 23);
            this.btnColor.TabIndex = 10;
            this.btnColor.Text = "Color...";
            this.btnColor.UseVisualStyleBackColor = true;
            this.btnColor.Click += new System.EventHandler(this.btnColor_Click);
            // 
            // gbSettings
            // 
            this.gbSettings.Controls.Add(this.rbEuler);
            this.gbSettings.Controls.Add(this.rbRungeKutta);
            this.gbSettings.Controls.Add(this.lblDisplayMode);
            this.gbSettings.Controls.Add(this.cbDisplayMode);
            this.gbSettings.Controls.Add(this.lblDSep);
            this.gbSettings.Controls.Add(this.tbDSep);
            this.gbSettings.Controls.Add(this.lblDTest);
            this.gbSettings.Controls.Add(this.tbDTest);
            this.gbSettings.Controls.Add(this.lblScale);
            this.gbSettings.Controls.Add(this.tbScale);
            this.gbSettings.Controls.Add(this.btnColor);
            this.gbSettings.Location = new System.Drawing.Point(3, 3);
            this.gbSettings.Name = "gbSettings";
            this.gbSettings.Size = new System.Drawing.Size(202, 315);
            this.gbSettings.TabIndex = 0;
            this.gbSettings.TabStop = false;
            this.gbSettings.Text = "Stream line settings";
            // 
            // SettingsStreamLines
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.gbSettings);
            this.Name = "SettingsStreamLines";
            this.Size = new System.Drawing.Size(208, 321);
            ((System.ComponentModel.ISupportInitialize)(this.tbDSep)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.tbDTest)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.tbScale)).EndInit();
            this.gbSettings.ResumeLayout(false);
            this.gbSettings.PerformLayout();
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.RadioButton rbEuler;
        private System.Windows.Forms.RadioButton rbRungeKutta;
        private System.Windows.Forms.Label lblDisplayMode;
        private System.Windows.Forms.ComboBox cbDisplayMode;
        private System.Windows.Forms.Label lblDSep;
        private System.Windows.Forms.TrackBar tbDSep;
        private System.Windows.Forms.Label lblDTest;
        private System.Windows.Forms.TrackBar tbDTest;
        private System.Windows.Forms.Label lblScale;
        private System.Windows.Forms.TrackBar tbScale;
        private System.Windows.Forms.Button btnColor;
        private System.Windows.Forms.ColorDialog colorDialog1;
        private System.Windows.Forms.GroupBox gbSettings;
    }
}
