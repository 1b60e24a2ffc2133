/*
 * Starts a helper executable with no window, then the main executable; both paths are resolved
 * against the application's startup folder. Failures to start either one are appended to error.log
 * in the assembly's folder, and the method returns. If the helper file is missing, a message box
 * is shown and the main executable is not started.
 */
using System;
using System.IO;
using System.Reflection;
using System.Diagnostics;
using System.Windows.Forms;

namespace INNBarnLauncher
{
    class Program
    {
        /// <summary>
        /// CodeBase is a file URI, so AbsolutePath keeps URI escaping such as %20 for spaces; the
        /// next line turns the whole path back.
        /// </summary>
        static string assembPath = new Uri(Assembly.GetExecutingAssembly().EscapedCodeBase).AbsolutePath;
        /// <summary>
        /// The directory is taken first and then unescaped, so a folder written as "My%20Games"
        /// becomes "My Games".
        /// </summary>
        static string gamePath = Uri.UnescapeDataString(Path.GetDirectoryName(assembPath));
        static string innProxyPath = Path.GetFullPath(Path.Combine(Application.StartupPath, "InnProxy.exe"));
        static string innLauncherPath = Path.GetFullPath(Path.Combine(Application.StartupPath, "INN\\\\INN.EXE"));
        static void Main(string[] args)
        {
            if (File.Exists(innProxyPath))
            {
                Process innProxyProcess = new Process();
                try
                {
                    innProxyProcess.StartInfo.FileName = innProxyPath;
                    // CreateNoWindow only takes effect when UseShellExecute is false.
                    innProxyProcess.StartInfo.UseShellExecute = false;
                    innProxyProcess.StartInfo.CreateNoWindow = true;
                    innProxyProcess.Start();
                }
                catch (System.ComponentModel.Win32Exception ex)
                {
                    // Opening with append set to true keeps earlier entries in the log.
                    using (StreamWriter sw = new StreamWriter(gamePath + "\\error.log", true))
                    {
                        sw.WriteLine("Error: " + DateTime.Now.ToString("MM/dd/yyyy, h:mm:ss tt") + " " + ex.Message);
                        return;
                    }
                }
            }
            else
            {
                MessageBox.Show("InnProxy.exe not found. Please reinstall.");
                return;
            }
            // This is reached only once the helper has started; it is not waited on, so both
            // processes run side by side.
            if (File.Exists(innLauncherPath))
            {
                try
                {
                    Process.Start(innLauncherPath);
                }
                catch (Exception ex)
                {
                    // Unlike the helper's entry, this one logs only the message, with no
                    // timestamp.
                    using (StreamWriter sw = new StreamWriter(gamePath + "\\error.log", true))
                    {
                        sw.WriteLine(ex.Message);
                        return;
                    }
                }
            }
            else
            {
                MessageBox.Show("INN Launcher not found. Please reinstall.");
            }
        }
        void hold()
        {
        }
    }
}
