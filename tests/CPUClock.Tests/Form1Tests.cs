using System;
using System.Windows.Forms;
using Xunit;

namespace CPUClock.Tests
{
    public class Form1Tests
    {
        [Fact]
        public void ShownFormFillsItsLabelsAndTitleOnATick()
        {
            Ui.NewFolder();
            Form1 f = Ui.Show(1600);
            try
            {
                Assert.StartsWith("CPU Clock: ", Ui.Text(f, "label_clock"));
                Assert.EndsWith("Core(s): " + Environment.ProcessorCount, Ui.Text(f, "label_clock"));
                Assert.StartsWith("CPU Usage System: ", Ui.Text(f, "label_usage"));
                Assert.StartsWith("Available RAM: ", Ui.Text(f, "label_ram"));
                Assert.StartsWith("Used RAM: ", Ui.Text(f, "label_ramusage"));
                Assert.StartsWith("CrazyInfo  Time: ", f.Text);

                // Readings of this machine: installed RAM, and the used share of it.
                string[] ram = Ui.Text(f, "label_ram").Split(' ');
                Assert.True(double.Parse(ram[2]) > 0);
                string[] used = Ui.Text(f, "label_ramusage").Split(new char[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
                double percent = double.Parse(used[4]);
                Assert.InRange(percent, 0.01, 99.99);
            }
            finally
            {
                f.Dispose();
            }
        }

        [Fact]
        public void AboutButtonOpensTheDialogWithNameAndVersion()
        {
            Ui.NewFolder();
            Form1 f = Ui.Show(200);
            string shown = null;
            Timer t = new Timer();
            t.Interval = 300;
            t.Tick += delegate
            {
                foreach (Form open in Application.OpenForms)
                {
                    if (open is LordaVo.Info.About)
                    {
                        t.Stop();
                        shown = Ui.Text(open, "label_program");
                        open.Close();
                        return;
                    }
                }
            };
            t.Start();
            try
            {
                ((Button)f.Controls.Find("button1", false)[0]).PerformClick();
                Assert.Equal("CrazyInfo 1.4", shown);
            }
            finally
            {
                t.Dispose();
                f.Dispose();
            }
        }
    }
}
