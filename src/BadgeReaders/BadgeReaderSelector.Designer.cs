namespace OLib.BadgeReaders
{
    partial class BadgeReaderSelector
    {
        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.comboBoxSerialPort = new System.Windows.Forms.ComboBox();
            this.labelComPort = new System.Windows.Forms.Label();
            this.labelReaderType = new System.Windows.Forms.Label();
            this.comboBoxReaderType = new System.Windows.Forms.ComboBox();
            this.groupBoxTitle = new System.Windows.Forms.GroupBox();
            this.groupBoxTitle.SuspendLayout();
            this.SuspendLayout();
            // 
            // comboBoxSerialPort
            // 
            this.comboBoxSerialPort.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.comboBoxSerialPort.FormattingEnabled = true;
            this.comboBoxSerialPort.Location = new System.Drawing.Point(103, 19);
            this.comboBoxSerialPort.Name = "comboBoxSerialPort";
            this.comboBoxSerialPort.Size = new System.Drawing.Size(351, 21);
            this.comboBoxSerialPort.TabIndex = 1;
            this.comboBoxSerialPort.SelectedIndexChanged += new System.EventHandler(this.comboBoxSerialPort_SelectedIndexChanged);
            // 
            // labelComPort
            // 
            this.labelComPort.AutoSize = true;
            this.labelComPort.Location = new System.Drawing.Point(7, 27);
            this.labelComPort.Name = "labelComPort";
            this.labelComPort.Size = new System.Drawing.Size(53, 13);
            this.labelComPort.TabIndex = 2;
            this.labelComPort.Text = "COM Port";
            // 
            // labelReaderType
            // 
            this.labelReaderType.AutoSize = true;
            this.labelReaderType.Location = new System.Drawing.Point(7, 53);
            this.labelReaderType.Name = "labelReaderType";
            this.labelReaderType.Size = new System.Drawing.Size(31, 13);
            this.labelReaderType.TabIndex = 3;
            this.labelReaderType.Text = "Type";
            // 
            // comboBoxReaderType
            // 
            this.comboBoxReaderType.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.comboBoxReaderType.FormattingEnabled = true;
            this.comboBoxReaderType.Location = new System.Drawing.Point(103, 50);
            this.comboBoxReaderType.Name = "comboBoxReaderType";
            this.comboBoxReaderType.Size = new System.Drawing.Size(351, 21);
            this.comboBoxReaderType.TabIndex = 4;
            this.comboBoxReaderType.SelectedIndexChanged += new System.EventHandler(this.comboBoxReaderType_SelectedIndexChanged);
            // 
            // groupBoxTitle
            // 
            this.groupBoxTitle.Controls.Add(this.comboBoxReaderType);
            this.groupBoxTitle.Controls.Add(this.comboBoxSerialPort);
            this.groupBoxTitle.Dock = System.Windows.Forms.DockStyle.Fill;
            this.groupBoxTitle.Location = new System.Drawing.Point(0, 0);
            this.groupBoxTitle.Name = "groupBoxTitle";
            this.groupBoxTitle.Size = new System.Drawing.Size(460, 82);
            this.groupBoxTitle.TabIndex = 5;
            this.groupBoxTitle.TabStop = false;
            this.groupBoxTitle.Text = "groupBox1";
            // 
            // BadgeReaderSelector
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.labelReaderType);
            this.Controls.Add(this.labelComPort);
            this.Controls.Add(this.groupBoxTitle);
            this.Name = "BadgeReaderSelector";
            this.Size = new System.Drawing.Size(460, 82);
            this.groupBoxTitle.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        private System.Windows.Forms.ComboBox comboBoxSerialPort;
        private System.Windows.Forms.Label labelComPort;
        private System.Windows.Forms.Label labelReaderType;
        private System.Windows.Forms.ComboBox comboBoxReaderType;
        private System.Windows.Forms.GroupBox groupBoxTitle;
    }
}
