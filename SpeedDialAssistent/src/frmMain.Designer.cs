namespace SpeedDialAssistent
{
	partial class frmMain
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

		#region Windows Form Designer generated code

		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(frmMain));
			this.pbxBanner = new System.Windows.Forms.PictureBox();
			this.gbxConnection = new System.Windows.Forms.GroupBox();
			this.btnLoadUser = new System.Windows.Forms.Button();
			this.lblPassword = new System.Windows.Forms.Label();
			this.lblUsername = new System.Windows.Forms.Label();
			this.lblAuthentication = new System.Windows.Forms.Label();
			this.lblServerAddress = new System.Windows.Forms.Label();
			this.rbnUsernameAuthentication = new System.Windows.Forms.RadioButton();
			this.rbnWindowsAuthentication = new System.Windows.Forms.RadioButton();
			this.txtPassword = new System.Windows.Forms.TextBox();
			this.txtUsername = new System.Windows.Forms.TextBox();
			this.txtServerAddress = new System.Windows.Forms.TextBox();
			this.gbxDestination = new System.Windows.Forms.GroupBox();
			this.lblProgress = new System.Windows.Forms.Label();
			this.btnSelectNone = new System.Windows.Forms.Button();
			this.dgvDestination = new System.Windows.Forms.DataGridView();
			this.colSelected = new System.Windows.Forms.DataGridViewCheckBoxColumn();
			this.colUserId = new System.Windows.Forms.DataGridViewTextBoxColumn();
			this.colUsername = new System.Windows.Forms.DataGridViewTextBoxColumn();
			this.pgbProgress = new System.Windows.Forms.ProgressBar();
			this.btnSelectAll = new System.Windows.Forms.Button();
			this.btnStartProcess = new System.Windows.Forms.Button();
			this.gbxSource = new System.Windows.Forms.GroupBox();
			this.lblSourceDescription = new System.Windows.Forms.Label();
			this.cbxSource = new System.Windows.Forms.ComboBox();
			((System.ComponentModel.ISupportInitialize)(this.pbxBanner)).BeginInit();
			this.gbxConnection.SuspendLayout();
			this.gbxDestination.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.dgvDestination)).BeginInit();
			this.gbxSource.SuspendLayout();
			this.SuspendLayout();
			// 
			// pbxBanner
			// 
			this.pbxBanner.Cursor = System.Windows.Forms.Cursors.Hand;
			this.pbxBanner.Image = ((System.Drawing.Image)(resources.GetObject("pbxBanner.Image")));
			this.pbxBanner.ImeMode = System.Windows.Forms.ImeMode.NoControl;
			this.pbxBanner.Location = new System.Drawing.Point(0, 0);
			this.pbxBanner.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
			this.pbxBanner.Name = "pbxBanner";
			this.pbxBanner.Size = new System.Drawing.Size(700, 71);
			this.pbxBanner.TabIndex = 1;
			this.pbxBanner.TabStop = false;
			this.pbxBanner.Click += new System.EventHandler(this.pbxBanner_Click);
			// 
			// gbxConnection
			// 
			this.gbxConnection.Controls.Add(this.btnLoadUser);
			this.gbxConnection.Controls.Add(this.lblPassword);
			this.gbxConnection.Controls.Add(this.lblUsername);
			this.gbxConnection.Controls.Add(this.lblAuthentication);
			this.gbxConnection.Controls.Add(this.lblServerAddress);
			this.gbxConnection.Controls.Add(this.rbnUsernameAuthentication);
			this.gbxConnection.Controls.Add(this.rbnWindowsAuthentication);
			this.gbxConnection.Controls.Add(this.txtPassword);
			this.gbxConnection.Controls.Add(this.txtUsername);
			this.gbxConnection.Controls.Add(this.txtServerAddress);
			this.gbxConnection.Font = new System.Drawing.Font("Arial", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.gbxConnection.Location = new System.Drawing.Point(8, 74);
			this.gbxConnection.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
			this.gbxConnection.Name = "gbxConnection";
			this.gbxConnection.Padding = new System.Windows.Forms.Padding(3, 4, 3, 4);
			this.gbxConnection.Size = new System.Drawing.Size(375, 201);
			this.gbxConnection.TabIndex = 10;
			this.gbxConnection.TabStop = false;
			this.gbxConnection.Text = "Server Connection";
			// 
			// btnLoadUser
			// 
			this.btnLoadUser.Location = new System.Drawing.Point(253, 165);
			this.btnLoadUser.Name = "btnLoadUser";
			this.btnLoadUser.Size = new System.Drawing.Size(100, 25);
			this.btnLoadUser.TabIndex = 5;
			this.btnLoadUser.Text = "Load User";
			this.btnLoadUser.UseVisualStyleBackColor = true;
			this.btnLoadUser.Click += new System.EventHandler(this.btnLoadUser_Click);
			// 
			// lblPassword
			// 
			this.lblPassword.AutoSize = true;
			this.lblPassword.Location = new System.Drawing.Point(12, 129);
			this.lblPassword.Name = "lblPassword";
			this.lblPassword.Size = new System.Drawing.Size(69, 16);
			this.lblPassword.TabIndex = 32;
			this.lblPassword.Text = "Password:";
			// 
			// lblUsername
			// 
			this.lblUsername.AutoSize = true;
			this.lblUsername.Location = new System.Drawing.Point(11, 97);
			this.lblUsername.Name = "lblUsername";
			this.lblUsername.Size = new System.Drawing.Size(71, 16);
			this.lblUsername.TabIndex = 31;
			this.lblUsername.Text = "Username:";
			// 
			// lblAuthentication
			// 
			this.lblAuthentication.AutoSize = true;
			this.lblAuthentication.Location = new System.Drawing.Point(9, 62);
			this.lblAuthentication.Name = "lblAuthentication";
			this.lblAuthentication.Size = new System.Drawing.Size(95, 16);
			this.lblAuthentication.TabIndex = 30;
			this.lblAuthentication.Text = "Authentication:";
			// 
			// lblServerAddress
			// 
			this.lblServerAddress.AutoSize = true;
			this.lblServerAddress.Location = new System.Drawing.Point(9, 27);
			this.lblServerAddress.Name = "lblServerAddress";
			this.lblServerAddress.Size = new System.Drawing.Size(99, 16);
			this.lblServerAddress.TabIndex = 29;
			this.lblServerAddress.Text = "Server Address:";
			// 
			// rbnUsernameAuthentication
			// 
			this.rbnUsernameAuthentication.AutoSize = true;
			this.rbnUsernameAuthentication.Location = new System.Drawing.Point(199, 61);
			this.rbnUsernameAuthentication.Name = "rbnUsernameAuthentication";
			this.rbnUsernameAuthentication.Size = new System.Drawing.Size(154, 20);
			this.rbnUsernameAuthentication.TabIndex = 2;
			this.rbnUsernameAuthentication.TabStop = true;
			this.rbnUsernameAuthentication.Text = "Username / Password";
			this.rbnUsernameAuthentication.UseVisualStyleBackColor = true;
			this.rbnUsernameAuthentication.CheckedChanged += new System.EventHandler(this.rbnUsernameAuthentication_CheckedChanged);
			// 
			// rbnWindowsAuthentication
			// 
			this.rbnWindowsAuthentication.AutoSize = true;
			this.rbnWindowsAuthentication.Checked = true;
			this.rbnWindowsAuthentication.Location = new System.Drawing.Point(114, 61);
			this.rbnWindowsAuthentication.Name = "rbnWindowsAuthentication";
			this.rbnWindowsAuthentication.Size = new System.Drawing.Size(79, 20);
			this.rbnWindowsAuthentication.TabIndex = 1;
			this.rbnWindowsAuthentication.TabStop = true;
			this.rbnWindowsAuthentication.Text = "Windows";
			this.rbnWindowsAuthentication.UseVisualStyleBackColor = true;
			this.rbnWindowsAuthentication.CheckedChanged += new System.EventHandler(this.rbnWindowsAuthentication_CheckedChanged);
			// 
			// txtPassword
			// 
			this.txtPassword.Enabled = false;
			this.txtPassword.Location = new System.Drawing.Point(114, 129);
			this.txtPassword.Name = "txtPassword";
			this.txtPassword.Size = new System.Drawing.Size(239, 22);
			this.txtPassword.TabIndex = 4;
			this.txtPassword.UseSystemPasswordChar = true;
			// 
			// txtUsername
			// 
			this.txtUsername.Enabled = false;
			this.txtUsername.Location = new System.Drawing.Point(114, 94);
			this.txtUsername.Name = "txtUsername";
			this.txtUsername.Size = new System.Drawing.Size(239, 22);
			this.txtUsername.TabIndex = 3;
			// 
			// txtServerAddress
			// 
			this.txtServerAddress.Location = new System.Drawing.Point(114, 25);
			this.txtServerAddress.Name = "txtServerAddress";
			this.txtServerAddress.Size = new System.Drawing.Size(239, 22);
			this.txtServerAddress.TabIndex = 0;
			this.txtServerAddress.Text = "localhost";
			// 
			// gbxDestination
			// 
			this.gbxDestination.Controls.Add(this.lblProgress);
			this.gbxDestination.Controls.Add(this.btnSelectNone);
			this.gbxDestination.Controls.Add(this.dgvDestination);
			this.gbxDestination.Controls.Add(this.pgbProgress);
			this.gbxDestination.Controls.Add(this.btnSelectAll);
			this.gbxDestination.Controls.Add(this.btnStartProcess);
			this.gbxDestination.Font = new System.Drawing.Font("Arial", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.gbxDestination.Location = new System.Drawing.Point(9, 283);
			this.gbxDestination.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
			this.gbxDestination.Name = "gbxDestination";
			this.gbxDestination.Padding = new System.Windows.Forms.Padding(3, 4, 3, 4);
			this.gbxDestination.Size = new System.Drawing.Size(679, 322);
			this.gbxDestination.TabIndex = 34;
			this.gbxDestination.TabStop = false;
			this.gbxDestination.Text = "Destination";
			// 
			// lblProgress
			// 
			this.lblProgress.Location = new System.Drawing.Point(493, 290);
			this.lblProgress.Name = "lblProgress";
			this.lblProgress.Size = new System.Drawing.Size(44, 18);
			this.lblProgress.TabIndex = 41;
			this.lblProgress.Text = "0%";
			// 
			// btnSelectNone
			// 
			this.btnSelectNone.Enabled = false;
			this.btnSelectNone.Location = new System.Drawing.Point(113, 286);
			this.btnSelectNone.Name = "btnSelectNone";
			this.btnSelectNone.Size = new System.Drawing.Size(94, 25);
			this.btnSelectNone.TabIndex = 9;
			this.btnSelectNone.Text = "Select None";
			this.btnSelectNone.UseVisualStyleBackColor = true;
			this.btnSelectNone.Click += new System.EventHandler(this.btnSelectNone_Click);
			// 
			// dgvDestination
			// 
			this.dgvDestination.AllowUserToAddRows = false;
			this.dgvDestination.AllowUserToDeleteRows = false;
			this.dgvDestination.AllowUserToResizeColumns = false;
			this.dgvDestination.AllowUserToResizeRows = false;
			this.dgvDestination.AutoSizeColumnsMode = System.Windows.Forms.DataGridViewAutoSizeColumnsMode.Fill;
			this.dgvDestination.BackgroundColor = System.Drawing.Color.White;
			this.dgvDestination.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
			this.dgvDestination.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
			this.colSelected,
			this.colUserId,
			this.colUsername});
			this.dgvDestination.Enabled = false;
			this.dgvDestination.Location = new System.Drawing.Point(11, 24);
			this.dgvDestination.MultiSelect = false;
			this.dgvDestination.Name = "dgvDestination";
			this.dgvDestination.RowHeadersVisible = false;
			this.dgvDestination.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
			this.dgvDestination.ShowCellToolTips = false;
			this.dgvDestination.ShowEditingIcon = false;
			this.dgvDestination.Size = new System.Drawing.Size(651, 248);
			this.dgvDestination.TabIndex = 7;
			this.dgvDestination.TabStop = false;
			this.dgvDestination.CellBeginEdit += new System.Windows.Forms.DataGridViewCellCancelEventHandler(this.dgvDestination_CellBeginEdit);
			this.dgvDestination.CellClick += new System.Windows.Forms.DataGridViewCellEventHandler(this.dgvDestination_CellClick);
			// 
			// colSelected
			// 
			this.colSelected.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.None;
			this.colSelected.HeaderText = "";
			this.colSelected.Name = "colSelected";
			this.colSelected.Width = 30;
			// 
			// colUserId
			// 
			this.colUserId.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.None;
			this.colUserId.HeaderText = "UserId";
			this.colUserId.Name = "colUserId";
			this.colUserId.ReadOnly = true;
			this.colUserId.Width = 60;
			// 
			// colUsername
			// 
			this.colUsername.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
			this.colUsername.HeaderText = "Username";
			this.colUsername.Name = "colUsername";
			this.colUsername.ReadOnly = true;
			// 
			// pgbProgress
			// 
			this.pgbProgress.Location = new System.Drawing.Point(235, 291);
			this.pgbProgress.Name = "pgbProgress";
			this.pgbProgress.Size = new System.Drawing.Size(256, 15);
			this.pgbProgress.TabIndex = 39;
			// 
			// btnSelectAll
			// 
			this.btnSelectAll.Enabled = false;
			this.btnSelectAll.Location = new System.Drawing.Point(12, 286);
			this.btnSelectAll.Name = "btnSelectAll";
			this.btnSelectAll.Size = new System.Drawing.Size(91, 25);
			this.btnSelectAll.TabIndex = 8;
			this.btnSelectAll.Text = "Select All";
			this.btnSelectAll.UseVisualStyleBackColor = true;
			this.btnSelectAll.Click += new System.EventHandler(this.btnSelect_Click);
			// 
			// btnStartProcess
			// 
			this.btnStartProcess.Enabled = false;
			this.btnStartProcess.Location = new System.Drawing.Point(547, 286);
			this.btnStartProcess.Name = "btnStartProcess";
			this.btnStartProcess.Size = new System.Drawing.Size(118, 25);
			this.btnStartProcess.TabIndex = 10;
			this.btnStartProcess.Text = "Start Process";
			this.btnStartProcess.UseVisualStyleBackColor = true;
			this.btnStartProcess.Click += new System.EventHandler(this.btnStartProcess_Click);
			// 
			// gbxSource
			// 
			this.gbxSource.Controls.Add(this.lblSourceDescription);
			this.gbxSource.Controls.Add(this.cbxSource);
			this.gbxSource.Font = new System.Drawing.Font("Arial", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.gbxSource.Location = new System.Drawing.Point(389, 74);
			this.gbxSource.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
			this.gbxSource.Name = "gbxSource";
			this.gbxSource.Padding = new System.Windows.Forms.Padding(3, 4, 3, 4);
			this.gbxSource.Size = new System.Drawing.Size(299, 201);
			this.gbxSource.TabIndex = 34;
			this.gbxSource.TabStop = false;
			this.gbxSource.Text = "Source";
			// 
			// lblSourceDescription
			// 
			this.lblSourceDescription.Location = new System.Drawing.Point(10, 90);
			this.lblSourceDescription.Name = "lblSourceDescription";
			this.lblSourceDescription.Size = new System.Drawing.Size(272, 36);
			this.lblSourceDescription.TabIndex = 39;
			this.lblSourceDescription.Text = "Please select the user who should be the source for the speeddial copy process.";
			// 
			// cbxSource
			// 
			this.cbxSource.Enabled = false;
			this.cbxSource.FormattingEnabled = true;
			this.cbxSource.Location = new System.Drawing.Point(11, 129);
			this.cbxSource.Name = "cbxSource";
			this.cbxSource.Size = new System.Drawing.Size(272, 24);
			this.cbxSource.TabIndex = 6;
			this.cbxSource.TextChanged += new System.EventHandler(this.cbxSource_TextChanged);
			// 
			// frmMain
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(7F, 16F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.ClientSize = new System.Drawing.Size(696, 612);
			this.Controls.Add(this.gbxSource);
			this.Controls.Add(this.gbxDestination);
			this.Controls.Add(this.gbxConnection);
			this.Controls.Add(this.pbxBanner);
			this.Font = new System.Drawing.Font("Arial", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
			this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
			this.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
			this.MaximizeBox = false;
			this.Name = "frmMain";
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
			this.Text = "SpeedDial Assistent";
			this.Load += new System.EventHandler(this.frmMain_Load);
			((System.ComponentModel.ISupportInitialize)(this.pbxBanner)).EndInit();
			this.gbxConnection.ResumeLayout(false);
			this.gbxConnection.PerformLayout();
			this.gbxDestination.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.dgvDestination)).EndInit();
			this.gbxSource.ResumeLayout(false);
			this.ResumeLayout(false);
		}

		#endregion

		private System.Windows.Forms.PictureBox pbxBanner;
		private System.Windows.Forms.GroupBox gbxConnection;
		private System.Windows.Forms.Button btnLoadUser;
		private System.Windows.Forms.Label lblPassword;
		private System.Windows.Forms.Label lblUsername;
		private System.Windows.Forms.Label lblAuthentication;
		private System.Windows.Forms.Label lblServerAddress;
		private System.Windows.Forms.RadioButton rbnUsernameAuthentication;
		private System.Windows.Forms.RadioButton rbnWindowsAuthentication;
		private System.Windows.Forms.TextBox txtPassword;
		private System.Windows.Forms.TextBox txtUsername;
		private System.Windows.Forms.TextBox txtServerAddress;
		private System.Windows.Forms.GroupBox gbxDestination;
		private System.Windows.Forms.Button btnStartProcess;
		private System.Windows.Forms.GroupBox gbxSource;
		private System.Windows.Forms.ComboBox cbxSource;
		private System.Windows.Forms.Button btnSelectAll;
		private System.Windows.Forms.DataGridView dgvDestination;
		private System.Windows.Forms.Button btnSelectNone;
		private System.Windows.Forms.Label lblSourceDescription;
		private System.Windows.Forms.DataGridViewCheckBoxColumn colSelected;
		private System.Windows.Forms.DataGridViewTextBoxColumn colUserId;
		private System.Windows.Forms.DataGridViewTextBoxColumn colUsername;
		private System.Windows.Forms.ProgressBar pgbProgress;
		private System.Windows.Forms.Label lblProgress;
	}
}
