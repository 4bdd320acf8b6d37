// Stand-in for the maker's About dialog, which is a library of its own that can't be had here.
// Compiled into CPUClock with only the members Form1 uses: a modal Form with the program's name
// and version, an OK button, and the two optional buttons.
using System;
using System.Drawing;
using System.Windows.Forms;

namespace LordaVo.Info
{
	public class About : Form
	{
		public string ProgramName = "";
		public string ProgramVersion = "";
		public bool Show_CheckForUpdatesButton;
		public bool Show_SystemInfoButton;
		public bool IsFreeware;

		private Label label_program = new Label();
		private Label label_freeware = new Label();
		private Button button_updates = new Button();
		private Button button_sysinfo = new Button();
		private Button button_ok = new Button();

		public About()
		{
			this.Text = "About";
			this.FormBorderStyle = FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.StartPosition = FormStartPosition.CenterParent;
			this.ClientSize = new Size(260, 110);
			this.label_program.Name = "label_program";
			this.label_program.SetBounds(10, 10, 240, 20);
			this.label_freeware.Name = "label_freeware";
			this.label_freeware.SetBounds(10, 35, 240, 20);
			this.label_freeware.Text = "Freeware";
			this.button_updates.Name = "button_updates";
			this.button_updates.SetBounds(10, 75, 85, 25);
			this.button_updates.Text = "Updates";
			this.button_updates.Click += new EventHandler(this.button_updates_Click);
			this.button_sysinfo.Name = "button_sysinfo";
			this.button_sysinfo.SetBounds(100, 75, 85, 25);
			this.button_sysinfo.Text = "System Info";
			this.button_sysinfo.Click += new EventHandler(this.button_sysinfo_Click);
			this.button_ok.Name = "button_ok";
			this.button_ok.SetBounds(190, 75, 60, 25);
			this.button_ok.Text = "OK";
			this.button_ok.DialogResult = DialogResult.OK;
			this.AcceptButton = this.button_ok;
			this.Controls.AddRange(new Control[] { button_ok, label_program, label_freeware, button_updates, button_sysinfo });
		}

		/// <summary>
		/// The fields are set after construction, so the texts and buttons follow them here.
		/// </summary>
		protected override void OnLoad(EventArgs e)
		{
			this.Text = "About " + ProgramName;
			this.label_program.Text = ProgramName + " " + ProgramVersion;
			this.label_freeware.Visible = IsFreeware;
			this.button_updates.Visible = Show_CheckForUpdatesButton;
			this.button_sysinfo.Visible = Show_SystemInfoButton;
			base.OnLoad(e);
		}

		private void button_updates_Click(object sender, EventArgs e)
		{
			MessageBox.Show(this, "There is no update server here.", this.Text);
		}

		private void button_sysinfo_Click(object sender, EventArgs e)
		{
			MessageBox.Show(this, "OS: " + Environment.OSVersion + "\nProcessors: " + Environment.ProcessorCount, this.Text);
		}
	}
}
