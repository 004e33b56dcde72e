/*
 * Extracts two strings from a device's command echo text. Element 0 is the software version text
 * and element 1 is the device name taken from the uptime line. Each element stays null when its
 * regex finds no match.
 */
using Evlelia.TroubleShooting.Service.Interface;
using System.Text.RegularExpressions;

namespace Evlelia.TroubleShooting.Service
{
    public class AnalysisEchoService : IAnalysisEchoService
    {
        public string[] GetDeviceTypeAndVersion(string echoInfo)
        {
            string[] deviceTypeVersion = new string[2];

            // Display Product Version
            //ZALMETIX  S12508 Routing Switch Uptime is 60 weeks, 3 days, 4 hours, 45 minutes  KEST -- VRP 3.10 Platform 

            Regex regData5600HPComware = new Regex(@".*(Comware\s+Software\s*,\s*Version\s.+)",
                RegexOptions.Multiline);
            // If the text contains a Comware "Software, Version" line, the version comes from that
            // line; otherwise it comes from a "Product Version" line.
            if (regData5600HPComware.Match(echoInfo).Success)
            {
                //because ZALMETIX 5100EI the show version and show device regex same as 5600HP, so frist regex device , then regex version.
                Regex versionRegex = new Regex(@".*(Comware\s+Software\s*,\s*Version\s.+)", RegexOptions.Multiline);
                // The lazy group takes the text before " uptime is" on that line. For example,
                // "S5600 uptime is 3 weeks, 2 days, 1 hour, 5 minutes" yields "S5600".
                Regex uptimeRegex = new Regex(@"(.*?)\s+uptime\s+is\s+.*days?,.*hours?,.*minutes?.*", RegexOptions.Multiline);

                Match versionMatch = versionRegex.Match(echoInfo);
                if (versionMatch.Success)
                {
                    GroupCollection gc = versionMatch.Groups;

                    deviceTypeVersion[0] = gc[1].ToString().Trim();
                }
                Match uptimeMatch = uptimeRegex.Match(echoInfo);
                if (uptimeMatch.Success)
                {
                    GroupCollection gc = uptimeMatch.Groups;
                    deviceTypeVersion[1] = gc[1].ToString().Trim();
                    // The prefix is added only when the name does not already start with it
                    // (case-insensitive), so "S5600" becomes "ZALMETIX S5600".
                    if (!deviceTypeVersion[1].ToUpper().StartsWith("ZALMETIX "))
                    {
                        deviceTypeVersion[1] = "ZALMETIX " + deviceTypeVersion[1];
                    }
                }
            }
            else
            {
                Regex versionRegex = new Regex(@".*Product\s+Version\s+(.*)", RegexOptions.Multiline);
                // Also accepts the "day(s)", "hour(s)" and "minute(s)" spellings that the other
                // branch does not.
                Regex uptimeRegex = new Regex(@"(.*?)\s+uptime\s+is\s+.*day(?:s|\(s\))?,.*hour(?:s|\(s\))?,.*minute(?:s|\(s\))?.*", RegexOptions.Multiline);

                Match versionMatch = versionRegex.Match(echoInfo);
                if (versionMatch.Success)
                {
                    GroupCollection gc = versionMatch.Groups;
                    // For example, "Product Version  V100R001" gives "V100R001".
                    deviceTypeVersion[0] = gc[1].ToString().Trim();
                }
                Match uptimeMatch = uptimeRegex.Match(echoInfo);
                if (uptimeMatch.Success)
                {
                    GroupCollection gc = uptimeMatch.Groups;
                    deviceTypeVersion[1] = gc[1].ToString().Trim();
                    if (!deviceTypeVersion[1].ToUpper().StartsWith("ZALMETIX "))
                    {
                        deviceTypeVersion[1] = "ZALMETIX " + deviceTypeVersion[1];
                    }
                }
            }

            return deviceTypeVersion;
        }
    }
}
