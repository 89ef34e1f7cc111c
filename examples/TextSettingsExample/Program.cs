using System;
using Melvito.TextSettings;

namespace TextSettingsExample
{
    /// <summary>
    /// Example: loads the settings files named after this program, shows what an earlier run
    /// saved (or the default), sets Application and User values in a section and in General,
    /// lists the sections and saves.
    /// </summary>
    static class Program
    {
        static void Main()
        {
            TextSettings settings = TextSettings.GetInstance();
            settings.Load();
            settings.AddDefaultValue(SettingTypes.Application, "General", "Greeting", "Hello (default)");

            Console.WriteLine("Greeting: {0}", settings[SettingTypes.Application, "Greeting"]);
            Console.WriteLine("Runs before this one: {0}", settings[SettingTypes.User, "Stats", "Runs"]);

            int runs;
            int.TryParse(settings[SettingTypes.User, "Stats", "Runs"], out runs);
            settings[SettingTypes.Application, "Greeting"] = "Hello (saved)";
            settings[SettingTypes.Application, "Window", "Width"] = "640";
            settings[SettingTypes.User, "Stats", "Runs"] = (runs + 1).ToString();
            settings[SettingTypes.User, "Name"] = Environment.UserName;

            foreach (SettingTypes type in new[] { SettingTypes.Application, SettingTypes.User })
                foreach (string section in settings.GetSectionNames(type))
                    foreach (string name in settings.GetSettings(type, section).AllKeys)
                        Console.WriteLine("{0} [{1}] {2} = {3}", type, section, name, settings[type, section, name]);
            settings.Save();
        }
    }
}
