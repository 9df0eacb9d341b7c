using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Runtime.Serialization.Formatters.Binary;

namespace syleTec
{
    /// <summary>
    /// Drives the machine's disks for Form1: lists them with their saved settings, sends one to
    /// sleep and wakes it, and checks the power scheme's "turn off hard disk after" setting. The
    /// Windows calls go through WindowsDisks.
    /// </summary>
    public class hdControl
    {
        // errorMSG1 offers Yes / No / Cancel for an error with this code.
        public const int pwrSchemeQuestion = 1;
        // The code of an error that reading or writing the machine's settings ended in.
        private const int ioFailed = 2;

        public List<diskParam> diskParamList = new List<diskParam>();

        private error pwrSchemeSpindownSetErr;

        /// <summary>
        /// Fills diskParamList with the machine's disks in its order. A disk saved in DataFile.dat
        /// keeps its settings; a disk seen for the first time is unselected, with Sleep checked.
        /// </summary>
        public error getDisks()
        {
            error err = new error(0);
            List<diskParam> saved = new List<diskParam>();
            if (File.Exists("DataFile.dat"))
            {
                try
                {
                    using (Stream fileDataStream = new FileStream("DataFile.dat", FileMode.Open))
                    {
                        saved = (List<diskParam>)new BinaryFormatter().Deserialize(fileDataStream);
                    }
                }
                catch (Exception ex)
                {
                    err = newError(ioFailed, "syleTec - Settings", "The saved settings (DataFile.dat) could not be read: " + ex.Message);
                }
            }

            diskParamList.Clear();
            List<WindowsDisks.Disk> disks;
            try
            {
                disks = WindowsDisks.listDisks();
            }
            catch (Exception ex)
            {
                return newError(ioFailed, "syleTec - Hard disks", "The hard disks could not be read: " + ex.Message);
            }
            foreach (WindowsDisks.Disk disk in disks)
            {
                diskParam dp = saved.Find(s => s.devicePath == disk.devicePath);
                if (dp == null)
                {
                    dp = new diskParam();
                    dp.sleepChecked = true;
                }
                dp.friendlyName = disk.friendlyName;
                dp.devicePath = disk.devicePath;
                dp.drives = disk.drives;
                dp.devInst = disk.devInst;
                diskParamList.Add(dp);
            }
            return err;
        }

        /// <summary>
        /// Runs beforeSleep.bat, then takes the disk's volumes offline, sends it to standby and
        /// disables it, as its settings say.
        /// </summary>
        public error sleepDisk(diskParam dp)
        {
            runBatch("beforeSleep.bat");
            int code;
            if (dp.offChecked && (code = WindowsDisks.offline(dp.devicePath)) != 0)
                return diskFailed(dp, code, "take its volume(s) offline");
            if (dp.sleepChecked && (code = WindowsDisks.standby(dp.devicePath)) != 0)
                return diskFailed(dp, code, "send it to sleep");
            if (dp.deactChecked && (code = WindowsDisks.disable(dp.devInst)) != 0)
                return diskFailed(dp, code, "deactivate it");
            return new error(0);
        }

        /// <summary>
        /// Undoes whatever sleepDisk did: enables the disk, brings its volumes online and spins it
        /// up, then runs afterSleep.bat.
        /// </summary>
        public error wakeDisk(diskParam dp)
        {
            int code;
            if ((code = WindowsDisks.enable(dp.devInst)) != 0)
                return diskFailed(dp, code, "activate it");
            if ((code = WindowsDisks.online(dp.devicePath)) != 0)
                return diskFailed(dp, code, "bring its volume(s) online");
            if ((code = WindowsDisks.spinUp(dp.devicePath)) != 0)
                return diskFailed(dp, code, "wake it up");
            runBatch("afterSleep.bat");
            return new error(0);
        }

        /// <summary>
        /// Returns the question whether to stop the power scheme from turning hard disks off, or
        /// error code -1 when it does not.
        /// </summary>
        public error pwrSchemeSpindownSet()
        {
            int minutes = WindowsDisks.spindownMinutes();
            if (minutes == 0)
            {
                pwrSchemeSpindownSetErr = new error(-1);
            }
            else
            {
                pwrSchemeSpindownSetErr = newError(pwrSchemeQuestion, "syleTec - Power scheme",
                    "The active power scheme turns hard disks off after " + minutes + " minutes, " +
                    "which may wake up sleeping hard disks again.\n\nDo you want to turn this off?\n\n" +
                    "Yes: turn it off and go on\nNo: go on\nCancel: send no hard disk to sleep");
            }
            return pwrSchemeSpindownSetErr;
        }

        /// <summary>
        /// Turns the power scheme's disk timeout off; the last question's error code becomes 0, or
        /// the failure's code with its text.
        /// </summary>
        public void pwrSchemeDeactivateSpindown()
        {
            try
            {
                WindowsDisks.setSpindownMinutes(0);
                pwrSchemeSpindownSetErr.errorCode = 0;
            }
            catch (Exception ex)
            {
                pwrSchemeSpindownSetErr.errorCode = ioFailed;
                pwrSchemeSpindownSetErr.text = "The power scheme could not be changed: " + ex.Message;
            }
        }

        private error newError(int code, String title, String text)
        {
            error err = new error(code);
            err.title = title;
            err.text = text;
            return err;
        }

        private error diskFailed(diskParam dp, int code, String step)
        {
            return newError(code, "syleTec - " + dp.friendlyName,
                "Could not " + step + ": hard disk " + dp.friendlyName + " (" + dp.devicePath + "), error " + code + ".");
        }

        // The batch files lie beside syleTec.exe; cmd.exe runs them in the working folder.
        private void runBatch(String name)
        {
            ProcessStartInfo psi = new ProcessStartInfo("cmd.exe",
                "/c \"" + Path.Combine(AppDomain.CurrentDomain.BaseDirectory, name) + "\"");
            psi.UseShellExecute = false;
            psi.CreateNoWindow = true;
            using (Process batch = Process.Start(psi))
            {
                batch.WaitForExit();
            }
        }
    }
}
