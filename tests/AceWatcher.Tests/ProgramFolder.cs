using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using Blue.Windows;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace AceWatcher.Tests
{
    /// <summary>
    /// A working folder like the program's (skins, firmware, XSL/, PRL/, settings pointing at
    /// 127.0.0.1), made current while a test runs, with a modem stand-in on a copy of
    /// stubs/modem-state.txt.
    /// </summary>
    public sealed class ProgramFolder : IDisposable
    {
        public const int ModemPort = 17111;
        /// <summary>
        /// Ends in a slash because the Modem.exe path is built by plain concatenation.
        /// </summary>
        public static readonly string Bin = Path.GetDirectoryName(typeof(ProgramFolder).Assembly.Location) + "/";
        /// <summary>
        /// A fresh GUID per instance keeps each test's files apart.
        /// </summary>
        public readonly string Root = Path.Combine(Path.GetTempPath(), "acewatcher-" + Guid.NewGuid().ToString("N"));
        public readonly string StatePath;
        private readonly string previous = Directory.GetCurrentDirectory();
        /// <summary>
        /// Every process started here, the modem included, is killed and awaited in Dispose.
        /// </summary>
        private readonly List<Process> processes = new List<Process>();
        private Process modem;

        public ProgramFolder()
        {
            Copy(Path.Combine(Bin, "Skins"), Path.Combine(Root, "Skins"));
            Copy(Path.Combine(Bin, "firmware"), Path.Combine(Root, "firmware"));
            Directory.CreateDirectory(Path.Combine(Root, "XSL"));
            Directory.CreateDirectory(Path.Combine(Root, "PRL"));
            StatePath = Path.Combine(Root, "modem-state.txt");
            File.Copy(Path.Combine(Bin, "modem-state.txt"), StatePath);
            File.WriteAllText(Path.Combine(Root, "settings.xml"), "<body><modemAddress>127.0.0.1</modemAddress></body>");
            Directory.SetCurrentDirectory(Root);
            // Set for the whole process, so any program started afterwards inherits it.
            Environment.SetEnvironmentVariable("ACEWATCHER_MODEM_PORT", ModemPort.ToString());
            modem = Start("mono", "\"" + Bin + "Modem.exe\" \"" + StatePath + "\" " + ModemPort);
            modem.StandardOutput.ReadLine();
        }

        public static void Copy(string from, string to)
        {
            Directory.CreateDirectory(to);
            // Existing files are overwritten; subfolders are handled by recursing.
            foreach (string file in Directory.GetFiles(from)) File.Copy(file, Path.Combine(to, Path.GetFileName(file)), true);
            foreach (string folder in Directory.GetDirectories(from)) Copy(folder, Path.Combine(to, Path.GetFileName(folder)));
        }

        public Process Start(string program, string arguments)
        {
            ProcessStartInfo info = new ProcessStartInfo(program, arguments);
            // Redirecting output requires UseShellExecute false; the modem's first line is read
            // through it.
            info.UseShellExecute = false;
            info.RedirectStandardOutput = true;
            Process process = Process.Start(info);
            processes.Add(process);
            return process;
        }

        /// <summary>Changes one value of the modem stand-in's state file, which it reads again.</summary>
        public void SetState(string key, string value)
        {
            List<string> lines = new List<string>(File.ReadAllLines(StatePath));
            // Matching on key plus "=" drops every line for "rate" without touching "rated=".
            lines.RemoveAll(line => line.StartsWith(key + "="));
            lines.Add(key + "=" + value);
            File.WriteAllLines(StatePath, lines.ToArray());
            // Moves the timestamp ahead of the clock by one second per line; with five lines it
            // reads now plus 5 s.
            File.SetLastWriteTimeUtc(StatePath, DateTime.UtcNow.AddSeconds(lines.Count));
        }

        public void StopModem()
        {
            modem.Kill();
            // The modem stays in the processes list; Dispose then finds it exited and only waits.
            modem.WaitForExit();
        }

        public void Dispose()
        {
            // Copied to a list because disposing a form removes it from OpenForms during the loop.
            foreach (Form form in Application.OpenForms.Cast<Form>().ToList())
            {
                StickyWindow.UnregisterExternalReferenceForm(form);
                form.Dispose();
            }
            foreach (Process process in processes)
            {
                if (!process.HasExited) process.Kill();
                process.WaitForExit();
            }
            Directory.SetCurrentDirectory(previous);
            // A folder still in use is left behind instead of failing the test.
            try { Directory.Delete(Root, true); } catch (IOException) { }
        }

        /// <summary>Pumps the form messages until the condition holds or the time runs out.</summary>
        public static bool WaitFor(Func<bool> condition, int seconds)
        {
            DateTime end = DateTime.Now.AddSeconds(seconds);
            while (!condition())
            {
                if (DateTime.Now > end) return false;
                // Without pumping messages, form events would never run and the condition could
                // never change.
                Application.DoEvents();
                Thread.Sleep(50);
            }
            return true;
        }

        public static T Get<T>(object target, string name)
        {
            // Looks only at the runtime type's own fields; an unknown name makes GetField return
            // null and GetValue throw.
            return (T)target.GetType().GetField(name, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public).GetValue(target);
        }

        public static object Call(object target, string name, params object[] args)
        {
            // Without BindingFlags.Public, a public method is not found and Invoke is called on
            // null.
            return target.GetType().GetMethod(name, BindingFlags.Instance | BindingFlags.NonPublic).Invoke(target, args);
        }

        /// <summary>Runs a handler of the form as its control would, with no arguments of note.</summary>
        public static void Raise(object target, string handler)
        {
            Call(target, handler, null, EventArgs.Empty);
        }

        public static T OpenForm<T>() where T : Form
        {
            // Returns the first open form of type T or a subclass, or null if none is open.
            foreach (Form form in Application.OpenForms) if (form is T) return (T)form;
            return null;
        }

        /// <summary>A main window shown and connected to the modem stand-in.</summary>
        public static FrmAceWatcher StartMain()
        {
            FrmAceWatcher main = new FrmAceWatcher();
            main.Show();
            // Fails the test if the label doesn't read "Modem answers" within 10 seconds.
            Assert.True(WaitFor(() => Get<Label>(main, "labelState").Text == "Modem answers", 10));
            return main;
        }
    }
}
