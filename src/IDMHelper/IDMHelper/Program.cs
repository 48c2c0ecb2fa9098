/*
 * Opens the first command-line argument through Internet Download Manager, or shows an error and
 * opens it with the shell's default handler when the program isn't found. getIDMExePath checks the
 * x86 folder before the 64-bit one and returns "[]" as the not-found marker that Main tests.
 */
using System;
using System.IO;
using System.Windows.Forms;

namespace ZalneNix
{
    class Program
    {
        static void Main(string[] args)
        {
            // With no argument there is nothing to open, so the program exits silently.
            if (args == null || args.Length < 1) { return; }
            var target = args[0];
            var idm = getIDMExePath();     
            if (idm.Equals("[]")) {
                MessageBox.Show("Internet Download Manager is not installed!", "", MessageBoxButtons.OK, MessageBoxIcon.Error);
                // The target goes straight to the shell, so a URL opens in the default browser.
                System.Diagnostics.Process.Start(target);
            }
            else System.Diagnostics.Process.Start(idm, "/d \"" + target.Replace("\"", "%22") + "\"");
        }

        static string getIDMExePath()
        {
            // %ProgramW6432% names the 64-bit Program Files folder even when this process runs as
            // 32-bit.
            string programfilesx64 = Environment.ExpandEnvironmentVariables("%ProgramW6432%");//C:\Program Files
            string programfilesx86 = Environment.ExpandEnvironmentVariables("%ProgramFiles(x86)%");//C:\Program Files (x86)

            //default dir for x64-x86 exe                  
            if (File.Exists(programfilesx86 + "\\Internet Download Manager\\IDMan.exe"))
                return programfilesx86 + "\\Internet Download Manager\\IDMan.exe";

            //IDM 6.28 moved exe to x64 folder
            else if (File.Exists(programfilesx64 + "\\Internet Download Manager\\IDMan.exe"))
                return programfilesx64 + "\\Internet Download Manager\\IDMan.exe";

            else return "[]";
        }
    }
}
