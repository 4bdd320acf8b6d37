/*
 * Helpers shared by the CPUClock tests. They give each test a fresh temporary folder as the
 * current directory, show a Form1 and let its messages and timer ticks run for a set time. They
 * then read a control's text by name or a private field by reflection.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;

namespace CPUClock.Tests
{
    /// <summary>
    /// Shows Form1 as Main does, in a folder of its own for settings.xml, and reads its parts.
    /// </summary>
    static class Ui
    {
        public static string NewFolder()
        {
            string dir = Path.Combine(Path.GetTempPath(), "cpuclock-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(dir);
            // Form1 reads and writes settings.xml in the current directory, as the quit test
            // shows, so this keeps each test's settings apart.
            Environment.CurrentDirectory = dir;
            return dir;
        }

        public static Form1 Show(int ms)
        {
            Form1 f = new Form1();
            f.Show();
            // Without pumping, the form's timer never ticks and its labels stay as first laid out.
            Pump(ms);
            return f;
        }

        public static void Pump(int ms)
        {
            Stopwatch sw = Stopwatch.StartNew();
            while (sw.ElapsedMilliseconds < ms)
            {
                Application.DoEvents();
                Thread.Sleep(10);
            }
        }

        public static string Text(Form f, string name)
        {
            // Searches only direct children of the form; if no control has that name, indexing the
            // empty result throws.
            return f.Controls.Find(name, false)[0].Text;
        }

        public static T Field<T>(object o, string name)
        {
            // Only private instance fields are found; if the name matches none, GetField returns
            // null and the call throws a NullReferenceException.
            return (T)o.GetType().GetField(name, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(o);
        }
    }
}
