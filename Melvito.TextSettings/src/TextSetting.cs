/*
 * Holds one setting value identified by type, optional section and name, which combine into a
 * composite key. Two settings are equal when key, value and type match, and the hash code is built
 * from the ToString text.
 */
using System;
namespace Melvito.TextSettings
{
    public class TextSetting
    {
        private SettingTypes _type = SettingTypes.Application;
        private string _name = string.Empty;
        private string _section = string.Empty;
        private string _value = string.Empty;

        public TextSetting(SettingTypes SettingType, string Section, string Name, string Value) {
            _type = SettingType;
            _name = Name;
            _section = Section;
            _value = Value;
        }
        /// <summary>
        /// Section stays empty here, so Key has an empty middle part, e.g. "Application||Host".
        /// </summary>
        public TextSetting(SettingTypes SettingType, string Name, string Value) {
            _type = SettingType;
            _name = Name;
            _value = Value;
        }
        public SettingTypes SettingType {
            get { return _type; }
            set { _type = value; }
        }
        public string Name {
            get { return _name; }
            set { _name = value; }
        }
        public string Section {
            get { return _section; }
            set { _section = value; }
        }
        public string Value {
            get { return _value; }
            set { _value = value; }
        }

        public string Key
        {
            // For type Application, section "Db" and name "Host" this gives "Application|Db|Host".
            get {       return _type.ToString() + "|" + _section + "|" + _name;  }
        }

        public override bool Equals(object obj)
        {
            // Only the exact TextSetting type matches, so instances of derived types never compare
            // equal.
            if (obj == null || !obj.GetType().Equals(typeof(TextSetting))) return false;
            return Key.Equals(((TextSetting)obj).Key) && Value.Equals(((TextSetting)obj).Value) && SettingType==((TextSetting)obj).SettingType;
        }

        public override int GetHashCode()
        {
            byte[] hash = new byte[2];
            char[] chars = ToString().ToCharArray();
            for (int i = 0; i < chars.Length; i++)
                if (i % 2 == 0) hash[0] = (byte)(hash[0] ^ (byte)chars[i]); else hash[1] = (byte)(hash[1] ^ (byte)chars[i]);
            // The result always lies in 0..65535, and equal settings share the same ToString text
            // and therefore the same hash.
            return (hash[0] << 8) + hash[1];
        }

        public override string ToString()
        {
            return string.Format("SettingType={0}\r\nSection={1}\r\nName={2}\r\nValue={3}", SettingType.ToString(), Section, Name, Value);
        }
    }
}
