/*
 * Dialog for four application settings. It reads them through Form1.GetAppSetting and writes them
 * back with Form1.UpdateAppConfig only when OK is pressed. Cancel just closes the dialog through
 * the button's DialogResult, so its edits are dropped.
 */
using System;
using System.Windows.Forms;

namespace EasyShots
{
	/// <summary>
	/// Edits the settings in the config; they are written on OK only.
	/// </summary>
	public class Settings : System.Windows.Forms.Form
	{
		private System.Windows.Forms.CheckBox cbAskBeforeClear;
		private System.Windows.Forms.CheckBox cbClearOnExit;
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.TextBox tbSaveAllPrefix;
		private System.Windows.Forms.Label label2;
		private System.Windows.Forms.TextBox tbDefaultSavePath;
		private System.Windows.Forms.Button btOK;
		private System.Windows.Forms.Button btCancel;

		public Settings()
		{
			InitializeComponent();

			// The flags are stored as the strings "1" and "0". Any other value, or a missing one,
			// shows as unchecked.
			cbAskBeforeClear.Checked = Form1.GetAppSetting("AskBeforeClear") == "1";
			cbClearOnExit.Checked = Form1.GetAppSetting("ClearOnExit") == "1";
			tbSaveAllPrefix.Text = Form1.GetAppSetting("SaveAllPrefix");
			tbDefaultSavePath.Text = Form1.GetAppSetting("DefaultSavePath");
		}

		#region Windows Form Designer generated code
		private void InitializeComponent()
		{
			this.cbAskBeforeClear = new System.Windows.Forms.CheckBox();
			this.cbClearOnExit = new System.Windows.Forms.CheckBox();
			this.label1 = new System.Windows.Forms.Label();
			this.tbSaveAllPrefix = new System.Windows.Forms.TextBox();
			this.label2 = new System.Windows.Forms.Label();
			this.tbDefaultSavePath = new System.Windows.Forms.TextBox();
			this.btOK = new System.Windows.Forms.Button();
			this.btCancel = new System.Windows.Forms.Button();
			this.SuspendLayout();
			// 
			// cbAskBeforeClear
			// 
			this.cbAskBeforeClear.Location = new System.Drawing.Point(8, 8);
			this.cbAskBeforeClear.Name = "cbAskBeforeClear";
			this.cbAskBeforeClear.Size = new System.Drawing.Size(280, 20);
			this.cbAskBeforeClear.TabIndex = 0;
			this.cbAskBeforeClear.Text = "Ask before Clear All";
			// 
			// cbClearOnExit
			// 
			this.cbClearOnExit.Location = new System.Drawing.Point(8, 32);
			this.cbClearOnExit.Name = "cbClearOnExit";
			this.cbClearOnExit.Size = new System.Drawing.Size(280, 20);
			this.cbClearOnExit.TabIndex = 1;
			this.cbClearOnExit.Text = "Clear all shots on exit";
			// 
			// label1
			// 
			this.label1.Location = new System.Drawing.Point(8, 64);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(96, 20);
			this.label1.TabIndex = 2;
			this.label1.Text = "Save All prefix";
			// 
			// tbSaveAllPrefix
			// 
			this.tbSaveAllPrefix.Location = new System.Drawing.Point(104, 62);
			this.tbSaveAllPrefix.Name = "tbSaveAllPrefix";
			this.tbSaveAllPrefix.Size = new System.Drawing.Size(184, 20);
			this.tbSaveAllPrefix.TabIndex = 3;
			this.tbSaveAllPrefix.Text = "";
			// 
			// label2
			// 
			this.label2.Location = new System.Drawing.Point(8, 92);
			this.label2.Name = "label2";
			this.label2.Size = new System.Drawing.Size(96, 20);
			this.label2.TabIndex = 4;
			this.label2.Text = "Save All folder";
			// 
			// tbDefaultSavePath
			// 
			this.tbDefaultSavePath.Location = new System.Drawing.Point(104, 90);
			this.tbDefaultSavePath.Name = "tbDefaultSavePath";
			this.tbDefaultSavePath.Size = new System.Drawing.Size(184, 20);
			this.tbDefaultSavePath.TabIndex = 5;
			this.tbDefaultSavePath.Text = "";
			// 
			// btOK
			// 
			this.btOK.Location = new System.Drawing.Point(136, 124);
			this.btOK.Name = "btOK";
			this.btOK.Size = new System.Drawing.Size(72, 24);
			this.btOK.TabIndex = 6;
			this.btOK.Text = "OK";
			this.btOK.Click += new System.EventHandler(this.btOK_Click);
			// 
			// btCancel
			// 
			this.btCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.btCancel.Location = new System.Drawing.Point(216, 124);
			this.btCancel.Name = "btCancel";
			this.btCancel.Size = new System.Drawing.Size(72, 24);
			this.btCancel.TabIndex = 7;
			this.btCancel.Text = "Cancel";
			// 
			// Settings
			// 
			this.AcceptButton = this.btOK;
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.CancelButton = this.btCancel;
			this.ClientSize = new System.Drawing.Size(296, 156);
			this.Controls.AddRange(new System.Windows.Forms.Control[] {
																		  this.cbAskBeforeClear,
																		  this.cbClearOnExit,
																		  this.label1,
																		  this.tbSaveAllPrefix,
																		  this.label2,
																		  this.tbDefaultSavePath,
																		  this.btOK,
																		  this.btCancel});
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "Settings";
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
			this.Text = "EasyShots Setup";
			this.ResumeLayout(false);

		}
		#endregion

		private void btOK_Click(object sender, System.EventArgs e)
		{
			// Written in the same "1"/"0" form that the constructor reads back.
			Form1.UpdateAppConfig("AskBeforeClear", cbAskBeforeClear.Checked ? "1" : "0");
			Form1.UpdateAppConfig("ClearOnExit", cbClearOnExit.Checked ? "1" : "0");
			Form1.UpdateAppConfig("SaveAllPrefix", tbSaveAllPrefix.Text);
			Form1.UpdateAppConfig("DefaultSavePath", tbDefaultSavePath.Text);
			this.DialogResult = DialogResult.OK;
		}
	}
}
