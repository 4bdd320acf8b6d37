/*
 * xUnit tests of the CPUClock main form. Each test switches to a new folder, shows Form1 through
 * Ui and pumps messages so the form's timer can tick. It then checks label texts, the title, saved
 * settings and private fields, and disposes the form in a finally block.
 */
using System;
using System.Windows.Forms;
using MyTools;
using Xunit;

namespace CPUClock.Tests
{
    public class Form1Tests
    {
        [Fact]
        public void ShownFormFillsItsLabelsAndTitleOnATick()
        {
            Ui.NewFolder();
            // Pumping for 1600 ms outlasts the default 1000 ms timer interval, so at least one
            // tick has filled the labels.
            Form1 f = Ui.Show(1600);
            try
            {
                Assert.StartsWith("CPU Clock: ", Ui.Text(f, "label_clock"));
                Assert.EndsWith("Core(s): " + Environment.ProcessorCount, Ui.Text(f, "label_clock"));
                Assert.StartsWith("CPU Usage System: ", Ui.Text(f, "label_usage"));
                Assert.StartsWith("Available RAM: ", Ui.Text(f, "label_ram"));
                Assert.StartsWith("Used RAM: ", Ui.Text(f, "label_ramusage"));
                Assert.StartsWith(SET.Name + "  Time: ", f.Text);

                // Readings of this machine: installed RAM, and the used share of it.
                string[] ram = Ui.Text(f, "label_ram").Split(' ');
                // The third space-separated word of the RAM label is the installed amount.
                Assert.True(double.Parse(ram[2]) > 0);
                // Empty entries are dropped because of repeated spaces; the fifth remaining word
                // is the used percentage.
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
            // A WinForms timer ticks on the UI thread, which the modal About dialog's own message
            // loop keeps running. The timer can therefore find that dialog, read it and close it;
            // without it, PerformClick would not return.
            Timer t = new Timer();
            t.Interval = 300;
            t.Tick += delegate
            {
                foreach (Form open in Application.OpenForms)
                {
                    if (open is LordaVo.Info.About)
                    {
                        t.Stop();
                        // The label is read before Close, while the dialog still exists.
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
                // PerformClick returns only once the dialog has closed, so shown has been set by
                // then.
                Assert.Equal(SET.Name + " " + SET.Version, shown);
            }
            finally
            {
                t.Dispose();
                f.Dispose();
            }
        }

        [Fact]
        public void TopMostAndPositionCarryOverAfterQuit()
        {
            string dir = Ui.NewFolder();
            Form1 f = Ui.Show(200);
            // This menu item turns TopMost on, as the checks on the second form confirm.
            Ui.Field<MenuItem>(f, "menuItem2").PerformClick();
            System.Drawing.Point where = new System.Drawing.Point(123, 77);
            f.Location = where;
            // Quitting disposes the form, hides its tray icon and saves settings.xml in the
            // current folder.
            Ui.Field<MenuItem>(f, "menuItem1").PerformClick();
            Assert.True(f.IsDisposed);
            Assert.False(Ui.Field<NotifyIcon>(f, "notifyIcon1").Visible);

            ReadXML xml = new ReadXML(System.IO.Path.Combine(dir, "settings.xml"));
            Assert.True(xml.ReadBool("WINDOW_TOPMOST", false));
            // The opacity and interval were never changed, so their defaults of 90 and 1000 are
            // what got saved.
            Assert.Equal(90, xml.ReadInt("WINDOW_OPACITY", 0));
            Assert.Equal(1000, xml.ReadInt("REFRESH_INTERVAL_MS", 0));

            // The second form reads the file the first one saved, so TopMost, the checked menu
            // item and the location carry over.
            Form1 g = Ui.Show(200);
            try
            {
                Assert.True(g.TopMost);
                Assert.True(Ui.Field<MenuItem>(g, "menuItem2").Checked);
                Assert.Equal(where, g.Location);
            }
            finally
            {
                g.Dispose();
            }
        }

        /// <summary>
        /// Three cases are tested: no file, a file whose elements are all empty, and a file with an
        /// interval and an opacity but no TopMost element.
        /// </summary>
        [Theory]
        [InlineData(null)]
        [InlineData("<Datas><REFRESH_INTERVAL_MS></REFRESH_INTERVAL_MS><WINDOW_TOPMOST/><WINDOW_OPACITY></WINDOW_OPACITY></Datas>")]
        [InlineData("<Datas><REFRESH_INTERVAL_MS>2000</REFRESH_INTERVAL_MS><WINDOW_OPACITY>70</WINDOW_OPACITY></Datas>")]
        public void SettingsFileOrItsDefaultsAreRead(string settings)
        {
            string dir = Ui.NewFolder();
            if (settings != null)
                System.IO.File.WriteAllText(System.IO.Path.Combine(dir, "settings.xml"), settings);
            Form1 f = Ui.Show(200);
            try
            {
                // Only the third case contains "2000"; the other two must fall back to the
                // defaults.
                bool given = settings != null && settings.Contains("2000");
                Assert.Equal(given ? 2000 : 1000, Ui.Field<Timer>(f, "timer1").Interval);
                // An opacity of 70 shows as 0.7 and the default of 90 as 0.9, compared to two
                // decimal places.
                Assert.Equal(given ? 0.7 : 0.9, f.Opacity, 2);
                Assert.False(f.TopMost);
            }
            finally
            {
                f.Dispose();
            }
        }
    }
}
