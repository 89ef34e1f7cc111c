using System;
using System.Collections;
using System.IO;
using Zenvono.Common.Enums;
namespace Zenvono.Common {

        /// <summary>
        /// One named value of a type of setting, in a section. Key is what TextSettings stores it
        /// under: for example Application, "General", "Width" gives "Application|General|Width".
        /// </summary>
        public class TextSetting {
                private SettingTypes _type = SettingTypes.Application;
                private string _section = string.Empty;
                private string _name = string.Empty;
                private string _value = string.Empty;

                public TextSetting(SettingTypes SettingType, string Section, string Name, string Value) {
                        _type = SettingType;
                        _section = Section;
                        _name = Name;
                        _value = Value;
                }

                public SettingTypes SettingType {
                        get { return _type; }
                        set { _type = value; }
                }
                public string Section {
                        get { return _section; }
                        set { _section = value; }
                }
                public string Name {
                        get { return _name; }
                        set { _name = value; }
                }
                public string Value {
                        get { return _value; }
                        set { _value = value; }
                }
                public string Key {
                        // The type contributes its enum name, so renaming a SettingTypes member
                        // changes keys and the first field of saved lines.
                        get { return _type.ToString() + "|" + _section + "|" + _name; }
                }
        }

        /// <summary>
        /// Reads and writes one settings file: a line a setting, its type, section, name and value
        /// each followed by the delimiter 'º'.
        /// </summary>
        internal class TextSettingsFile {
                /// <summary>
                /// A value that contains 'º' splits into extra fields on Load, and only the first
                /// four are read back.
                /// </summary>
                private const char FieldDelimiter = 'º';
                private string _path = string.Empty;

                internal TextSettingsFile(string FilePath) {
                        _path = FilePath;
                }

                /// <summary>
                /// A missing file gives an empty table.
                /// </summary>
                internal Hashtable Load() {
                        Hashtable Settings = new Hashtable();
                        if (File.Exists(_path)) {
                                foreach (string Line in File.ReadAllLines(_path)) {
                                        // Only a truly empty line is skipped. A blank-looking line
                                        // with spaces, or one with fewer than four fields, throws.
                                        if (Line == string.Empty) continue;
                                        // The trailing delimiter Save writes gives a fifth, empty
                                        // field. For example, "ApplicationºGeneralºWidthº100º"
                                        // splits into five parts, and the fifth is ignored.
                                        string[] Fields = Line.Split(FieldDelimiter);
                                        // This overload is case-sensitive and throws on an unknown
                                        // name. Names must match what ToString writes.
                                        SettingTypes Type = (SettingTypes)Enum.Parse(typeof(SettingTypes), Fields[0]);
                                        TextSetting Setting = new TextSetting(Type, Fields[1], Fields[2], Fields[3]);
                                        // A later line with the same key replaces an earlier one.
                                        Settings[Setting.Key] = Setting;
                                }
                        }
                        return Settings;
                }

                internal void Save(Hashtable Settings) {
                        // Passing false truncates the file, so it is rewritten whole from the
                        // table. Line order follows the Hashtable and is not kept from Load.
                        using (StreamWriter Writer = new StreamWriter(_path, false)) {
                                foreach (TextSetting Setting in Settings.Values)
                                        Writer.WriteLine(Setting.SettingType.ToString() + FieldDelimiter + Setting.Section + FieldDelimiter +
                                                         Setting.Name + FieldDelimiter + Setting.Value + FieldDelimiter);
                        }
                }
        }
}
