using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Threading;
using Xunit;

namespace DownloadSystem.Tests
{
    public class ProgramTests : IDisposable
    {
        private readonly string tmp = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N"))).FullName;

        public void Dispose()
        {
            Directory.Delete(tmp, true);
        }

        // A copy of sleep under the given name, so that it shows under that process name. It ignores
        // the close request (SIGTERM under Mono), so only a kill ends it.
        private Process StartNamed(string name)
        {
            string path = Path.Combine(Directory.CreateDirectory(Path.Combine(tmp, "bin")).FullName, name);
            File.Copy("/bin/sleep", path, true);
            Process p = Process.Start(new ProcessStartInfo("sh", "-c 'trap \"\" TERM; exec \"" + path + "\" 60'") { UseShellExecute = false });
            Within(() => File.ReadAllText("/proc/" + p.Id + "/cmdline").StartsWith(path));
            return p;
        }

        // The built exe with libuser32.so beside it, started as a user starts it; with the install
        // marker beside it, it is in the install folder.
        private Process StartExe(string home, bool install)
        {
            string dir = Directory.CreateDirectory(Path.Combine(tmp, "app")).FullName;
            string built = Path.GetDirectoryName(typeof(Program).Assembly.Location);
            foreach (string name in new[] { "DownloadSystem.exe", "libuser32.so" })
            {
                File.Copy(Path.Combine(built, name), Path.Combine(dir, name), true);
            }
            if (install) File.WriteAllText(Path.Combine(dir, "prirabex.exe"), "");
            var psi = new ProcessStartInfo("mono", "\"" + Path.Combine(dir, "DownloadSystem.exe") + "\"") { UseShellExecute = false };
            psi.EnvironmentVariables["MONO_IOMAP"] = "all";
            psi.EnvironmentVariables["HOME"] = home;
            psi.EnvironmentVariables["XDG_DESKTOP_DIR"] = Path.Combine(home, "OneDrive", "Desktop");
            return Process.Start(psi);
        }

        // Processes whose command line names a path under the given folder.
        private static int[] Running(string dir)
        {
            return Directory.GetDirectories("/proc").Select(d =>
            {
                int id;
                try { return int.TryParse(Path.GetFileName(d), out id) && File.ReadAllText(d + "/cmdline").Contains(dir) ? id : 0; }
                catch (IOException) { return 0; }
            }).Where(id => id > 0).ToArray();
        }

        // Ends a process that the test started, and waits until it is gone.
        private static void End(Process p)
        {
            if (!p.HasExited) p.Kill();
            p.WaitForExit();
        }

        // Waits up to ten seconds for the condition.
        private static bool Within(Func<bool> done)
        {
            for (int i = 0; i < 100 && !done(); i++) Thread.Sleep(100);
            return done();
        }

        [Fact]
        public void CloseSuiteProcessesEndsListedProcessesOnly()
        {
            // Case and spaces are ignored, and a name that holds a suite name counts.
            Process suite = StartNamed("my Tano Base");
            Process other = StartNamed("sleeper");
            try
            {
                Program.CloseSuiteProcesses();
                Assert.True(suite.WaitForExit(5000));
                Assert.False(other.WaitForExit(500));
            }
            finally
            {
                End(suite);
                End(other);
            }
        }

        [Fact]
        public void NormalStartEndsOlderCopiesAndSuiteThenOpensMainWindow()
        {
            Process older = StartNamed("DownloadSystem");
            Process suite = StartNamed("STEP2INSTALL");
            Process app = StartExe(Path.Combine(tmp, "home"), false);
            try
            {
                Assert.True(older.WaitForExit(20000));
                Assert.True(suite.WaitForExit(20000));
                Assert.False(app.WaitForExit(3000));
            }
            finally
            {
                End(older);
                End(suite);
                End(app);
            }
        }

        [Fact]
        public void StartFromInstallFolderCopiesToDesktopAndStartsTheCopy()
        {
            string home = Path.Combine(tmp, "home");
            Process app = StartExe(home, true);
            string desktop = Path.Combine(home, "Desktop");
            try
            {
                Assert.True(app.WaitForExit(20000));
                Assert.True(File.Exists(Path.Combine(desktop, "DownloadSystem.exe")));
                // The copy shows under its own path once it has replaced the starter's image.
                Assert.True(Within(() => Running(desktop).Length > 0));
            }
            finally
            {
                End(app);
                // The copy is not this test's child: it is ended by its id, and waited for in /proc.
                foreach (int id in Running(desktop)) Process.GetProcessById(id).Kill();
                Within(() => Running(desktop).Length == 0);
            }
        }
    }
}
