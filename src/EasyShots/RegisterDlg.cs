/*
 * Dialog that takes a licence key and checks it through the Register instance it was given. It
 * stores the key in the registry only when the key passes as a full licence, and the force flag
 * changes only the prompt text. Any non-empty entry, valid or not, closes the dialog with OK and
 * leaves the outcome in register.Type.
 */
using System;
using System.Windows.Forms;

namespace EasyShots
{
	/// <summary>
	/// Asks for a licence key and validates it through Register.
	/// </summary>
	public class RegisterDlg : System.Windows.Forms.Form
	{
		private System.Windows.Forms.Label lbMessage;
		private System.Windows.Forms.TextBox tbKey;
		private System.Windows.Forms.Button btOK;

		private Register register;

		public RegisterDlg(bool force, Register register)
		{
			InitializeComponent();

			this.register = register;
			if (force)
				lbMessage.Text = "The evaluation is over. Enter a licence key to go on.";
			else
				lbMessage.Text = "Enter your licence key.";
		}

		#region Windows Form Designer generated code
		private void InitializeComponent()
		{
			this.lbMessage = new System.Windows.Forms.Label();
			this.tbKey = new System.Windows.Forms.TextBox();
			this.btOK = new System.Windows.Forms.Button();
			this.SuspendLayout();
			// 
			// lbMessage
			// 
			this.lbMessage.Location = new System.Drawing.Point(8, 8);
			this.lbMessage.Name = "lbMessage";
			this.lbMessage.Size = new System.Drawing.Size(280, 32);
			this.lbMessage.TabIndex = 0;
			// 
			// tbKey
			// 
			this.tbKey.Location = new System.Drawing.Point(8, 48);
			this.tbKey.Name = "tbKey";
			this.tbKey.Size = new System.Drawing.Size(200, 20);
			this.tbKey.TabIndex = 1;
			this.tbKey.Text = "";
			// 
			// btOK
			// 
			this.btOK.Location = new System.Drawing.Point(216, 46);
			this.btOK.Name = "btOK";
			this.btOK.Size = new System.Drawing.Size(72, 24);
			this.btOK.TabIndex = 2;
			this.btOK.Text = "OK";
			this.btOK.Click += new System.EventHandler(this.btOK_Click);
			// 
			// RegisterDlg
			// 
			this.AcceptButton = this.btOK;
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.ClientSize = new System.Drawing.Size(296, 80);
			this.Controls.AddRange(new System.Windows.Forms.Control[] {
																		  this.lbMessage,
																		  this.tbKey,
																		  this.btOK});
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "RegisterDlg";
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
			this.Text = "Register EasyShots";
			this.ResumeLayout(false);

		}
		#endregion

		private void btOK_Click(object sender, System.EventArgs e)
		{
			string key = tbKey.Text.Trim();
			// A blank or all-space entry keeps the dialog open and shows a hint.
			if (key.Length <= 0)
			{
				lbMessage.Text = "Please enter a licence key.";
				return;
			}

			// The evaluation key scores DemoLicense here, so it is refused like an invalid key.
			if (register.ValidateLicense(key) == Register.LicenseType.ValidLicense)
			{
				register.SaveLicense(key);
				MessageBox.Show("Thank you, the licence key was accepted.", "Register EasyShots");
			}
			else
			{
				MessageBox.Show("The licence key is not valid.", "Register EasyShots");
			}
			this.DialogResult = DialogResult.OK;
		}
	}
}
