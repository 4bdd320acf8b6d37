/*
 * Shows a small fixed window that, on every timer tick, reads CPU clock, CPU usage and free RAM
 * and shows them as labels and UserProgressBar bars. Form1_Load creates the usage sampler, reads
 * the CPU name and total RAM once, and applies settings from settings.xml; Form1_Closed writes
 * those settings back. The tray icon's menu brings the window forward, toggles TopMost, opens an
 * About dialog or closes the form. The tick handler depends on m_usage and m_maxram, which are set
 * only in Form1_Load.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;

using MyTools;

namespace CPUClock
{
	public class Form1 : System.Windows.Forms.Form
	{
		private System.Windows.Forms.Timer timer1;
		private MyTools.UserProgressBar progressBar_clock;
		private System.Windows.Forms.Label label_clock;
		private System.Windows.Forms.Label label_usage;
		private MyTools.UserProgressBar progressBar_usage;
		private System.Windows.Forms.Label label_ramusage;
		private MyTools.UserProgressBar progressBar_ramusage;
		private System.Windows.Forms.Label label_ram;
		private System.Windows.Forms.Label label_cpuname;
		private System.Windows.Forms.NotifyIcon notifyIcon1;
		private System.Windows.Forms.MenuItem menuItem_show;
		private System.Windows.Forms.MenuItem menuItem1;
		private System.Windows.Forms.ContextMenu CrazyInfo;
		private System.Windows.Forms.MenuItem menuItem3;
		private System.Windows.Forms.MenuItem menuItem2;
		private System.Windows.Forms.MenuItem menuItem4;
		private System.Windows.Forms.Label label_cputemp;
		private System.Windows.Forms.Label label_cpufan;


		private MyTools.SystemUsage m_usage;
		/// <summary>
		/// Set once in Form1_Load; the tick treats it as the total RAM in bytes and uses it as the
		/// base for the RAM bar and percentage.
		/// </summary>
		private long m_maxram;		
		/// <summary>
		/// Read from settings in Form1_Load and written back in Form1_Closed, so the saved value is
		/// kept.
		/// </summary>
		private int m_maxcpufan;

		private TTime m_abouttime = new TTime();

		private MyTools.UserProgressBar progressBar_cputemp;
		private MyTools.UserProgressBar progressBar_cpufan;
		private System.Windows.Forms.Button button1;
		private System.ComponentModel.IContainer components;

		public Form1()
		{
			InitializeComponent();
		}

		/// <summary>
		/// 正在使用的资源。
		/// </summary>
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

		#region 组件设计器生成的代码
		/// <summary>
		/// 设计器支持所需的方法 - 不要使用代码编辑器修改
		/// 此方法的内容。
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(Form1));
			this.timer1 = new System.Windows.Forms.Timer(this.components);
			this.progressBar_clock = new MyTools.UserProgressBar();
			this.label_clock = new System.Windows.Forms.Label();
			this.label_usage = new System.Windows.Forms.Label();
			this.progressBar_usage = new MyTools.UserProgressBar();
			this.label_ramusage = new System.Windows.Forms.Label();
			this.progressBar_ramusage = new MyTools.UserProgressBar();
			this.label_ram = new System.Windows.Forms.Label();
			this.label_cpuname = new System.Windows.Forms.Label();
			this.notifyIcon1 = new System.Windows.Forms.NotifyIcon(this.components);
			this.CrazyInfo = new System.Windows.Forms.ContextMenu();
			this.menuItem_show = new System.Windows.Forms.MenuItem();
			this.menuItem2 = new System.Windows.Forms.MenuItem();
			this.menuItem4 = new System.Windows.Forms.MenuItem();
			this.menuItem3 = new System.Windows.Forms.MenuItem();
			this.menuItem1 = new System.Windows.Forms.MenuItem();
			this.label_cputemp = new System.Windows.Forms.Label();
			this.label_cpufan = new System.Windows.Forms.Label();
			this.progressBar_cputemp = new MyTools.UserProgressBar();
			this.progressBar_cpufan = new MyTools.UserProgressBar();
			this.button1 = new System.Windows.Forms.Button();
			this.SuspendLayout();
			// 
			// timer1
			// 
			this.timer1.Enabled = true;
			this.timer1.Interval = 1000;
			this.timer1.Tick += new System.EventHandler(this.timer1_Tick);
			// 
			// progressBar_clock
			// 
			this.progressBar_clock.Location = new System.Drawing.Point(4, 38);
			this.progressBar_clock.Name = "progressBar_clock";
			this.progressBar_clock.Size = new System.Drawing.Size(240, 13);
			this.progressBar_clock.TabIndex = 0;
			this.progressBar_clock.Value = 0;
			// 
			// label_clock
			// 
			this.label_clock.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.label_clock.Location = new System.Drawing.Point(6, 21);
			this.label_clock.Name = "label_clock";
			this.label_clock.Size = new System.Drawing.Size(240, 13);
			this.label_clock.TabIndex = 1;
			this.label_clock.Text = "CPU Clock";
			// 
			// label_usage
			// 
			this.label_usage.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.label_usage.Location = new System.Drawing.Point(6, 59);
			this.label_usage.Name = "label_usage";
			this.label_usage.Size = new System.Drawing.Size(234, 13);
			this.label_usage.TabIndex = 3;
			this.label_usage.Text = "CPU Usage";
			// 
			// progressBar_usage
			// 
			this.progressBar_usage.Location = new System.Drawing.Point(5, 76);
			this.progressBar_usage.Name = "progressBar_usage";
			this.progressBar_usage.Size = new System.Drawing.Size(240, 13);
			this.progressBar_usage.TabIndex = 2;
			this.progressBar_usage.Value = 0;
			// 
			// label_ramusage
			// 
			this.label_ramusage.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.label_ramusage.Location = new System.Drawing.Point(6, 114);
			this.label_ramusage.Name = "label_ramusage";
			this.label_ramusage.Size = new System.Drawing.Size(234, 13);
			this.label_ramusage.TabIndex = 5;
			this.label_ramusage.Text = "RAM Usage";
			// 
			// progressBar_ramusage
			// 
			this.progressBar_ramusage.Location = new System.Drawing.Point(5, 131);
			this.progressBar_ramusage.Name = "progressBar_ramusage";
			this.progressBar_ramusage.Size = new System.Drawing.Size(240, 13);
			this.progressBar_ramusage.TabIndex = 4;
			this.progressBar_ramusage.Value = 0;
			// 
			// label_ram
			// 
			this.label_ram.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.label_ram.Location = new System.Drawing.Point(6, 99);
			this.label_ram.Name = "label_ram";
			this.label_ram.Size = new System.Drawing.Size(234, 13);
			this.label_ram.TabIndex = 6;
			this.label_ram.Text = "RAM Usage";
			// 
			// label_cpuname
			// 
			this.label_cpuname.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.label_cpuname.Location = new System.Drawing.Point(6, 4);
			this.label_cpuname.Name = "label_cpuname";
			this.label_cpuname.Size = new System.Drawing.Size(240, 13);
			this.label_cpuname.TabIndex = 7;
			this.label_cpuname.Text = "CPU Clock";
			// 
			// notifyIcon1
			// 
			this.notifyIcon1.ContextMenu = this.CrazyInfo;
			this.notifyIcon1.Icon = ((System.Drawing.Icon)(resources.GetObject("notifyIcon1.Icon")));
			this.notifyIcon1.Text = "CrazyInfo";
			this.notifyIcon1.Visible = true;
			// 
			// CrazyInfo
			// 
			this.CrazyInfo.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
																					  this.menuItem_show,
																					  this.menuItem2,
																					  this.menuItem4,
																					  this.menuItem3,
																					  this.menuItem1});
			// 
			// menuItem_show
			// 
			this.menuItem_show.Index = 0;
			this.menuItem_show.Text = "CrazyInfo";
			this.menuItem_show.Click += new System.EventHandler(this.menuItem_show_Click);
			// 
			// menuItem2
			// 
			this.menuItem2.Index = 1;
			this.menuItem2.Text = "TopMost";
			this.menuItem2.Click += new System.EventHandler(this.menuItem2_Click);
			// 
			// menuItem4
			// 
			this.menuItem4.Index = 2;
			this.menuItem4.Text = "About";
			this.menuItem4.Click += new System.EventHandler(this.menuItem4_Click);
			// 
			// menuItem3
			// 
			this.menuItem3.Index = 3;
			this.menuItem3.Text = "-";
			// 
			// menuItem1
			// 
			this.menuItem1.Index = 4;
			this.menuItem1.Text = "Quit";
			this.menuItem1.Click += new System.EventHandler(this.menuItem1_Click);
			// 
			// label_cputemp
			// 
			this.label_cputemp.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.label_cputemp.Location = new System.Drawing.Point(7, 154);
			this.label_cputemp.Name = "label_cputemp";
			this.label_cputemp.Size = new System.Drawing.Size(228, 15);
			this.label_cputemp.TabIndex = 9;
			this.label_cputemp.Text = "label1";
			// 
			// label_cpufan
			// 
			this.label_cpufan.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.label_cpufan.Location = new System.Drawing.Point(7, 192);
			this.label_cpufan.Name = "label_cpufan";
			this.label_cpufan.Size = new System.Drawing.Size(228, 15);
			this.label_cpufan.TabIndex = 10;
			this.label_cpufan.Text = "label1";
			// 
			// progressBar_cputemp
			// 
			this.progressBar_cputemp.Location = new System.Drawing.Point(5, 172);
			this.progressBar_cputemp.Name = "progressBar_cputemp";
			this.progressBar_cputemp.Size = new System.Drawing.Size(240, 13);
			this.progressBar_cputemp.TabIndex = 11;
			this.progressBar_cputemp.Value = 0;
			// 
			// progressBar_cpufan
			// 
			this.progressBar_cpufan.Location = new System.Drawing.Point(5, 212);
			this.progressBar_cpufan.Name = "progressBar_cpufan";
			this.progressBar_cpufan.Size = new System.Drawing.Size(240, 13);
			this.progressBar_cpufan.TabIndex = 12;
			this.progressBar_cpufan.Value = 0;
			// 
			// button1
			// 
			this.button1.Location = new System.Drawing.Point(5, 231);
			this.button1.Name = "button1";
			this.button1.Size = new System.Drawing.Size(56, 21);
			this.button1.TabIndex = 13;
			this.button1.Text = "About";
			this.button1.UseVisualStyleBackColor = true;
			this.button1.Click += new System.EventHandler(this.button1_Click);
			// 
			// Form1
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.ClientSize = new System.Drawing.Size(250, 254);
			this.Controls.Add(this.button1);
			this.Controls.Add(this.progressBar_cpufan);
			this.Controls.Add(this.progressBar_cputemp);
			this.Controls.Add(this.label_cpufan);
			this.Controls.Add(this.label_cputemp);
			this.Controls.Add(this.label_cpuname);
			this.Controls.Add(this.label_ram);
			this.Controls.Add(this.label_ramusage);
			this.Controls.Add(this.progressBar_ramusage);
			this.Controls.Add(this.label_usage);
			this.Controls.Add(this.progressBar_usage);
			this.Controls.Add(this.label_clock);
			this.Controls.Add(this.progressBar_clock);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "Form1";
			this.Opacity = 0.9;
			this.ShowInTaskbar = false;
			this.Text = "blabla";
			this.Closed += new System.EventHandler(this.Form1_Closed);
			this.Load += new System.EventHandler(this.Form1_Load);
			this.MouseMove += new System.Windows.Forms.MouseEventHandler(this.Form1_MouseMove);
			this.ResumeLayout(false);

		}
		#endregion

		/// <summary>
		/// 应用程序的主入口点。
		/// </summary>
		[STAThread]
		static void Main() 
		{
			Application.EnableVisualStyles();
			Application.Run(new Form1());
		}

		private void timer1_Tick(object sender, System.EventArgs e)
		{
			//get current cpu speed
			int iClock = MyTools.SystemInfos.GetCurrentCPUSpeed();

			//set progressbar minimum and maximum
			progressBar_clock.Minimum = 0;
			// Set again on every tick; a clock reading above this maximum is drawn as a full bar,
			// because UserProgressBar clamps its value when it paints.
			progressBar_clock.Maximum = MyTools.SystemInfos.GetMaxCPUSpeed();
			//set progressbar value
			try {
				progressBar_clock.Value = iClock;
			} catch { }
			//display current cpu clock
			label_clock.Text = "CPU Clock: " + iClock + " MHz,  Core(s): " + System.Environment.ProcessorCount;
			

			//current cpu usage
			float fUsage = m_usage.getCurrentCpuUsageTotal();
			//set progressbar minimum and maximum
			progressBar_usage.Minimum = 0;
			progressBar_usage.Maximum = 100;
			try
			{
				//set progressbar value
				progressBar_usage.Value = (int)fUsage;
			}
			catch {}
			//display current cpu usage
			label_usage.Text = "CPU Usage System: " + fUsage.ToString("F2") + " %"; 
			

			// The 1024 factor puts free memory in m_maxram's unit, which the labels treat as
			// bytes.
			long iRamFree = MyTools.SystemInfos.GetFreePhysicalMemory()*1024;

			//set up and display ram usage
			progressBar_ramusage.Minimum = 0;
			// The bar works in units of 1024 bytes so that the range fits an int. For example,
			// m_maxram = 8589934592 gives Maximum 8388608.
			progressBar_ramusage.Maximum = (int)(m_maxram/1024);

			try
			{
				// Used RAM is total minus free. With 2147483648 free in the example above, the
				// value is 8388608 - 2097152 = 6291456.
				progressBar_ramusage.Value = (int)(m_maxram/1024 - iRamFree/1024);
			}
			catch {}

			// With the same numbers, 100 - 2147483648 / 8589934592 * 100 = 75, so the label shows
			// 6144.00 MB and 75.00 %.
			float iPersent = 100 - ((float)iRamFree / (float)m_maxram * 100);
			label_ramusage.Text = "Used RAM: " + ((m_maxram-iRamFree) / (1024.0f*1024.0f)).ToString("F2")+ " MB    " + iPersent.ToString("F2") +" %"; 

			this.Text = MyTools.SET.Name + "  Time: " +System.DateTime.Now.ToLongTimeString();
		}

		private void Form1_Load(object sender, System.EventArgs e)
		{
			//start time
			m_abouttime.Start();


			//usage
			m_usage = new MyTools.SystemUsage();

			label_cpuname.Text = MyTools.SystemInfos.GetCPUName();

			m_maxram = MyTools.SystemInfos.GetAvailablePhysicalMemory();

			label_ram.Text = "Available RAM: " + (m_maxram / (1024.0*1024.0)).ToString() + " MB";

			MyTools.ReadXML xml = new ReadXML("settings.xml");
			// Each read supplies a default that is used when the key is absent, so the app starts
			// with default settings when there is no saved file.
			m_maxcpufan = xml.ReadInt("MAX_CPU_FAN",4000);
			this.timer1.Interval = xml.ReadInt("REFRESH_INTERVAL_MS",1000);
			this.TopMost = xml.ReadBool("WINDOW_TOPMOST", false);
			Point p = xml.ReadPoint("WINDOW_POSITION",new Point(-1,-1));
			// (-1, -1) marks "no saved position", so the form keeps its default placement.
			if(p.X != -1 || p.Y != -1)
				this.Location = p;
			// The setting is stored as a whole percentage, so 90 becomes an opacity of 0.9.
			// Form1_Closed multiplies back and rounds, so the value survives a save and reload.
			this.Opacity = ((float)xml.ReadInt("WINDOW_OPACITY",90))/100.0f;
			// Keeps the menu check mark in step with the TopMost value that was loaded.
			this.menuItem2.Checked = this.TopMost;

			this.label_cputemp.Visible = false;
			this.progressBar_cputemp.Visible = false;
			this.label_cpufan.Visible = false;
			this.progressBar_cpufan.Visible = false;
			// The temperature and fan rows take up the bottom 80 pixels above the button, so
			// hiding them and shrinking by 80 pixels turns a client height of 254 into 174 with no
			// gap.
			this.ClientSize = new Size(this.ClientSize.Width,this.ClientSize.Height - 80);
			// Moves the button up by the same 80 pixels (231 to 151) so it stays inside the
			// smaller client area.
			this.button1.Location = new Point(button1.Location.X,button1.Location.Y - 80);
		}

		private void Form1_Closed(object sender, System.EventArgs e)
		{
			MyTools.WriteXML xml = new WriteXML("settings.xml");
			xml.Write("REFRESH_INTERVAL_MS",this.timer1.Interval);
			xml.Write("MAX_CPU_FAN",m_maxcpufan);
			xml.Write("WINDOW_TOPMOST",this.TopMost);
			xml.Write("WINDOW_POSITION",this.Location);
			// Opacity is stored as an int percentage to match the ReadInt in Form1_Load.
			xml.Write("WINDOW_OPACITY",(int)Math.Round(this.Opacity*100));

			xml.Close();
			// Hidden here, or Mono removes the icon in its finalizer after the X connection is gone.
			this.notifyIcon1.Visible = false;
		}

		private void Form1_MouseMove(object sender, System.Windows.Forms.MouseEventArgs e)
		{
			this.ClientRectangle.Contains(this.PointToClient(Control.MousePosition));
		}

		private void panel_about_DoubleClick(object sender, System.EventArgs e)
		{
			try
			{
				System.Diagnostics.Process.Start("http://www.vendor-site.example");
			}
			catch{}
		}

		private void menuItem1_Click(object sender, System.EventArgs e)
		{	
			// Closing the main form ends Application.Run and, unlike Application.Exit under Mono,
			// raises Closed, so Form1_Closed saves the settings.
			this.Close();
		}

		private void menuItem_show_Click(object sender, System.EventArgs e)
		{
			// Raising TopMost briefly brings the window forward; DoEvents and the pause let that
			// take effect before the earlier setting returns, and Activate raises the window
			// where the window manager ignores the TopMost toggle (Mono).
			bool topmost = this.TopMost;
			this.TopMost = true;
			Application.DoEvents();
			System.Threading.Thread.Sleep(100);
			this.TopMost = topmost;
			this.Activate();
		}

		private void menuItem2_Click(object sender, System.EventArgs e)
		{
			// Form1_Closed saves the toggled value, so the next start restores it.
			this.TopMost = !this.TopMost;
			this.menuItem2.Checked = this.TopMost;
		}

		private void menuItem4_Click(object sender, System.EventArgs e)
		{
			LordaVo.Info.About info = new LordaVo.Info.About();
			info.ProgramName = SET.Name;
			info.ProgramVersion = SET.Version;
			info.Show_CheckForUpdatesButton = true;
			info.Show_SystemInfoButton = true;
			info.IsFreeware = true;
			info.ShowDialog();
		}

		private void button1_Click(object sender, System.EventArgs e)
		{			
			LordaVo.Info.About info = new LordaVo.Info.About();
			info.ProgramName = SET.Name;
			info.ProgramVersion = SET.Version;
			info.Show_CheckForUpdatesButton = true;
			info.Show_SystemInfoButton = true;
			info.IsFreeware = true;
			info.ShowDialog();
		}
	}
}
