/*
 * Reads the command line and starts syleTec's window with it. "-h" only prints the usage and
 * returns, so no form or hdControl is ever made. Otherwise the first argument becomes the numeric
 * MODE, and the optional second becomes a part of a device path to match. The hdControl built here
 * is handed to Form1, which drives the disks through it for the whole run.
 */
using System;
using System.Windows.Forms;

namespace syleTec
{
    static class Program
    {
        /// <summary>
        /// syleTec [MODE [DEVICEPATH]]: the form runs until the program ends, and is then disposed
        /// so that the tray icon goes with it.
        /// </summary>
        [STAThread]
        static void Main(string[] args)
        {
            // Only an exact "-h" as the first argument counts; any other first argument is read as
            // MODE.
            if (args.Length > 0 && args[0] == "-h")
            {
                Console.WriteLine("Usage: syleTec [MODE [DEVICEPATH]]\n\n" +
                    "MODE adds up these bits:\n" +
                    "   1  wake the hard disk up (only one this run has sent to sleep)\n" +
                    "   2  sleep\n" +
                    "   4  sleep action (alone with no DEVICEPATH, or with 8 or 16)\n" +
                    "   8  take volume(s) offline\n" +
                    "  16  deactivate the hard disk and take volume(s) offline\n" +
                    "e.g. 10 sleeps with offline, 18 sleeps with offline and deactivate.\n\n" +
                    "DEVICEPATH may be any part of a hard disk's device path; without it MODE acts on\n" +
                    "the saved selection of hard disks.");
                return;
            }
            // No arguments gives MODE 0. A MODE that is not an integer makes Convert.ToInt32 throw
            // FormatException before any window exists.
            int mode = args.Length > 0 ? Convert.ToInt32(args[0]) : 0;
            // null means no DEVICEPATH, so MODE acts on the saved selection.
            String devicePath = args.Length > 1 ? args[1] : null;

            hdControl hdCl = new hdControl();
            using (Form1 form = new Form1(hdCl, mode, devicePath))
            {
                Application.Run(form);
            }
        }
    }
}
