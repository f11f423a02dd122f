using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Net;
using System.Reflection;
using System.Windows.Forms;
using PerfGrid;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Rmon.Tests
{
    /// <summary>Drives Form1 as the program joins it: its menu handlers, timer and dialogs.</summary>
    public class Form1Tests : IDisposable
    {
        private readonly Form1 form = new Form1();
        /// <summary>The texts of the message boxes that the form showed.</summary>
        private readonly List<string> messages = new List<string>();

        public Form1Tests()
        {
            form.Show();
        }

        public void Dispose()
        {
            // As Exit does: under Mono a tray icon disposed while shown keeps the process alive.
            Field<NotifyIcon>("notifyIcon1").Visible = false;
            form.Dispose();
        }

        private T Field<T>(string name)
        {
            return (T)typeof(Form1).GetField(name, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(form);
        }

        private void Call(string handler, EventArgs args = null, object sender = null)
        {
            typeof(Form1).GetMethod(handler, BindingFlags.NonPublic | BindingFlags.Instance)
                .Invoke(form, new object[] { sender ?? form, args ?? EventArgs.Empty });
        }

        /// <summary>Calls a menu handler; each modal dialog it opens is filled by the next answer
        /// and closed with OK, and a message box's text is kept in messages.</summary>
        private void Menu(string handler, params Action<Form>[] answers)
        {
            var queue = new Queue<Action<Form>>(answers);
            using (var timer = new Timer { Interval = 50 })
            {
                timer.Tick += (s, e) =>
                {
                    Form dialog = Application.OpenForms.Cast<Form>().FirstOrDefault(f => f.Modal && f.Visible);
                    if (dialog == null)
                        return;
                    FieldInfo text = dialog.GetType().GetField("msgbox_text", BindingFlags.NonPublic | BindingFlags.Instance);
                    if (text != null)
                        messages.Add((string)text.GetValue(dialog));
                    else
                        queue.Dequeue()(dialog);
                    dialog.DialogResult = DialogResult.OK;
                };
                timer.Start();
                Call(handler);
            }
        }

        private void AddHost(string host)
        {
            Menu("Add_Click", f => ((Form2)f).MachineName.Text = host);
        }

        private DataTable Rows
        {
            get { return Field<DataTable>("dt1"); }
        }

        [Fact]
        public void StartShowsTheFiveColumnsAndTheTrayIcon()
        {
            Assert.Equal(new[] { "Host", "CPU %", "Avaliable Memory (MB)", "Disk %", "Remote Operating System" },
                Rows.Columns.Cast<DataColumn>().Select(c => c.ColumnName));
            Assert.NotNull(Field<NotifyIcon>("notifyIcon1").Icon);
        }

        [Fact]
        public void CloseHidesAndTheTrayIconShowsAgain()
        {
            form.Close();
            Assert.False(form.Visible);
            Assert.False(form.IsDisposed);
            Call("notifyIcon1_DoubleClick_1");
            Assert.True(form.Visible);
            Assert.Equal(FormWindowState.Normal, form.WindowState);
        }

        [Fact]
        public void ExitLetsTheCloseThrough()
        {
            Call("Exit_Click");
            form.Close();
            Assert.True(form.IsDisposed);
        }

        [Fact]
        public void AddTakesThisMachineAndRefusesOthersAndASixth()
        {
            AddHost(Dns.GetHostName());
            Assert.Equal(1, Rows.Rows.Count);
            Assert.Empty(messages);

            AddHost("no-such-host.invalid");
            Assert.Equal(1, Rows.Rows.Count);
            Assert.Equal("Unable to access machine. Please check user id and password", messages.Single());

            foreach (string host in new[] { "localhost", Dns.GetHostName().ToUpper(), "LocalHost", "127.0.0.1" })
                AddHost(host);
            Menu("Add_Click");
            Assert.Equal(5, Rows.Rows.Count);
            Assert.StartsWith("This tool can only monitor upto 5 machines", messages.Last());
        }

        [Fact]
        public void TickFillsTheRowWithThisMachinesFigures()
        {
            AddHost(Dns.GetHostName());
            Call("timer1_Tick");
            object[] row = Rows.Rows[0].ItemArray;
            Assert.Equal(Dns.GetHostName(), row[0]);
            Assert.Matches(@"^\d{1,3}\.\d\d$", (string)row[1]);
            Assert.InRange(double.Parse((string)row[1]), 0, 100);
            Assert.InRange(long.Parse((string)row[2]), 1, long.MaxValue);
            Assert.Matches(@"^[\d,]+\.\d\d$", (string)row[3]);
            string os = System.IO.File.ReadLines("/etc/os-release").First(l => l.StartsWith("PRETTY_NAME="));
            Assert.Equal(os.Substring(12).Trim('"'), row[4]);
        }

        [Fact]
        public void DeleteRemovesTheRightClickedRowAndTheNextMovesUp()
        {
            AddHost(Dns.GetHostName());
            AddHost("localhost");
            Call("dataGrid1_MouseDown", new MouseEventArgs(MouseButtons.Right, 1, 60, 30, 0), Field<DataGrid>("dataGrid1"));
            Menu("Delete_Click");
            Call("timer1_Tick");
            Assert.Equal(1, Rows.Rows.Count);
            Assert.Equal("localhost", Rows.Rows[0][0]);
        }

        [Fact]
        public void AlertsShowTheWindowWithTheRowSelectedOnlyWhenTicked()
        {
            AddHost(Dns.GetHostName());
            foreach (bool on in new[] { false, true })
            {
                Menu("SetAlerts_Click", f =>
                {
                    var alerts = (Form3)f;
                    alerts.textBox2.Text = int.MaxValue.ToString();
                    alerts.checkBox1.Checked = on;
                });
                form.Close();
                Call("timer1_Tick");
                Assert.Equal(on, form.Visible);
            }
            Assert.True(Field<DataGrid>("dataGrid1").IsSelected(0));

            Menu("SetAlerts_Click", f => { ((Form3)f).textBox1.Text = ""; ((Form3)f).checkBox1.Checked = false; });
            Assert.Equal("Please enter whole numbers for the alert limits", messages.Last());
            Assert.True(form.bAlert);
        }
    }
}
