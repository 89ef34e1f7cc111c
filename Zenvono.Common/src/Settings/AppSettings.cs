/*
 * Exposes the application's stored settings as read-only static properties that read straight from
 * the shared Properties.Settings.Default instance on every access, so nothing is cached here.
 * CommPortSettings maps a port enum value to its own stored settings string. Save writes back
 * whatever that shared instance currently holds.
 */
using Zenvono.Common.Enums;
using Zenvono.Common.Properties;
using System;

namespace Zenvono.Common.Settings
{
    public class AppSettings
    {
        /// <summary>
        /// Private so the class cannot be instantiated; all access goes through its static members.
        /// </summary>
        private AppSettings()
        {

        }

        public static LoggingLevels LoggingLevel
        {
            get
            {
                // Enum.ToObject accepts any integer, even one with no matching LoggingLevels
                // member, so a stored value such as 7 comes back as (LoggingLevels)7 rather than
                // throwing.
                return (LoggingLevels)Enum.ToObject(typeof(LoggingLevels), Zenvono.Common.Properties.Settings.Default.LoggingLevel);
            }
        }

        public static int CommitInterval
        {
            get { return Zenvono.Common.Properties.Settings.Default.CommitInterval; }
        }

        public static int CommitGranularity
        {
            get { return Zenvono.Common.Properties.Settings.Default.CommitGranularity; }
        }

        public static int ParseInterval
        {
            get { return Zenvono.Common.Properties.Settings.Default.ParseInterval; }
        }

        public static string DataSource
        {
            get { return Zenvono.Common.Properties.Settings.Default.DataSource; }
        }

        public static string ActiveCommPorts
        {
            get { return Zenvono.Common.Properties.Settings.Default.ActiveCommPorts; }
        }

        /// <summary>
        /// Picks the stored settings string for one of COM1 through COM8, with one case per port
        /// and one stored setting per case.
        /// </summary>
        public static string CommPortSettings(CommPorts Port)
        {
            var result = string.Empty;
            switch (Port)
            {
                case CommPorts.COM1:
                    result = Zenvono.Common.Properties.Settings.Default.COM1Settings;
                    break;
                case CommPorts.COM2:
                    result = Zenvono.Common.Properties.Settings.Default.COM2Settings;
                    break;
                case CommPorts.COM3:
                    result = Zenvono.Common.Properties.Settings.Default.COM3Settings;
                    break;
                case CommPorts.COM4:
                    result = Zenvono.Common.Properties.Settings.Default.COM4Settings;
                    break;
                case CommPorts.COM5:
                    result = Zenvono.Common.Properties.Settings.Default.COM5Settings;
                    break;
                case CommPorts.COM6:
                    result = Zenvono.Common.Properties.Settings.Default.COM6Settings;
                    break;
                case CommPorts.COM7:
                    result = Zenvono.Common.Properties.Settings.Default.COM7Settings;
                    break;
                case CommPorts.COM8:
                    result = Zenvono.Common.Properties.Settings.Default.COM8Settings;
                    break;
                // Any other port value falls through and returns the empty string set above, not
                // null.
                default:
                    break;
            }
            return result;
        }

        public static void Save()
        {
            // Persists the current values of the shared settings instance, including any changes
            // other code made to it directly, since this class offers no setters.
            Zenvono.Common.Properties.Settings.Default.Save();
        }
    }
}
