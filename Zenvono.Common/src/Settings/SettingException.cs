/*
 * Exception that carries a setting's name and value in public fields; the parameterless
 * constructor leaves both null.
 */
using System;
namespace Zenvono.Common.Settings {
        public class SettingException : Exception {
                public string SettingName;
                public string SettingValue;
                public SettingException() { }
                public SettingException(string SettingName, string SettingValue) {
                        this.SettingName = SettingName; this.SettingValue = SettingValue;
                }
        }
}
