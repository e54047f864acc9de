using System.Threading;
using System.Windows.Forms;

namespace DcnSwSmdExample
{
    partial class DCN_SWSMD_Client
    {
        private Button _buttonConnect;
        private Button _buttonDisconnect;
        private Label _labelIpAddress;
        private IPAddressControl _tbIpAddress;
        private Label _labelPort;
        private NumericUpDown _nudPortNumber;
        private GroupBox _gbServerConnectionSettings;
        private GroupBox _gbReceivedActivities;
        private ListBox _lbReceivedActivities;
        private Thread _communicationThread;
    }


    partial class DCN_SWSMD_Client
    {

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
            this._buttonConnect = new System.Windows.Forms.Button();
            this._buttonDisconnect = new System.Windows.Forms.Button();
            this._labelIpAddress = new System.Windows.Forms.Label();
            this._labelPort = new System.Windows.Forms.Label();
            this._nudPortNumber = new System.Windows.Forms.NumericUpDown();
            this._gbServerConnectionSettings = new System.Windows.Forms.GroupBox();
            this._tbIpAddress = new DcnSwSmdExample.IPAddressControl();
            this._gbReceivedActivities = new System.Windows.Forms.GroupBox();
            this._lbReceivedActivities = new System.Windows.Forms.ListBox();
            ((System.ComponentModel.ISupportInitialize)(this._nudPortNumber)).BeginInit();
            this._gbServerConnectionSettings.SuspendLayout();
            this._gbReceivedActivities.SuspendLayout();
            this.SuspendLayout();
            // 
            // _buttonConnect
            // 
            this._buttonConnect.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this._buttonConnect.Location = new System.Drawing.Point(517, 16);
            this._buttonConnect.Margin = new System.Windows.Forms.Padding(4);
            this._buttonConnect.Name = "_buttonConnect";
            this._buttonConnect.Size = new System.Drawing.Size(120, 28);
            this._buttonConnect.TabIndex = 0;
            this._buttonConnect.Text = "Connect";
            this._buttonConnect.UseVisualStyleBackColor = true;
            this._buttonConnect.Click += new System.EventHandler(this._buttonConnect_Click);
            // 
            // _buttonDisconnect
            // 
            this._buttonDisconnect.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this._buttonDisconnect.Location = new System.Drawing.Point(517, 53);
            this._buttonDisconnect.Margin = new System.Windows.Forms.Padding(4);
            this._buttonDisconnect.Name = "_buttonDisconnect";
            this._buttonDisconnect.Size = new System.Drawing.Size(120, 28);
            this._buttonDisconnect.TabIndex = 1;
            this._buttonDisconnect.Text = "Disconnect";
            this._buttonDisconnect.UseVisualStyleBackColor = true;
            this._buttonDisconnect.Click += new System.EventHandler(this._buttonDisconnect_Click);
            // 
            // _labelIpAddress
            // 
            this._labelIpAddress.AutoSize = true;
            this._labelIpAddress.Location = new System.Drawing.Point(9, 20);
            this._labelIpAddress.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this._labelIpAddress.Name = "_labelIpAddress";
            this._labelIpAddress.Size = new System.Drawing.Size(58, 13);
            this._labelIpAddress.TabIndex = 4;
            this._labelIpAddress.Text = "IP Address";
            // 
            // _labelPort
            // 
            this._labelPort.AutoSize = true;
            this._labelPort.Location = new System.Drawing.Point(167, 20);
            this._labelPort.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this._labelPort.Name = "_labelPort";
            this._labelPort.Size = new System.Drawing.Size(26, 13);
            this._labelPort.TabIndex = 5;
            this._labelPort.Text = "Port";
            // 
            // _nudPortNumber
            // 
            this._nudPortNumber.Location = new System.Drawing.Point(170, 39);
            this._nudPortNumber.Margin = new System.Windows.Forms.Padding(4);
            this._nudPortNumber.Maximum = new decimal(new int[] {
            65535,
            0,
            0,
            0});
            this._nudPortNumber.Minimum = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this._nudPortNumber.Name = "_nudPortNumber";
            this._nudPortNumber.Size = new System.Drawing.Size(81, 20);
            this._nudPortNumber.TabIndex = 6;
            this._nudPortNumber.Value = new decimal(new int[] {
            20000,
            0,
            0,
            0});
            // 
            // _gbServerConnectionSettings
            // 
            this._gbServerConnectionSettings.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this._gbServerConnectionSettings.Controls.Add(this._nudPortNumber);
            this._gbServerConnectionSettings.Controls.Add(this._labelPort);
            this._gbServerConnectionSettings.Controls.Add(this._tbIpAddress);
            this._gbServerConnectionSettings.Controls.Add(this._labelIpAddress);
            this._gbServerConnectionSettings.Location = new System.Drawing.Point(13, 9);
            this._gbServerConnectionSettings.Margin = new System.Windows.Forms.Padding(4);
            this._gbServerConnectionSettings.Name = "_gbServerConnectionSettings";
            this._gbServerConnectionSettings.Padding = new System.Windows.Forms.Padding(4);
            this._gbServerConnectionSettings.Size = new System.Drawing.Size(496, 73);
            this._gbServerConnectionSettings.TabIndex = 5;
            this._gbServerConnectionSettings.TabStop = false;
            this._gbServerConnectionSettings.Text = "Server connection settings";
            // 
            // _tbIpAddress
            // 
            this._tbIpAddress.Location = new System.Drawing.Point(12, 39);
            this._tbIpAddress.Margin = new System.Windows.Forms.Padding(4);
            this._tbIpAddress.Name = "_tbIpAddress";
            this._tbIpAddress.Size = new System.Drawing.Size(132, 20);
            this._tbIpAddress.TabIndex = 0;
            this._tbIpAddress.Text = "10.11.3.225";
            // 
            // _gbReceivedActivities
            // 
            this._gbReceivedActivities.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this._gbReceivedActivities.Controls.Add(this._lbReceivedActivities);
            this._gbReceivedActivities.Location = new System.Drawing.Point(13, 89);
            this._gbReceivedActivities.Margin = new System.Windows.Forms.Padding(4);
            this._gbReceivedActivities.Name = "_gbReceivedActivities";
            this._gbReceivedActivities.Padding = new System.Windows.Forms.Padding(4);
            this._gbReceivedActivities.Size = new System.Drawing.Size(620, 482);
            this._gbReceivedActivities.TabIndex = 6;
            this._gbReceivedActivities.TabStop = false;
            this._gbReceivedActivities.Text = "Received activities";
            // 
            // _lbReceivedActivities
            // 
            this._lbReceivedActivities.Dock = System.Windows.Forms.DockStyle.Fill;
            this._lbReceivedActivities.FormattingEnabled = true;
            this._lbReceivedActivities.ItemHeight = 16;
            this._lbReceivedActivities.Location = new System.Drawing.Point(4, 17);
            this._lbReceivedActivities.Margin = new System.Windows.Forms.Padding(10);
            this._lbReceivedActivities.Name = "_lbReceivedActivities";
            this._lbReceivedActivities.Size = new System.Drawing.Size(612, 461);
            this._lbReceivedActivities.TabIndex = 2;
            // 
            // DCN_SWSMD_Client
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.ClientSize = new System.Drawing.Size(645, 584);
            this.Controls.Add(this._gbReceivedActivities);
            this.Controls.Add(this._gbServerConnectionSettings);
            this.Controls.Add(this._buttonDisconnect);
            this.Controls.Add(this._buttonConnect);
            this.Margin = new System.Windows.Forms.Padding(4);
            this.Name = "DCN_SWSMD_Client";
            this.Text = "DCN-SWSMD Client";
            ((System.ComponentModel.ISupportInitialize)(this._nudPortNumber)).EndInit();
            this._gbServerConnectionSettings.ResumeLayout(false);
            this._gbServerConnectionSettings.PerformLayout();
            this._gbReceivedActivities.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        private System.ComponentModel.IContainer components = null;
    }
}
