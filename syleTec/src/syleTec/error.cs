using System;

namespace syleTec
{
    /// <summary>
    /// The outcome of an hdControl call: errorCode 0 is success, and errorMSG1 shows title and
    /// text.
    /// </summary>
    public class error
    {
        public int errorCode;
        public String title;
        public String text;

        public error(int errorCode)
        {
            this.errorCode = errorCode;
        }
    }
}
