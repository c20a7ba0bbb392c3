/*
 * Entry point that ends other running copies of this executable and asks a window titled
 * "TANOMIDDLE" to close. It then kills processes whose names match a fixed list. If the
 * executable's path contains C:\PRIRABEX202, or prirabex.exe sits beside it, it copies itself to
 * the desktop, starts that copy and exits. Otherwise it runs FrmMain.
 */
using System;
using System.Diagnostics;
using System.Runtime.InteropServices;
using System.IO;
using System.Windows.Forms;

namespace DownloadSystem
{
    public static class Program
    {
        /// <summary>
        /// Win32 message that asks a window to close. It is posted, so the sender does not wait for
        /// it to be handled.
        /// </summary>
        public const uint WM_CLOSE = 0x0010;
        [DllImport("user32.dll")]
        public static extern int PostMessage(IntPtr hWnd, uint Msg, IntPtr wParam, IntPtr lParam);
        [DllImport("user32.dll", SetLastError = true, CharSet = CharSet.Auto)]
        public static extern IntPtr FindWindow(string lpClassName, string lpWindowName);
        public static bool isVeltanex = false;
        [STAThread]
        static void Main()
        {
            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);

            //--StartUpChk--
            System.Diagnostics.Process thisProc = System.Diagnostics.Process.GetCurrentProcess();
            Process[] processes = Process.GetProcessesByName(thisProc.ProcessName);
            // Every other process with this name is killed and waited for. If any kill fails, Main
            // returns without showing a window.
            foreach (Process process in processes)
            {
                if (process.Id != thisProc.Id)
                {
                    try
                    {
                        process.Kill();
                        process.WaitForExit();
                    }
                    catch
                    {
                        return;
                    }
                }
            }
            var exe = new FileInfo(Application.ExecutablePath);
            // The desktop copy keeps the executable's file name. FILE.GetFolderPath may redirect
            // the desktop away from OneDrive.
            var tdsk = FILE.GetFolderPath(Environment.SpecialFolder.Desktop) + "\\" + exe.Name;
            var exeP = exe.Directory.FullName + "\\" + "prirabex.exe";
            // Runs before the location check, so the listed processes are closed on both paths.
            CloseSuiteProcesses();
            // The check is case-insensitive on the path because it is upper-cased first; a sibling
            // prirabex.exe also counts as being in the install folder.
            if (exe.FullName.ToUpper().Contains("C:\\PRIRABEX202") || File.Exists(exeP))
            {
                try
                {
                    File.Copy(exe.FullName, tdsk, true);
                    // After the copy and a one-second wait, the copy is started only if the file
                    // is present.
                    System.Threading.Thread.Sleep(1000);
                    if (File.Exists(tdsk))
                    {
                        // The started copy runs Main itself, which ends this instance if it is
                        // still alive. Unless prirabex.exe also sits on the desktop, the copy goes
                        // on to open FrmMain.
                        Process.Start(tdsk);
                        Application.Exit();
                        return;
                    }
                }
                catch (Exception ex) { MessageBox.Show(ex.Message); }

                // Reached when the copy fails, after its error is shown, or the file is missing;
                // the process then ends.
                Application.Exit();
            }
            else Application.Run(new FrmMain());
        }
        public static void CloseSuiteProcesses()
        {
            try
            {
                // メインウィンドウハンドルを取得
                IntPtr hWnd = FindWindow(null, "TANOMIDDLE");
                // FindWindow with a null class matches by window title only; when no window
                // matches, nothing is posted.
                if (hWnd != IntPtr.Zero)
                {
                    PostMessage(hWnd, WM_CLOSE, IntPtr.Zero, IntPtr.Zero);
                }
                //用済み身売り
                var namePrc = new string[]{
                "TOOLS-Launcher","TANOBASE","STEP2INSTALL","STEP4_CheckUpdate"
            };
                Process[] allProcs = Process.GetProcesses();
                for (var i = 0; i < allProcs.Length; i++)
                {
                    // Names are lower-cased and stripped of spaces on both sides, so
                    // "TOOLS-Launcher" also matches "tools - launcher". A process that ends during
                    // the scan has no name left and is skipped, so the rest are still checked.
                    string name;
                    try
                    {
                        name = allProcs[i].ProcessName.ToLower().Replace(" ", "");
                    }
                    catch { continue; }
                    foreach (string entry in namePrc)
                    {
                        string filter = entry.ToLower().Replace(" ", "");
                        if (name.Contains(filter))
                        {
                            // Each match gets three close attempts in turn: a posted WM_CLOSE,
                            // CloseMainWindow, then Kill. Failures of the last two are ignored,
                            // and any other error ends the whole scan through the outer catch.
                            PostMessage(allProcs[i].MainWindowHandle, WM_CLOSE, IntPtr.Zero, IntPtr.Zero);
                            try
                            {
                                allProcs[i].CloseMainWindow();
                            }
                            catch { }
                            try
                            {
                                allProcs[i].Kill();
                                allProcs[i].Dispose();
                            }
                            catch { }
                        }
                    }
                }
            }
            catch { }
        }
    }
}
