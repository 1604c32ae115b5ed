namespace Calderix.UsbConfig
{
    partial class IpConfigurationForm
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support.
        /// </summary>
        private void InitializeComponent()
        {
            this.radioButtonDHCP = new System.Windows.Forms.RadioButton();
            this.radioButtonAutoIp = new System.Windows.Forms.RadioButton();
            this.radioButtonStaticIp = new System.Windows.Forms.RadioButton();
            this.labelIp = new System.Windows.Forms.Label();
            this.textBoxIp = new System.Windows.Forms.TextBox();
            this.textBoxNetmask = new System.Windows.Forms.TextBox();
            this.labelNetmask = new System.Windows.Forms.Label();
            this.textBoxGateway = new System.Windows.Forms.TextBox();
            this.labelGateway = new System.Windows.Forms.Label();
            this.buttonCancel = new System.Windows.Forms.Button();
            this.buttonOk = new System.Windows.Forms.Button();
            this.labelEgIp = new System.Windows.Forms.Label();
            this.labelEgNetmask = new System.Windows.Forms.Label();
            this.labelEgGateway = new System.Windows.Forms.Label();
            this.SuspendLayout();
            // 
            // radioButtonDHCP
            // 
            this.radioButtonDHCP.AutoSize = true;
            this.radioButtonDHCP.Location = new System.Drawing.Point(12, 12);
            this.radioButtonDHCP.Name = "radioButtonDHCP";
            this.radioButtonDHCP.Size = new System.Drawing.Size(184, 17);
            this.radioButtonDHCP.TabIndex = 0;
            this.radioButtonDHCP.TabStop = true;
            this.radioButtonDHCP.Text = "Automatic (Link-Local and DHCP)";
            this.radioButtonDHCP.UseVisualStyleBackColor = true;
            this.radioButtonDHCP.CheckedChanged += new System.EventHandler(this.radioButtonDHCP_CheckedChanged);
            // 
            // radioButtonAutoIp
            // 
            this.radioButtonAutoIp.AutoSize = true;
            this.radioButtonAutoIp.Location = new System.Drawing.Point(12, 35);
            this.radioButtonAutoIp.Name = "radioButtonAutoIP";
            this.radioButtonAutoIp.Size = new System.Drawing.Size(152, 17);
            this.radioButtonAutoIp.TabIndex = 1;
            this.radioButtonAutoIp.TabStop = true;
            this.radioButtonAutoIp.Text = "Automatic (Link-Local only)";
            this.radioButtonAutoIp.UseVisualStyleBackColor = true;
            this.radioButtonAutoIp.CheckedChanged += new System.EventHandler(this.radioButtonAutoIP_CheckedChanged);
            // 
            // radioButtonStaticIp
            // 
            this.radioButtonStaticIp.AutoSize = true;
            this.radioButtonStaticIp.Location = new System.Drawing.Point(12, 58);
            this.radioButtonStaticIp.Name = "radioButtonStaticIp";
            this.radioButtonStaticIp.Size = new System.Drawing.Size(109, 17);
            this.radioButtonStaticIp.TabIndex = 2;
            this.radioButtonStaticIp.TabStop = true;
            this.radioButtonStaticIp.Text = "Manual (Static IP)";
            this.radioButtonStaticIp.UseVisualStyleBackColor = true;
            this.radioButtonStaticIp.CheckedChanged += new System.EventHandler(this.radioButtonStaticIp_CheckedChanged);
            // 
            // labelIp
            // 
            this.labelIp.AutoSize = true;
            this.labelIp.Enabled = false;
            this.labelIp.Location = new System.Drawing.Point(9, 93);
            this.labelIp.Name = "labelIp";
            this.labelIp.Size = new System.Drawing.Size(58, 13);
            this.labelIp.TabIndex = 3;
            this.labelIp.Text = "IP Address";
            // 
            // textBoxIp
            // 
            this.textBoxIp.Enabled = false;
            this.textBoxIp.Location = new System.Drawing.Point(12, 109);
            this.textBoxIp.Name = "textBoxIp";
            this.textBoxIp.Size = new System.Drawing.Size(100, 20);
            this.textBoxIp.TabIndex = 4;
            this.textBoxIp.TextChanged += new System.EventHandler(this.textBoxIp_TextChanged);
            // 
            // textBoxNetmask
            // 
            this.textBoxNetmask.Enabled = false;
            this.textBoxNetmask.Location = new System.Drawing.Point(118, 109);
            this.textBoxNetmask.Name = "textBoxNetmask";
            this.textBoxNetmask.Size = new System.Drawing.Size(100, 20);
            this.textBoxNetmask.TabIndex = 6;
            this.textBoxNetmask.TextChanged += new System.EventHandler(this.textBoxNetmask_TextChanged);
            // 
            // labelNetmask
            // 
            this.labelNetmask.AutoSize = true;
            this.labelNetmask.Enabled = false;
            this.labelNetmask.Location = new System.Drawing.Point(115, 93);
            this.labelNetmask.Name = "labelNetmask";
            this.labelNetmask.Size = new System.Drawing.Size(49, 13);
            this.labelNetmask.TabIndex = 5;
            this.labelNetmask.Text = "Netmask";
            // 
            // textBoxGateway
            // 
            this.textBoxGateway.Enabled = false;
            this.textBoxGateway.Location = new System.Drawing.Point(224, 109);
            this.textBoxGateway.Name = "textBoxGateway";
            this.textBoxGateway.Size = new System.Drawing.Size(100, 20);
            this.textBoxGateway.TabIndex = 8;
            this.textBoxGateway.TextChanged += new System.EventHandler(this.textBoxGateway_TextChanged);
            // 
            // labelGateway
            // 
            this.labelGateway.AutoSize = true;
            this.labelGateway.Enabled = false;
            this.labelGateway.Location = new System.Drawing.Point(221, 93);
            this.labelGateway.Name = "labelGateway";
            this.labelGateway.Size = new System.Drawing.Size(49, 13);
            this.labelGateway.TabIndex = 7;
            this.labelGateway.Text = "Gateway";
            // 
            // buttonCancel
            // 
            this.buttonCancel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.buttonCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.buttonCancel.Location = new System.Drawing.Point(250, 168);
            this.buttonCancel.Name = "buttonCancel";
            this.buttonCancel.Size = new System.Drawing.Size(75, 23);
            this.buttonCancel.TabIndex = 9;
            this.buttonCancel.Text = "Cancel";
            this.buttonCancel.UseVisualStyleBackColor = true;
            // 
            // buttonOk
            // 
            this.buttonOk.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.buttonOk.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.buttonOk.Enabled = false;
            this.buttonOk.Location = new System.Drawing.Point(169, 168);
            this.buttonOk.Name = "buttonOk";
            this.buttonOk.Size = new System.Drawing.Size(75, 23);
            this.buttonOk.TabIndex = 10;
            this.buttonOk.Text = "Ok";
            this.buttonOk.UseVisualStyleBackColor = true;
            // 
            // labelEgIp
            // 
            this.labelEgIp.AutoSize = true;
            this.labelEgIp.Enabled = false;
            this.labelEgIp.Location = new System.Drawing.Point(9, 132);
            this.labelEgIp.Name = "labelEgIp";
            this.labelEgIp.Size = new System.Drawing.Size(85, 13);
            this.labelEgIp.TabIndex = 11;
            this.labelEgIp.Text = "e.g. 192.168.1.4";
            // 
            // labelEgNetmask
            // 
            this.labelEgNetmask.AutoSize = true;
            this.labelEgNetmask.Enabled = false;
            this.labelEgNetmask.Location = new System.Drawing.Point(115, 132);
            this.labelEgNetmask.Name = "labelEgNetmask";
            this.labelEgNetmask.Size = new System.Drawing.Size(97, 13);
            this.labelEgNetmask.TabIndex = 12;
            this.labelEgNetmask.Text = "e.g. 255.255.255.0";
            // 
            // labelEgGateway
            // 
            this.labelEgGateway.AutoSize = true;
            this.labelEgGateway.Enabled = false;
            this.labelEgGateway.Location = new System.Drawing.Point(221, 132);
            this.labelEgGateway.Name = "labelEgGateway";
            this.labelEgGateway.Size = new System.Drawing.Size(44, 13);
            this.labelEgGateway.TabIndex = 13;
            this.labelEgGateway.Text = "optional";
            // 
            // IpConfigurationForm
            // 
            this.AcceptButton = this.buttonOk;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.buttonCancel;
            this.ClientSize = new System.Drawing.Size(337, 203);
            this.Controls.Add(this.labelEgGateway);
            this.Controls.Add(this.labelEgNetmask);
            this.Controls.Add(this.labelEgIp);
            this.Controls.Add(this.buttonOk);
            this.Controls.Add(this.buttonCancel);
            this.Controls.Add(this.textBoxGateway);
            this.Controls.Add(this.labelGateway);
            this.Controls.Add(this.textBoxNetmask);
            this.Controls.Add(this.labelNetmask);
            this.Controls.Add(this.textBoxIp);
            this.Controls.Add(this.labelIp);
            this.Controls.Add(this.radioButtonStaticIp);
            this.Controls.Add(this.radioButtonAutoIp);
            this.Controls.Add(this.radioButtonDHCP);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.MinimumSize = new System.Drawing.Size(353, 242);
            this.Name = "IpConfiguration";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "IPv4 configuration";
            this.Load += new System.EventHandler(this.IpConfiguration_Load);
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.RadioButton radioButtonDHCP;
        private System.Windows.Forms.RadioButton radioButtonAutoIp;
        private System.Windows.Forms.RadioButton radioButtonStaticIp;
        private System.Windows.Forms.Label labelIp;
        private System.Windows.Forms.TextBox textBoxIp;
        private System.Windows.Forms.TextBox textBoxNetmask;
        private System.Windows.Forms.Label labelNetmask;
        private System.Windows.Forms.TextBox textBoxGateway;
        private System.Windows.Forms.Label labelGateway;
        private System.Windows.Forms.Button buttonCancel;
        private System.Windows.Forms.Button buttonOk;
        private System.Windows.Forms.Label labelEgIp;
        private System.Windows.Forms.Label labelEgNetmask;
        private System.Windows.Forms.Label labelEgGateway;
    }
}
