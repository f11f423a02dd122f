/*
 * Modal dialog that collects the host name, user ID and password for a new monitored machine. The
 * three text boxes are public, so Form1 reads them after ShowDialog returns. The OK button carries
 * DialogResult.OK, which closes the dialog with that result with no code in its click handler.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;

namespace PerfGrid
{
	public class Form2 : System.Windows.Forms.Form
	{
		private System.Windows.Forms.Button OK;
		public System.Windows.Forms.TextBox MachineName;
		public System.Windows.Forms.TextBox Userid;
		public System.Windows.Forms.TextBox Password;
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.Label label2;
		private System.Windows.Forms.Label label3;

		private System.ComponentModel.Container components = null;

		public Form2()
		{
			InitializeComponent();
		}

		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if (components != null) 
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		private void InitializeComponent()
		{
            this.MachineName = new System.Windows.Forms.TextBox();
            this.OK = new System.Windows.Forms.Button();
            this.Userid = new System.Windows.Forms.TextBox();
            this.Password = new System.Windows.Forms.TextBox();
            this.label1 = new System.Windows.Forms.Label();
            this.label2 = new System.Windows.Forms.Label();
            this.label3 = new System.Windows.Forms.Label();
            this.SuspendLayout();
            // 
            // MachineName
            // 
            this.MachineName.Location = new System.Drawing.Point(153, 21);
            this.MachineName.Name = "MachineName";
            this.MachineName.Size = new System.Drawing.Size(137, 20);
            this.MachineName.TabIndex = 1;
            this.MachineName.Text = "workstation01";
            // 
            // OK
            // 
            this.OK.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.OK.Location = new System.Drawing.Point(113, 139);
            this.OK.Name = "OK";
            this.OK.Size = new System.Drawing.Size(57, 23);
            this.OK.TabIndex = 4;
            this.OK.Text = "OK";
            this.OK.Click += new System.EventHandler(this.OK_Click);
            // 
            // Userid
            // 
            this.Userid.Location = new System.Drawing.Point(153, 62);
            this.Userid.Name = "Userid";
            this.Userid.Size = new System.Drawing.Size(137, 20);
            this.Userid.TabIndex = 2;
            this.Userid.Text = "operator";
            // 
            // Password
            // 
            this.Password.Location = new System.Drawing.Point(153, 97);
            this.Password.Name = "Password";
            this.Password.PasswordChar = '$';
            this.Password.Size = new System.Drawing.Size(137, 20);
            this.Password.TabIndex = 3;
            this.Password.Text = "<password>";
            // 
            // label1
            // 
            this.label1.Location = new System.Drawing.Point(27, 28);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(83, 20);
            this.label1.TabIndex = 5;
            this.label1.Text = "Machine Name";
            // 
            // label2
            // 
            this.label2.Location = new System.Drawing.Point(27, 62);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(83, 20);
            this.label2.TabIndex = 6;
            this.label2.Text = "User ID";
            // 
            // label3
            // 
            this.label3.Location = new System.Drawing.Point(27, 97);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(83, 20);
            this.label3.TabIndex = 7;
            this.label3.Text = "Password";
            // 
            // Form2
            // 
            this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
            this.BackColor = System.Drawing.Color.SteelBlue;
            this.ClientSize = new System.Drawing.Size(368, 199);
            this.Controls.Add(this.label3);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.Password);
            this.Controls.Add(this.Userid);
            this.Controls.Add(this.MachineName);
            this.Controls.Add(this.OK);
            this.Name = "Form2";
            this.Text = "Authentication";
            this.ResumeLayout(false);
            this.PerformLayout();

        }

		private void label1_Click(object sender, System.EventArgs e)
		{

		}

		private void OK_Click(object sender, System.EventArgs e)
		{

		}

	}
}
