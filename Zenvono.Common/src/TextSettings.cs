/*
 * Keeps application, user and default settings in three static hashtables keyed by type, section
 * and name, and reads and writes them through text setting files. GetInstance hands out one shared
 * object. One of the Load overloads must run first to fix the three file paths and fill the
 * tables; until then reads return an empty string and writes are dropped. Reads look in the
 * application or user table and fall back to the default table, and the section and list queries
 * merge the same two sources. Save writes each table to its own file, and Dispose saves and then
 * empties all three tables.
 */
using System;
using System.IO;
using System.Collections;
using System.Reflection;
using System.Collections.Specialized;
using Zenvono.Common.Enums;
namespace Zenvono.Common {

        public class TextSettings : IDisposable {

                #region Constructors

                /// <summary>
                /// The three paths are set once by Load. The application and default files sit in
                /// one folder, and the user file sits under the local application data folder.
                /// </summary>
                string AppSettingPath = string.Empty;
                string DefaultSettingPath = string.Empty;
                string UserSettingPath = string.Empty;
                /// <summary>
                /// Starts with empty tables so that queries and Save before Load see no entries
                /// rather than null tables; LoadHashtables later replaces all three.
                /// </summary>
                private TextSettings() {
                        _app = new Hashtable();
                        _user = new Hashtable();
                        _default = new Hashtable();
                }

                /// <summary>
                /// Creates the single instance on the first call, and every later call returns it.
                /// The tables are static fields, so the state belongs to the class rather than to
                /// this object.
                /// </summary>
                public static TextSettings GetInstance() {
                        if (_instance == null) _instance = new TextSettings();
                        return _instance;
                }
                #endregion

                #region Dispose Methods

                /// <summary>
                /// Writes all three tables before clearing them. _init stays true, so a later Load
                /// neither resets the paths nor rereads the files, and the tables stay empty until
                /// values are set again.
                /// </summary>
                public void Dispose() {
                        Save();
                        _app.Clear();
                        _user.Clear();
                        _default.Clear();
                }
                #endregion

                #region Implementation of Settings File

                /// <summary>
                /// Saves the settings files
                /// </summary>
                public void Save() {

                        TextSettingsFile TextSettingsFile = null;

                        // A table is written when it holds entries or its file exists, so an
                        // emptied table empties its file. Save before Load finds no file at the
                        // still-empty paths and writes nothing.
                        if (_app != null) {
                                if (_app.Count > 0 || File.Exists(AppSettingPath)) {
                                        TextSettingsFile = new TextSettingsFile(AppSettingPath);
                                        TextSettingsFile.Save(_app);
                                }
                        }
                        if (_default != null) {
                                if (_default.Count > 0 || File.Exists(DefaultSettingPath)) {
                                        TextSettingsFile = new TextSettingsFile(DefaultSettingPath);
                                        TextSettingsFile.Save(_default);
                                }
                        }

                        if (_user != null) {
                                if (_user.Count > 0 || File.Exists(UserSettingPath)) {
                                        // Only the user file lives in a per-application folder
                                        // under local application data, and that folder may not
                                        // exist yet.
                                        if (!Directory.Exists(Path.GetDirectoryName(UserSettingPath)))
                                                Directory.CreateDirectory(Path.GetDirectoryName(UserSettingPath));
                                        TextSettingsFile = new TextSettingsFile(UserSettingPath);
                                        TextSettingsFile.Save(_user);
                                }
                        }
                }

                /// <summary>
                /// Builds the paths from an explicit folder and base name. For example, the name
                /// Tool gives Tool.text.setting and Tool.default.text.setting in the folder, and
                /// Tool.text.setting inside a Tool folder under local application data. It does
                /// nothing once a Load has completed.
                /// </summary>
                public void Load(string SettingsFileFolder, string SettingsFileName) {
                        if (!_init) {
                                AppSettingPath = Utilities.PathSlash(SettingsFileFolder) + SettingsFileName + ".text.setting";
                                DefaultSettingPath = Utilities.PathSlash(SettingsFileFolder) + SettingsFileName + ".default.text.setting";
                                UserSettingPath = Utilities.PathSlash(System.Environment.GetFolderPath(System.Environment.SpecialFolder.LocalApplicationData)) +
                                                  Utilities.PathSlash(SettingsFileName) +
                                                      SettingsFileName + ".text.setting";
                                LoadHashtables();
                        }
                }

                public void Load() {

                        if (!_init) {
                                string sFileName = Assembly.GetEntryAssembly().GetName().CodeBase.Remove(0, 8);
                                // The assembly's simple name, not its file name, becomes the base
                                // name of all three setting files.
                                string sAssemblyName = Assembly.GetEntryAssembly().GetName().Name;
                                sFileName = sFileName.Replace("/", @"\");
                                sFileName = Utilities.PathSlash(Path.GetDirectoryName(sFileName));

                                AppSettingPath = sFileName + sAssemblyName + ".text.setting";
                                DefaultSettingPath = sFileName + sAssemblyName + ".default.text.setting";
                                UserSettingPath = Utilities.PathSlash(System.Environment.GetFolderPath(System.Environment.SpecialFolder.LocalApplicationData)) + Utilities.PathSlash(sAssemblyName) + sAssemblyName + ".text.setting";
                                LoadHashtables();
                        }
                }

                /// <summary>
                /// Each table is replaced by what its file yields. _init is set only after all
                /// three loads succeed, so a failure in one leaves the object uninitialised, and a
                /// later Load retries from the start.
                /// </summary>
                private void LoadHashtables() {
                        if (!_init) {
                                TextSettingsFile TextSettingsFile = null;
                                //Load the hashtable with Application Settings
                                TextSettingsFile = new TextSettingsFile(AppSettingPath);
                                _app = TextSettingsFile.Load();

                                //Load the hashtable with User Settings
                                TextSettingsFile = new TextSettingsFile(UserSettingPath);
                                _user = TextSettingsFile.Load();

                                //Load the hashtable with default settings
                                TextSettingsFile = new TextSettingsFile(DefaultSettingPath);
                                _default = TextSettingsFile.Load();

                                _init = true;
                        }
                }
                #endregion

                #region Public Methods

                /// <summary>
                /// The getter falls back to the default value and then to an empty string. The
                /// setter stores into the application or user table and never touches defaults.
                /// </summary>
                public string this[SettingTypes SettingType, string Section, string Name] {
                        get { return GetSettingValue(SettingType, Section, Name); }
                        set { SetSettingValue(SettingType, Section, Name, value); }
                }

                /// <summary>
                /// Shorthand for the General section.
                /// </summary>
                public string this[SettingTypes SettingType, string Name] {
                        get { return GetSettingValue(SettingType, "General", Name); }
                        set { SetSettingValue(SettingType, "General", Name, value); }
                }

                /// <summary>
                /// Returns the unique settings sections of a type of setting, including those with default values
                /// </summary>
                public StringCollection GetSectionNames(SettingTypes SettingType) {
                        Hashtable ht_Settings = null;
                        StringCollection Sections = new StringCollection();

                        // Any type other than Application is served from the user table.
                        if (SettingType == SettingTypes.Application)
                                ht_Settings = _app;
                        else
                                ht_Settings = _user;

                        //Get all Sections of the setting type
                        foreach (TextSetting _Setting in ht_Settings.Values) {
                                if (!Sections.Contains(_Setting.Section)) Sections.Add(_Setting.Section);
                        }
                        //Get all Default Sections of the setting type unless it already exists
                        foreach (TextSetting _Setting in _default.Values) {
                                if (_Setting.SettingType == SettingType) {
                                        if (!Sections.Contains(_Setting.Section)) Sections.Add(_Setting.Section);
                                }
                        }

                        return Sections;
                }

                /// <summary>
                /// Returns the Settings List
                /// </summary>
                public NameValueCollection GetSettings(SettingTypes SettingType, string Section) {
                        Hashtable ht_Settings = null;
                        NameValueCollection nvc_Settings = new NameValueCollection();

                        if (SettingType == SettingTypes.Application)
                                ht_Settings = _app;
                        else
                                ht_Settings = _user;

                        foreach (TextSetting _Setting in ht_Settings.Values) {
                                // The section match is exact and case-sensitive.
                                if (_Setting.Section.Equals(Section)) nvc_Settings.Add(_Setting.Name, _Setting.Value);
                        }


                        // A default is added only if its name is not already present, compared
                        // ignoring case. Without this check, NameValueCollection.Add would join
                        // both values under one key, so a stored Port=80 plus a default port=8080
                        // would read back as 80,8080 instead of 80.
                        foreach (TextSetting _Setting in _default.Values) {
                                if (_Setting.SettingType == SettingType) {

                                        if (_Setting.Section.Equals(Section)) {

                                                bool found = false;
                                                for (int i = 0; i < nvc_Settings.Count; i++) {
                                                        if (_Setting.Name.Equals(nvc_Settings.Keys[i], StringComparison.InvariantCultureIgnoreCase)) {
                                                                found = true;
                                                                break;
                                                        }
                                                }

                                                if (!found) nvc_Settings.Add(_Setting.Name, _Setting.Value);
                                        }
                                }
                        }

                        return nvc_Settings;
                }

                /// <summary>
                /// For a setting type and section, remove a name-value pair
                /// </summary>
                public void Remove(SettingTypes SettingType, string Section, string Name) {
                        // The value is irrelevant; the setting is built only to get its key. A
                        // missing key is ignored, and defaults are untouched, so a removed setting
                        // still reads back its default.
                        TextSetting _Setting = new TextSetting(SettingType, Section, Name, string.Empty);
                        if (SettingType == SettingTypes.Application)
                                _app.Remove(_Setting.Key);
                        else _user.Remove(_Setting.Key);
                }

                /// <summary>
                /// For a setting type, remove a name-value pair from the General section
                /// </summary>
                public void Remove(SettingTypes SettingType, string Name) {
                        Remove(SettingType, "General", Name);
                }

                /// <summary>
                /// Defaults are not gated by _init and can be changed before Load, but
                /// LoadHashtables then replaces the whole table with the file's contents.
                /// </summary>
                public void AddDefaultValue(SettingTypes SettingType, string Section, string Name, string DefaultValue) {
                        TextSetting _Setting = new TextSetting(SettingType, Section, Name, DefaultValue);
                        // Indexer assignment replaces any default already held under the same key,
                        // where Hashtable.Add would throw instead.
                        _default[_Setting.Key] = _Setting;
                }

                public void RemoveDefaultValue(SettingTypes SettingType, string Section, string Name) {
                        TextSetting _Setting = new TextSetting(SettingType, Section, Name, string.Empty);
                        // Builds a setting only for its key; removing a key that is absent does
                        // nothing.
                        _default.Remove(_Setting.Key);
                }

                /// <summary>
                /// Returns a list of sections from a type of setting which have default values
                /// </summary>
                public StringCollection GetDefaultValueSectionNames(SettingTypes SettingType) {
                        StringCollection Sections = new StringCollection();
                        //Get all Sections
                        foreach (TextSetting _Setting in _default.Values) {
                                if (_Setting.SettingType == SettingType) {
                                        if (!Sections.Contains(_Setting.Section)) Sections.Add(_Setting.Section);
                                }
                        }

                        return Sections;
                }

                /// <summary>
                /// Returns the Default Settings
                /// </summary>
                public NameValueCollection GetDefaultValues(SettingTypes SettingType, string Section) {
                        // Unlike GetSettings, this merges no stored values; it returns only
                        // defaults whose type and section match exactly.
                        NameValueCollection nvc_Settings = new NameValueCollection();

                        foreach (TextSetting _Setting in _default.Values) {
                                if (_Setting.SettingType == SettingType && _Setting.Section.Equals(Section)) nvc_Settings.Add(_Setting.Name, _Setting.Value);
                        }

                        return nvc_Settings;
                }
                #endregion

                #region Private Methods
                #region Private XML Setting Methods

                private string GetSettingValue(SettingTypes Type, string Section, string Name) {

                        if (_init) {
                                Hashtable Settings = null;
                                // The key is built inline as Type|Section|Name with the enum's
                                // name, for example User|General|Theme. Entries stored under
                                // TextSetting.Key are found only if that key has the same form.
                                string Key = Type + "|" + Section + "|" + Name;

                                if (Type == SettingTypes.Application)
                                        Settings = _app;
                                else
                                        Settings = _user;

                                if (Settings.ContainsKey(Key)) {
                                        return ((TextSetting)Settings[Key]).Value;
                                } else {
                                        if (_default.ContainsKey(Key)) {
                                                return ((TextSetting)_default[Key]).Value;
                                        } else {
                                                // A missing setting and a setting whose value is an
                                                // empty string read back the same.
                                                return string.Empty;
                                        }
                                }
                        } else {
                                // Before any Load completes, every read yields an empty string.
                                return string.Empty;
                        }
                }

                /// <summary>
                /// Adds or Updates Application or User Setting(s)
                /// </summary>
                private static void SetSettingValue(SettingTypes Type, string Section, string Name, string Value) {
                        // Writes made before Load are dropped instead of kept.
                        if (_init) {
                                TextSetting Setting = new TextSetting(Type, Section, Name, Value);
                                if (Type == SettingTypes.Application)
                                        _app[Setting.Key] = Setting;
                                else
                                        _user[Setting.Key] = Setting;
                        }
                }

                #endregion
                #endregion

                #region Private Variables

                /// <summary>
                /// Static tables shared by the one instance; the constructor fills them with empty
                /// tables and LoadHashtables reassigns them.
                /// </summary>
                private static Hashtable _app = null;
                private static Hashtable _user = null;
                private static Hashtable _default = null;
                /// <summary>
                /// Set only by LoadHashtables and never reset, not even by Dispose.
                /// </summary>
                private static bool _init = false;
                private static TextSettings _instance = null;

                #endregion
        }
}
