using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using Xunit;

// The tests share Form1.settings, Actions.path and the working folder.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace TheBlackHeart.Tests
{
    /// <summary>
    /// A copy of the stand-in game folder (stubs/game) in a temporary folder, made the working
    /// folder with Actions.path built from it as the launcher does, and Form1 shown in it.
    /// </summary>
    public class GameFolder : IDisposable
    {
        public readonly string Dir = Path.Combine(Path.GetTempPath(), "tbh-" + Guid.NewGuid().ToString("N"));
        public Form1 Form;
        private readonly Dictionary<string, string[]> tables = new Dictionary<string, string[]>();

        public GameFolder()
        {
            Run("cp", "-r \"" + Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "../../../../stubs/game") + "\" \"" + Dir + "\"");
            Directory.SetCurrentDirectory(Dir);
            Actions.path = Directory.GetCurrentDirectory() + @"\";
        }

        public void Show()
        {
            Form = new Form1();
            Form.Show();
        }

        public T Find<T>(string name) where T : Control
        {
            return (T)Form.Controls.Find(name, true)[0];
        }

        public void Click(string name)
        {
            Find<Button>(name).PerformClick();
        }

        /// <summary>Types each code into the Unlock tab's box and presses Unlock!; returns the boxes shown.</summary>
        public List<string> Unlock(params string[] codes)
        {
            Click("button4");
            return Boxes(delegate
            {
                foreach (string code in codes)
                {
                    Find<TextBox>("text_unlock").Text = code;
                    Click("button_unlock");
                }
            });
        }

        /// <summary>Points the first entries of one of Actions' private hash tables at the tests' own codes.</summary>
        public void Point(string table, params string[] codes)
        {
            FieldInfo field = typeof(Actions).GetField(table, BindingFlags.NonPublic | BindingFlags.Static);
            string[] hashes = (string[])field.GetValue(null);
            tables[table] = hashes;
            hashes = (string[])hashes.Clone();
            for (int i = 0; i < codes.Length; i++)
                hashes[i] = Actions.SHA1(codes[i]);
            field.SetValue(null, hashes);
        }

        /// <summary>Runs the action and closes each message box it shows from a timer that ticks in
        /// the box's modal loop; returns each box as "caption: text".</summary>
        public static List<string> Boxes(Action action)
        {
            Type boxType = typeof(MessageBox).GetNestedType("MessageBoxForm", BindingFlags.NonPublic);
            List<string> seen = new List<string>();
            System.Windows.Forms.Timer timer = new System.Windows.Forms.Timer { Interval = 100 };
            timer.Tick += delegate
            {
                foreach (Form box in Application.OpenForms.Cast<Form>().ToList())
                    if (box.GetType() == boxType)
                    {
                        seen.Add(box.Text + ": " + boxType.GetField("msgbox_text", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(box));
                        box.Close();
                    }
            };
            timer.Start();
            try { action(); }
            finally { timer.Dispose(); }
            return seen;
        }

        /// <summary>Writes a shell script with its run bit set, for Mono to start.</summary>
        public void Script(string file, string body)
        {
            File.WriteAllText(file, "#!/bin/sh\n" + body + "\n");
            Run("chmod", "+x " + file);
        }

        public static void Run(string file, string args)
        {
            using (Process p = Process.Start(new ProcessStartInfo(file, args) { UseShellExecute = false }))
            {
                p.WaitForExit();
                Assert.Equal(0, p.ExitCode);
            }
        }

        /// <summary>Waits, up to ten seconds, for a file that a process started without waiting writes.</summary>
        public static string WaitFor(string file)
        {
            for (int i = 0; i < 100 && !(File.Exists(file) && new FileInfo(file).Length > 0); i++)
                Thread.Sleep(100);
            return File.ReadAllText(file);
        }

        public void Dispose()
        {
            if (Form != null) Form.Dispose();
            foreach (KeyValuePair<string, string[]> table in tables)
                typeof(Actions).GetField(table.Key, BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, table.Value);
            Directory.SetCurrentDirectory(Path.GetTempPath());
            Directory.Delete(Dir, true);
        }
    }
}
