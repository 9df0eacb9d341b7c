// Stand-in for Windows' storage, device-manager and power-scheme calls, compiled into syleTec:
// listing the disks (device path, devInst, friendly name, drive letters), ATA standby and spin-up,
// taking a disk's volumes offline and online, disabling and enabling the device, and reading and
// setting the power scheme's "turn off hard disk after" minutes. The machine is kept in disks.txt
// in the working folder: a line "spindown MINUTES", then a line a disk,
// "devInst|devicePath|friendly name|D:;E:|state", the state being three words: active or standby,
// online or offline, enabled or disabled. Each change is written back. The calls return 0 or a
// Windows error code, as GetLastError would give it.
using System;
using System.Collections.Generic;
using System.IO;

namespace syleTec
{
    static class WindowsDisks
    {
        private const int ERROR_FILE_NOT_FOUND = 2;
        private const int ERROR_NOT_READY = 21;

        public class Disk
        {
            public UInt32 devInst;
            public String devicePath;
            public String friendlyName;
            public String[] drives;
            // power, volumes, device
            public String[] state;
        }

        public static List<Disk> listDisks()
        {
            List<Disk> disks = new List<Disk>();
            String[] lines = File.ReadAllLines("disks.txt");
            for (int i = 1; i < lines.Length; i++)
            {
                String[] fields = lines[i].Split('|');
                if (fields.Length < 5)
                    continue;
                Disk disk = new Disk();
                disk.devInst = Convert.ToUInt32(fields[0]);
                disk.devicePath = fields[1];
                disk.friendlyName = fields[2];
                disk.drives = fields[3].Split(new char[] { ';' }, StringSplitOptions.RemoveEmptyEntries);
                disk.state = fields[4].Split(' ');
                disks.Add(disk);
            }
            return disks;
        }

        public static int spindownMinutes()
        {
            return Convert.ToInt32(File.ReadAllLines("disks.txt")[0].Split(' ')[1]);
        }

        public static void setSpindownMinutes(int minutes)
        {
            save(listDisks(), minutes);
        }

        public static int standby(String devicePath)
        {
            return change(d => d.devicePath == devicePath, 0, "standby");
        }

        public static int spinUp(String devicePath)
        {
            return change(d => d.devicePath == devicePath, 0, "active");
        }

        public static int offline(String devicePath)
        {
            return change(d => d.devicePath == devicePath, 1, "offline");
        }

        public static int online(String devicePath)
        {
            return change(d => d.devicePath == devicePath, 1, "online");
        }

        public static int disable(UInt32 devInst)
        {
            return change(d => d.devInst == devInst, 2, "disabled");
        }

        public static int enable(UInt32 devInst)
        {
            return change(d => d.devInst == devInst, 2, "enabled");
        }

        // A disabled device takes no standby, spin-up, offline or online, only enabling or
        // disabling.
        private static int change(Predicate<Disk> match, int part, String value)
        {
            List<Disk> disks = listDisks();
            Disk disk = disks.Find(match);
            if (disk == null)
                return ERROR_FILE_NOT_FOUND;
            if (part != 2 && disk.state[2] == "disabled")
                return ERROR_NOT_READY;
            disk.state[part] = value;
            save(disks, spindownMinutes());
            return 0;
        }

        private static void save(List<Disk> disks, int minutes)
        {
            List<String> lines = new List<String>();
            lines.Add("spindown " + minutes);
            foreach (Disk disk in disks)
            {
                lines.Add(disk.devInst + "|" + disk.devicePath + "|" + disk.friendlyName + "|" +
                          String.Join(";", disk.drives) + "|" + String.Join(" ", disk.state));
            }
            File.WriteAllLines("disks.txt", lines);
        }
    }
}
