using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Windows.Forms;
using SWConfigDataClientLib.Proxies.Users;
using SWConfigDataSharedLib.Tracing;

namespace SpeedDialAssistent
{
	public partial class frmMain : Form
	{
		/// <summary>Contains the website URI for the VelvodexWare forum website.</summary>
		private const string _ForumWebsite = "http://www.forum.example";

		/// <summary>Contains a SWConfigDataClientLib.Proxies.Users.UserEntrySortableCollection with all loaded users.</summary>
		private UserEntrySortableCollection _UserCollection;

		/// <summary>Contains the CDSlib instance.</summary>
		private CDSlib _CDSlib;

		/// <summary>Contains a UserInfo object.</summary>
		private UserInfo _UserInfo;

		/// <summary>This instance handles the traces.</summary>
		private static STraceInfo _Log = new STraceInfo(new TraceSwitch("Main", "Main", "2"), typeof(Program));

		/// <summary>This instance handles the SpeedDial background worker.</summary>
		private BackgroundWorker _SpeedDialWorker;
		
		public frmMain()
		{
			InitializeComponent();
		}


		#region Events

		private void frmMain_Load(object sender, EventArgs e)
		{
			Text = Common.GetApplicationTitle();
		}

		private void rbnUsernameAuthentication_CheckedChanged(object sender, EventArgs e)
		{
			AuthenticationChanged();
		}

		private void rbnWindowsAuthentication_CheckedChanged(object sender, EventArgs e)
		{
			AuthenticationChanged();
		}

		private void btnLoadUser_Click(object sender, EventArgs e)
		{
			LoadUser(txtUsername.Text, txtPassword.Text, txtServerAddress.Text);
		}

		private void btnSelect_Click(object sender, EventArgs e)
		{
			SelectDestinationEntries(true);
		}

		/// <summary>
		/// Starts or stops the copy process.
		/// </summary>
		private void btnStartProcess_Click(object sender, EventArgs e)
		{
			// The button caption doubles as the running state. It must match the text set in
			// SetControlsBeforeCopyProcess and SetControlsAfterCopyProcess exactly, or every click
			// will start a new process.
			if (btnStartProcess.Text == "Start Process")
			{
				StartProcess();
			}
			else
			{
				StopProcess();
			}
		}

		/// <summary>
		/// Opens the VelvodexWare forum website on click.
		/// </summary>
		private void pbxBanner_Click(object sender, EventArgs e)
		{
			OpenWebsite(_ForumWebsite);
		}

		private void btnSelectNone_Click(object sender, EventArgs e)
		{
			SelectDestinationEntries(false);
		}

		/// <summary>
		/// Toggles the checkbox of the clicked row unless it is the selected source user.
		/// </summary>
		private void dgvDestination_CellClick(object sender, DataGridViewCellEventArgs e)
		{
			// Clicking the column header gives row index -1.
			if (e.RowIndex < 0)
			{
				return;
			}

			// Column 2 is the user name and column 0 is the checkbox. The source user's row can
			// never be toggled.
			if (dgvDestination.Rows[e.RowIndex].Cells[2].Value.ToString() == cbxSource.Text)
			{
				return;
			}
	
			// The cast expects a bool in the cell. Rows are always added with false.
			dgvDestination.Rows[e.RowIndex].Cells[0].Value = !(bool)dgvDestination.Rows[e.RowIndex].Cells[0].Value;
		}

		/// <summary>
		/// Prevents the edit mode of the checkbox.
		/// </summary>
		private void dgvDestination_CellBeginEdit(object sender, DataGridViewCellCancelEventArgs e)
		{
			// This cancels editing so the source row cannot be checked through the grid's own
			// checkbox editing either.
			if (dgvDestination.Rows[e.RowIndex].Cells[2].Value.ToString() == cbxSource.Text)
			{
				e.Cancel = true;
			}
		}

		/// <summary>
		/// Unchecks the checkbox of the selected source user in the destination list.
		/// </summary>
		private void cbxSource_TextChanged(object sender, EventArgs e)
		{
			// This keeps the invariant that the current source user is never checked as a
			// destination.
			for (int i = 0; i < dgvDestination.Rows.Count; i++)
			{
				if (dgvDestination.Rows[i].Cells[2].Value.ToString() == cbxSource.Text)
				{
					dgvDestination.Rows[i].Cells[0].Value = false;
				}
			}
		}

		#endregion

		#region Methods

		/// <summary>
		/// Opens the URL of the website.
		/// </summary>
		private void OpenWebsite(string url)
		{
			try
			{
				Process.Start(url);
			}
			catch (Win32Exception)
			{
				// Mono's shell execute does not hand an address to the desktop's opener.
				Process.Start("xdg-open", url);
			}
		}

		/// <summary>
		/// Only to manage the enabling or disabling of the controls.
		/// </summary>
		private void AuthenticationChanged()
		{
			if (rbnWindowsAuthentication.Checked)
			{
				txtPassword.Enabled = false;
				txtUsername.Enabled = false;
			}
			else
			{
				txtPassword.Enabled = true;
				txtUsername.Enabled = true;
			}
		}

		/// <summary>
		/// Configures the controls after user load.
		/// </summary>
		private void EnableControlsAfterUserLoad()
		{
			btnLoadUser.Text = "Reload User";
			cbxSource.Items.Clear();
			dgvDestination.Rows.Clear();
			cbxSource.Enabled = true;
			dgvDestination.Enabled = true;
			btnStartProcess.Enabled = true;
			btnSelectAll.Enabled = true;
			btnSelectNone.Enabled = true;
		}

		/// <summary>
		/// Configures the controls before the SpeedDial copy process.
		/// </summary>
		private void SetControlsBeforeCopyProcess()
		{
			btnStartProcess.Text = "Stop Process";
			lblProgress.Text = "0%";
			pgbProgress.Value = 0;
			cbxSource.Enabled = false;
			dgvDestination.Enabled = false;
			btnLoadUser.Enabled = false;
			btnSelectAll.Enabled = false;
			btnSelectNone.Enabled = false;
			rbnUsernameAuthentication.Enabled = false;
			rbnWindowsAuthentication.Enabled = false;
			txtServerAddress.Enabled = false;
			txtPassword.Enabled = false;
			txtUsername.Enabled = false;
		}

		/// <summary>
		/// Configures the controls after the SpeedDial copy process.
		/// </summary>
		private void SetControlsAfterCopyProcess()
		{
			btnStartProcess.Text = "Start Process";
			lblProgress.Text = "0%";
			pgbProgress.Value = 0;
			cbxSource.Enabled = true;
			dgvDestination.Enabled = true;
			btnLoadUser.Enabled = true;
			btnSelectAll.Enabled = true;
			btnSelectNone.Enabled = true;
			rbnUsernameAuthentication.Enabled = true;
			rbnWindowsAuthentication.Enabled = true;
			txtServerAddress.Enabled = true;
			// This restores the username and password boxes according to the selected
			// authentication mode instead of enabling them unconditionally.
			AuthenticationChanged();
		}

		/// <summary>
		/// Select or deselect user in the selected destination user list.
		/// </summary>
		/// <param name="isSelected">State of the selection.</param>
		private void SelectDestinationEntries(bool isSelected)
		{
			for (int i = 0; i < dgvDestination.Rows.Count; i++)
			{
				// "Select All" checks every row except the source. "Select None" clears every row.
				if (isSelected && dgvDestination.Rows[i].Cells[2].Value.ToString() == cbxSource.Text)
				{
					dgvDestination.Rows[i].Cells[0].Value = false;
				}
				else
				{
					dgvDestination.Rows[i].Cells[0].Value = isSelected;
				}
			}
		}
		/// <summary>
		/// Loads all users and SpeedDials on the IpPbx server.
		/// </summary>
		/// <param name="username">The username to use for IpPbx server authentication.</param>
		/// <param name="password">The password to use for IpPbx server authentication.</param>
		/// <param name="serverAddress">The IpPbx server address.</param>
		private void LoadUser(string username, string password, string serverAddress)
		{
			_Log.TraceInfo("LoadUser", "{0} / {1}", username, serverAddress);

			try
			{
				_CDSlib = new CDSlib(username,password,serverAddress);

				try
				{
					_UserInfo = _CDSlib.GetUserInfo();
				}
				catch (Exception)
				{
					// Any connection error is replaced by this message. Only the message reaches
					// the log and the user.
					throw new Exception("IpPbxServer Connection failed.\r\nPlease check the server address and the credentials.");
				}

				// Signing in works for any account, but loading and copying need at least
				// user-administrator rights.
				if (!_UserInfo.IsUserAdmin)
				{
					throw new Exception("The IpPbx user account does not have the required priviliges. The user must be at least 'User Administrator'.");
				}

				try
				{
					_UserCollection = _CDSlib.GetUserCollection("%");
				}
				catch (Exception)
				{
					throw new Exception("No users could be received. Please check the log file for more information.");
				}

				_Log.TraceInfo("LoadUser", "{0} users loaded", _UserCollection.Count);

				// The combo box and the grid are filled in this order, descending by first name.
				_UserCollection.Sort(UserEntrySortableCollection.SortableAttributes.FirstNameSortDesc);
				_Log.TraceInfo("LoadUser", "Users sorted");

				// The combo box and the grid are cleared here, so pressing Reload does not
				// duplicate entries.
				EnableControlsAfterUserLoad();

				foreach (UserEntry userEntry in _UserCollection)
				{
					// Users with a short name are left out of both the source list and the
					// destination grid.
					if (!string.IsNullOrEmpty(userEntry.ShortName))
					{
						_Log.TraceInfo("LoadUser", "Internal user '{0}' not added to destination GridView.", userEntry.Name);
						continue;
					}

					cbxSource.Items.Add(userEntry.Name);

					dgvDestination.Rows.Add(new object[] { false, userEntry.UserID, userEntry.Name });
				}
				_Log.TraceInfo("LoadUser", "Destination GridView filled");

				// Selecting the first entry fires TextChanged, which unchecks that user's row in
				// the grid.
				cbxSource.SelectedIndex = 0;
				gbxDestination.Text = string.Format("Destination ({0} User)", dgvDestination.Rows.Count);
			}
			catch (Exception e)
			{
				_Log.TraceException(e, true);
				_Log.TraceError("LoadUser", e.Message);

				MessageBox.Show(e.Message, "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
			}
		}
		/// <summary>
		/// Starts the SpeedDial copy process.
		/// </summary>
		private void StartProcess()
		{
			_Log.TraceInfo("StartProcess", "()");

			try
			{
				if (string.IsNullOrEmpty(cbxSource.Text))
				{
					throw new Exception("The source is not valid. Please select a valid user as source.");
				}

				var data = new SpeedDialWorkerData();
				data.SourceUserEntry = _UserCollection.Find(u => u.Name == cbxSource.Text);

				// The cast to object forces a reference comparison, so any == operator defined on
				// UserEntry is not used.
				if ((object)data.SourceUserEntry == null)
					throw new Exception("The selected source user is not valid. Please select a different user.");

				_Log.TraceInfo("StartProcess", "Source UserEntry loaded ({0} / {1})", data.SourceUserEntry.Name, data.SourceUserEntry.UserID);

				data.SourceUserBlob = CDSlib.GetUserBlob(data.SourceUserEntry);

				_Log.TraceInfo("StartProcess", "Source User BLOB loaded ({0} / {1})", data.SourceUserEntry.Name, data.SourceUserEntry.UserID);

				if (dgvDestination.Rows.Count < 1)
				{
					throw new Exception("No destination users selected.");
				}

				UserEntry userEntry;

				for (int i = 0; i < dgvDestination.Rows.Count; i++)
				{
					// The source user is skipped even if its row is checked. This keeps it from
					// being copied onto itself.
					if ((bool)dgvDestination.Rows[i].Cells[0].Value && dgvDestination.Rows[i].Cells[2].Value.ToString() != data.SourceUserEntry.Name)
					{
						userEntry = _UserCollection.Find(u => u.Name == dgvDestination.Rows[i].Cells[2].Value.ToString());
						data.DestinationUserCollection.Add(userEntry);

						_Log.TraceVerbose("StartProcess", "Destination User added ({0} / {1})", userEntry.Name, userEntry.UserID);
					}
				}

				if (data.DestinationUserCollection == null || data.DestinationUserCollection.Count < 1)
				{
					throw new Exception("A list of destination users could not be created.");
				}

				// The controls are locked only after every check has passed. A validation error
				// therefore leaves the form usable.
				SetControlsBeforeCopyProcess();

				_Log.TraceInfo("StartProcess", "Destination User Collection created");

				_SpeedDialWorker = new BackgroundWorker();
				_SpeedDialWorker.WorkerReportsProgress = true;
				_SpeedDialWorker.WorkerSupportsCancellation = true;
				_SpeedDialWorker.DoWork += new DoWorkEventHandler(SpeedDialWorker_DoWork);
				_SpeedDialWorker.ProgressChanged += new ProgressChangedEventHandler(SpeedDialWorker_ProgressChanged);
				_SpeedDialWorker.RunWorkerCompleted += new RunWorkerCompletedEventHandler(SpeedDialWorker_RunWorkerComplete);

				_Log.TraceInfo("StartProcess", "SpeedDial Background Worker init completed. Starting worker...");

				_SpeedDialWorker.RunWorkerAsync(data);
			}
			catch (BlobException be)
			{
				_Log.TraceError("StartProcess", be.Message);

				MessageBox.Show("The SpeedDial copy process failed because the Source User does not have valid SpeedDials.", "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
			}
			catch (Exception e)
			{
				_Log.TraceException(e, true);
				_Log.TraceError("StartProcess", e.Message);

				MessageBox.Show("The SpeedDial copy process failed.\r\nThe following error occured:\r\n" + e.Message, "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
			}
		}


		/// <summary>
		/// Stops the SpeedDial background worker process.
		/// </summary>
		private void StopProcess()
		{
			// This only requests a stop. The worker sees it between users, so the user being
			// written is finished first.
			_SpeedDialWorker.CancelAsync();
			_Log.TraceWarning("StopProcess", "User aborted process...");
		}

		#endregion

		#region SpeedDialWorker

		private void SpeedDialWorker_DoWork(object sender, DoWorkEventArgs e)
		{
			SpeedDialWorkerData data = (SpeedDialWorkerData)e.Argument;

			try
			{
				// calculate one percentage per user in the user collection
				float percentage = 100F / data.DestinationUserCollection.Count;
				float percentageProceeded = 0F;

				for (int i = 0; i < data.DestinationUserCollection.Count; i++)
				{
					// if the background worker receives a stop signal, break the copy process
					if (_SpeedDialWorker.CancellationPending)
					{
						// Stopping only skips the remaining users. Users already written keep
						// their new speed dials, and the completion reports the abort.
						e.Cancel = true;
						break;
					}

					try
					{
						// primary method to set all speed dial values
						CDSlib.SetUserNameKeys(data.DestinationUserCollection[i], data.SourceUserNameKeys, data.SourceUserNameKeyCount);
					}
					catch (BlobException)
					{
						// fall back plan: copy the internal BLOB data
						CDSlib.SetUserBlob(data.DestinationUserCollection[i], data.SourceUserBlob);
					}

					percentageProceeded += percentage;
					// ReportProgress raises ProgressChanged on the UI thread, so the progress bar
					// is never touched from the worker thread. The rounded sum stays within 0 to
					// 100.
					_SpeedDialWorker.ReportProgress((int)Math.Round(percentageProceeded));
				}

				e.Result = true;
			}
			catch (Exception exception)
			{
				_Log.TraceException(exception, true);
				e.Result = false;
			}
		}

		private void SpeedDialWorker_ProgressChanged(object sender, ProgressChangedEventArgs e)
		{
			// update progress bar value and progress percentage label text
			pgbProgress.Value = e.ProgressPercentage;
			lblProgress.Text = string.Format("{0}%", e.ProgressPercentage);
		}

		/// <summary>
		/// Processes the background worker complete event.
		/// </summary>
		private void SpeedDialWorker_RunWorkerComplete(object sender, RunWorkerCompletedEventArgs e)
		{
			// The controls are restored first, so the form is usable again whatever the outcome.
			SetControlsAfterCopyProcess();

			// DoWork sets e.Cancel when it stops on a user's request, so e.Cancelled tells of
			// the abort. It is checked before e.Result, which can't be read after a cancel.
			if (_SpeedDialWorker.CancellationPending || e.Cancelled)
			{
				_Log.TraceWarning("WorkerComplete", "Process aborted by user.");
			}
			else
			{
				if ((bool)e.Result)
				{
					MessageBox.Show("The SpeedDial copy process was completed successfully.", "Information", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
				}
				else
				{
					MessageBox.Show("The SpeedDial copy process failed. Please read the log file for more detailed information.", "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
					_Log.TraceWarning("WorkerComplete", "Process failed");
				}
			}
		}

		#endregion
	}
}
