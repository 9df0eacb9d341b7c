using System;

namespace syleTec
{
    /// <summary>
    /// One disk and its settings. Form1.updateDisks saves the list of them to DataFile.dat with
    /// BinaryFormatter, and hdControl.getDisks reads it back.
    /// </summary>
    [Serializable]
    public class diskParam
    {
        public String friendlyName;
        public String devicePath;
        public String[] drives;
        public Boolean diskChecked;
        public Boolean offChecked;
        public Boolean deactChecked;
        public Boolean sleepChecked;
        public String timeout;
        public UInt32 devInst;
    }
}
