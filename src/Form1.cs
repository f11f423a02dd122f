/*
 * Shows a grid of up to five monitored hosts with their CPU, available memory, disk and operating
 * system readings, refreshed every five seconds. Add collects a host name and credentials from
 * Form2, connects a PerfRow to that host and appends a blank row. Each timer tick then fills row i
 * from objPerfRow[i]. So the table rows, strMachineName and objPerfRow must stay index-aligned,
 * with nCntr as their shared count. Form3 sets the alert limits, and closing the window only hides
 * it to the tray icon until Exit is chosen.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using System.Data;
using System.Management;
namespace PerfGrid
{
	public class Form1 : System.Windows.Forms.Form
	{
		private System.Windows.Forms.DataGrid dataGrid1;
		private System.ComponentModel.IContainer components;
		/// <summary>
		/// Host names entered so far, index-aligned with objPerfRow and the table rows; only the
		/// first nCntr slots are live.
		/// </summary>
		private string[] strMachineName;
		private Form2 f2;
		private Form3 f3;

		private System.Data.DataTable dt1;
		private System.Data.DataColumn dc1;
		private System.Data.DataColumn dc2;
		private System.Data.DataColumn dc3;
		private System.Data.DataColumn dc4;
        private System.Data.DataColumn dc5;
        /// <summary>
        /// Hit test from the last right click, read by Delete_Click to find the row the context
        /// menu was opened on.
        /// </summary>
        private System.Windows.Forms.DataGrid.HitTestInfo hti;
		private System.Windows.Forms.Timer timer1;
		private System.Windows.Forms.DataGridTextBoxColumn dataGridTextBoxColumn1;
		private System.Windows.Forms.DataGridTextBoxColumn dataGridTextBoxColumn2;
		private System.Windows.Forms.ContextMenu PerfMenu;
		private System.Windows.Forms.MenuItem Add;
		private System.Windows.Forms.MenuItem Delete;
        private System.Windows.Forms.NotifyIcon notifyIcon1;
        
        /// <summary>
        /// Fixed at five slots, matching the limit Add_Click enforces.
        /// </summary>
        private PerfRow[] objPerfRow;
        /// <summary>
        /// Number of hosts in use, from 0 to 5; it is also the next free slot in both arrays and
        /// the number of table rows.
        /// </summary>
        private int nCntr;
        private int nAlert_CPU;
        private int nAlert_Mem;
        private int nAlert_Disk;
        private System.Windows.Forms.MenuItem SetAlerts;
        private System.Windows.Forms.MenuItem Exit;
        public bool bAlert;
        /// <summary>
        /// Set only by Exit_Click, so that Form1_Closing lets the window close instead of hiding
        /// it.
        /// </summary>
        private bool bExiting;
        
        public Form1()
		{
            nCntr = 0;
            bAlert = false;
			strMachineName = new string[5];
            objPerfRow = new PerfRow[5];
            
            // Both dialogs are created once and reused, so each opening shows the values last
            // entered.
            f2 = new Form2();
			f3 = new Form3(bAlert);
           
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
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(Form1));
            this.dataGrid1 = new System.Windows.Forms.DataGrid();
            this.PerfMenu = new System.Windows.Forms.ContextMenu();
            this.Add = new System.Windows.Forms.MenuItem();
            this.Delete = new System.Windows.Forms.MenuItem();
            this.SetAlerts = new System.Windows.Forms.MenuItem();
            this.Exit = new System.Windows.Forms.MenuItem();
            this.timer1 = new System.Windows.Forms.Timer(this.components);
            this.dataGridTextBoxColumn1 = new System.Windows.Forms.DataGridTextBoxColumn();
            this.dataGridTextBoxColumn2 = new System.Windows.Forms.DataGridTextBoxColumn();
            this.notifyIcon1 = new System.Windows.Forms.NotifyIcon(this.components);
            ((System.ComponentModel.ISupportInitialize)(this.dataGrid1)).BeginInit();
            this.SuspendLayout();
            // 
            // dataGrid1
            // 
            this.dataGrid1.AllowNavigation = false;
            this.dataGrid1.AllowSorting = false;
            this.dataGrid1.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
                        | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.dataGrid1.BackColor = System.Drawing.Color.Gainsboro;
            this.dataGrid1.BackgroundColor = System.Drawing.Color.Gainsboro;
            this.dataGrid1.CaptionForeColor = System.Drawing.Color.Black;
            this.dataGrid1.CaptionVisible = false;
            this.dataGrid1.ContextMenu = this.PerfMenu;
            this.dataGrid1.DataMember = "";
            this.dataGrid1.FlatMode = true;
            this.dataGrid1.ForeColor = System.Drawing.Color.Black;
            this.dataGrid1.HeaderBackColor = System.Drawing.Color.Black;
            this.dataGrid1.HeaderForeColor = System.Drawing.Color.White;
            this.dataGrid1.Location = new System.Drawing.Point(12, 12);
            this.dataGrid1.Name = "dataGrid1";
            this.dataGrid1.ParentRowsBackColor = System.Drawing.SystemColors.Info;
            this.dataGrid1.ParentRowsForeColor = System.Drawing.SystemColors.InfoText;
            this.dataGrid1.PreferredColumnWidth = 175;
            this.dataGrid1.ReadOnly = true;
            this.dataGrid1.SelectionBackColor = System.Drawing.Color.Firebrick;
            this.dataGrid1.Size = new System.Drawing.Size(821, 305);
            this.dataGrid1.TabIndex = 0;
            this.dataGrid1.MouseDown += new System.Windows.Forms.MouseEventHandler(this.dataGrid1_MouseDown);
            // 
            // PerfMenu
            // 
            this.PerfMenu.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
                                                                                     this.Add,
                                                                                     this.Delete,
                                                                                     this.SetAlerts,
                                                                                     this.Exit});
            // 
            // Add
            // 
            this.Add.Index = 0;
            this.Add.Text = "Add";
            this.Add.Click += new System.EventHandler(this.Add_Click);
            // 
            // Delete
            // 
            this.Delete.Index = 1;
            this.Delete.Text = "Delete";
            this.Delete.Click += new System.EventHandler(this.Delete_Click);
            // 
            // SetAlerts
            // 
            this.SetAlerts.Index = 2;
            this.SetAlerts.Text = "Alerts";
            this.SetAlerts.Click += new System.EventHandler(this.SetAlerts_Click);
            // 
            // Exit
            // 
            this.Exit.Index = 3;
            this.Exit.Text = "Exit";
            this.Exit.Click += new System.EventHandler(this.Exit_Click);
            // 
            // timer1
            // 
            this.timer1.Enabled = true;
            this.timer1.Interval = 5000;
            this.timer1.Tick += new System.EventHandler(this.timer1_Tick);
            // 
            // dataGridTextBoxColumn1
            // 
            this.dataGridTextBoxColumn1.Format = "";
            this.dataGridTextBoxColumn1.FormatInfo = null;
            this.dataGridTextBoxColumn1.Width = 75;
            // 
            // dataGridTextBoxColumn2
            // 
            this.dataGridTextBoxColumn2.Format = "";
            this.dataGridTextBoxColumn2.FormatInfo = null;
            this.dataGridTextBoxColumn2.Width = 75;
            // 
            // notifyIcon1
            // 
            this.notifyIcon1.Icon = ((System.Drawing.Icon)(resources.GetObject("notifyIcon1.Icon")));
            this.notifyIcon1.Text = "Rmon is running (dobule click here to view)";
            this.notifyIcon1.Visible = true;
            this.notifyIcon1.DoubleClick += new System.EventHandler(this.notifyIcon1_DoubleClick_1);
            // 
            // Form1
            // 
            this.AutoScaleBaseSize = new System.Drawing.Size(6, 15);
            this.BackColor = System.Drawing.Color.SteelBlue;
            this.ClientSize = new System.Drawing.Size(845, 329);
            this.Controls.Add(this.dataGrid1);
            this.Name = "Form1";
            this.Text = "Rmon";
            this.Load += new System.EventHandler(this.Form1_Load);
            this.Closing += new System.ComponentModel.CancelEventHandler(this.Form1_Closing);
            ((System.ComponentModel.ISupportInitialize)(this.dataGrid1)).EndInit();
            this.ResumeLayout(false);

        }

		[STAThread]
		static void Main() 
		{
			Application.Run(new Form1());
		}

		private void Form1_Load(object sender, System.EventArgs e)
		{
			InitializeGrid();
		}

		private void InitializeGrid()
		{
			// Columns are added by name only, so each holds strings; the readings are stored as
			// text and CheckAlerts has to parse them back.
			dt1 = new DataTable("Counters");

			dc1 = dt1.Columns.Add("Host");
			dc2 = dt1.Columns.Add("CPU %");
			dc3 = dt1.Columns.Add("Avaliable Memory (MB)");
			dc4 = dt1.Columns.Add("Disk %");
            dc5 = dt1.Columns.Add("Remote Operating System");
			// Stops the grid from offering an empty new row; rows are added only by Add_Click.
			dt1.DefaultView.AllowNew = false;
			dataGrid1.DataSource = dt1;
		}
		private void timer1_Tick(object sender, System.EventArgs e)
		{
			int i;
			// The timer is paused while the refresh makes its remote WMI calls and restarted at
			// the end, so the five seconds count from when the refresh finishes.
			timer1.Stop();
			timer1.Enabled = false;

			// The loop stops at nCntr or at the first empty host name; the blank row Add_Click
			// appended gets its values here on the next tick.
			for(i=0; i<nCntr && strMachineName[i].Length!=0 ;i++)
			{					
					dt1.Rows[i][0]= strMachineName[i];					
					dt1.Rows[i][1]=objPerfRow[i].GetCPU();
					dt1.Rows[i][2]=objPerfRow[i].GetMem();
                    dt1.Rows[i][3] = objPerfRow[i].GetDisk(string.Empty);
                    dt1.Rows[i][4] = objPerfRow[i].GetOperatingSystem(string.Empty);
			}
			dataGrid1.Invalidate();
			// Alerts are only checked after SetAlerts has accepted limits with the box ticked.
			if(bAlert)
				CheckAlerts();

				
			timer1.Enabled=true;
			timer1.Start();
		}

		private void CheckAlerts()
		{
			int i;
			for(i=0; i<nCntr;i++)
			{
				// A row alerts when CPU is above its limit, available memory is at or below its
				// limit, or disk is above its limit. Values are parsed back from the grid's text, in
				// the U.S. English format that PerfRow writes them in.
				if((double.Parse(dt1.Rows[i][1].ToString(), System.Globalization.CultureInfo.GetCultureInfo("en-US")) > nAlert_CPU)||
					(double.Parse(dt1.Rows[i][2].ToString()) <= nAlert_Mem)||
					(double.Parse(dt1.Rows[i][3].ToString(), System.Globalization.CultureInfo.GetCultureInfo("en-US")) > nAlert_Disk))
				{
					// A row over any limit brings the hidden or minimized window back and selects
					// that row.
					Show();
                    WindowState = System.Windows.Forms.FormWindowState.Normal;

					dataGrid1.Select(i);
				}
			}
		}

		private void dataGrid1_MouseDown(object sender, System.Windows.Forms.MouseEventArgs e)
		{

			// Only a right click records the hit, so the row under the pointer when the context
			// menu opens is the one Delete removes.
			if(e.Button.ToString()=="Right")
			{
				System.Windows.Forms.DataGrid myDataGrid = (System.Windows.Forms.DataGrid) sender;
				hti = myDataGrid.HitTest(e.X, e.Y);
			}
		}

		private void Delete_Click(object sender, System.EventArgs e)
		{
			// hti.Row is -1 when the click was not on a row, and then nothing is removed.
			int i = hti.Row;
			
			timer1.Stop();
			timer1.Enabled=false;
			if(i!=-1)
			{
				// The row was added without AcceptChanges, so Delete removes it from the table at
				// once and the rows below move up by one, matching the array shift that follows.
				dt1.Rows[i].Delete();

                // Example: with nCntr 4, deleting row 1 copies slots 2 and 3 down to 1 and 2; slot
                // 3 keeps an old copy that the reduced nCntr excludes.
                for (; i < (nCntr-1); i++)
                {
                    objPerfRow[i] = objPerfRow[i + 1];
                    strMachineName[i] = strMachineName[i + 1];
                }
                nCntr--;
			}
			timer1.Start();
			timer1.Enabled=true;
		}

		private void Add_Click(object sender, System.EventArgs e)
		{
			System.Data.DataRow r;
			string strUser = null;
			string strPass = null;

            if (nCntr >= 5)
            {
                MessageBox.Show("This tool can only monitor upto 5 machines. Delete one from the list if you want to add more");
                return;
            }

			if(f2.ShowDialog(this)==System.Windows.Forms.DialogResult.OK)
			{
				// The name goes into slot nCntr before connecting; if the connection fails nCntr
				// is not advanced, so the next Add overwrites the slot.
				strMachineName[nCntr]=f2.MachineName.Text;
				strUser=f2.Userid.Text;
				strPass=f2.Password.Text;
			}
			else
				return;


            objPerfRow[nCntr] = new PerfRow(strMachineName[nCntr],strUser,strPass);
            // Connect returns 0 when the host cannot be reached or access is denied, and then no
            // row is added.
            if(objPerfRow[nCntr].Connect()==0)
            {
                MessageBox.Show("Unable to access machine. Please check user id and password");
                return;
            }
				

			// The new row is left empty for timer1_Tick to fill; refreshing the CurrencyManager
			// makes the grid show it now.
			r=dt1.NewRow();
			dt1.Rows.Add(r);
			((CurrencyManager)BindingContext[dt1]).Refresh();
			nCntr++;
			
		}

        private void Exit_Click(object sender, System.EventArgs e)
        {
            notifyIcon1.Visible = false;
            // bExiting must be set before Application.Exit so that Form1_Closing does not cancel
            // the close.
            bExiting = true;
            Application.Exit();
        }
		private void Form1_Closing(object sender, System.ComponentModel.CancelEventArgs e)
		{
			if(bExiting)
				return;
			// Unless Exit set bExiting, closing is cancelled and the window goes to the tray, so
			// the timer keeps monitoring in the background.
			e.Cancel=true;
			this.WindowState=System.Windows.Forms.FormWindowState.Minimized;
			this.Hide();
		}

        private void notifyIcon1_DoubleClick_1(object sender, System.EventArgs e)
        {
            Show();
            WindowState = System.Windows.Forms.FormWindowState.Normal;
        }

        private void SetAlerts_Click(object sender, System.EventArgs e)
        {
            if (f3.ShowDialog(this) == System.Windows.Forms.DialogResult.OK)
            {
                MessageBox.Show(f3.textBox1.Text);
                // Alerts are only checked while this box is ticked. Nothing changes unless all three
                // limits are whole numbers.
                int nCPU, nMem, nDisk;
                if (int.TryParse(f3.textBox1.Text, out nCPU) && int.TryParse(f3.textBox2.Text, out nMem)
                    && int.TryParse(f3.textBox3.Text, out nDisk))
                {
                    nAlert_CPU = nCPU;
                    nAlert_Mem = nMem;
                    nAlert_Disk = nDisk;
                    bAlert = f3.checkBox1.Checked;
                }
                else
                    MessageBox.Show("Please enter whole numbers for the alert limits");
            }           
        }
    }
}
