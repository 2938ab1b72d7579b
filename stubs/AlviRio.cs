// Stand-in for the AlviRio licence library and its server, which cannot be had here. It always
// refuses: no key, trial, setting or date turns a refusal into a licence.
using System;

namespace AlviRio
{
    public class LicenseOptions
    {
        public string AppPath { get; set; }
        public string iCode { get; set; }
        public string ProductName { get; set; }
        public Version ProductVersion { get; set; }
        public object AcadAppCOM { get; set; }
        public string SpecialKey { get; set; }
        public License.TrialMode TrialMode { get; set; }
    }

    public class License
    {
        public enum TrialMode { MinutesBased }

        const string Refused = "No licence: this stand-in refuses every check.";

        public static License NewLicense(LicenseOptions options, string key) => new License();

        public string CheckLicenseOrTrial(bool tripleTrial, ref int check, bool silent) => Refused;

        public string EnterActivationKey(string message, long code) => Refused;

        public string Licensed(bool checkTrial, bool silent, bool online) => Refused;
    }
}
