// Stand-in for SD.Library's licence helper: a reversible encoding for the licence file (Base64,
// which never holds ':'), and a serial check that always refuses, so no licence can be made here.
using System;
using System.Text;

namespace SD.Library
{
    public class SD_Encryption
    {
        public static string SD_CharAddEnCode(string text)
        {
            return Convert.ToBase64String(Encoding.UTF8.GetBytes(text));
        }

        public static string SD_CharAddDeCode(string code)
        {
            return Encoding.UTF8.GetString(Convert.FromBase64String(code));
        }

        public static bool Validate(string serialNumber, string moduleName)
        {
            return false;
        }
    }
}
