using System;
using System.IO;
using System.Reflection;
using System.Text;
namespace Zenvono.Common {

        public class Utilities {
                private Utilities() {
                }

                /// <summary>
                /// Ends a path with the directory separator; a path that already ends with one is
                /// returned as it is.
                /// </summary>
                public static string PathSlash(string Path) {
                        if (Path.EndsWith(System.IO.Path.DirectorySeparatorChar.ToString())) return Path;
                        return Path + System.IO.Path.DirectorySeparatorChar;
                }

                /// <summary>
                /// The folder of the running program.
                /// </summary>
                public static string GetInstallPath() {
                        Assembly Entry = Assembly.GetEntryAssembly();
                        if (Entry == null || Entry.Location == string.Empty) return AppDomain.CurrentDomain.BaseDirectory;
                        return Path.GetDirectoryName(Entry.Location);
                }

                /// <summary>
                /// The name of the running program.
                /// </summary>
                public static string GetAppName() {
                        Assembly Entry = Assembly.GetEntryAssembly();
                        if (Entry == null) return Path.GetFileNameWithoutExtension(AppDomain.CurrentDomain.FriendlyName);
                        return Entry.GetName().Name;
                }

                /// <summary>
                /// One char a byte.
                /// </summary>
                public static string ByteArrayToString(byte[] Data) {
                        return ByteArrayToString(Data, false);
                }

                /// <summary>
                /// One char a byte; printable text shows each control byte as its hex value in
                /// angle brackets, for example 0x14 as &lt;14&gt;.
                /// </summary>
                public static string ByteArrayToString(byte[] Data, bool MakePrintable) {
                        if (Data == null) return string.Empty;
                        StringBuilder Text = new StringBuilder(Data.Length);
                        foreach (byte b in Data) {
                                if (MakePrintable && (b < 0x20 || b == 0x7F)) Text.Append("<" + b.ToString("X2") + ">");
                                else Text.Append((char)b);
                        }
                        return Text.ToString();
                }

                /// <summary>
                /// One byte a char, the inverse of ByteArrayToString(Data).
                /// </summary>
                public static byte[] StringToByteArray(string Text) {
                        byte[] Data = new byte[Text.Length];
                        for (int i = 0; i < Text.Length; i++) Data[i] = (byte)Text[i];
                        return Data;
                }
        }

        public class Constants {
                public const string DateDelimiter = "#";
                public const string DoubleQuote = "\"";
                public const string NewLine = "\r\n";
                public const string ElementDelimiter = ",";
        }

        /// <summary>
        /// Hands out increasing numbers, one a call, safely across threads.
        /// </summary>
        public class Sequence {
                private static Sequence _instance = new Sequence();
                private long _value = 0;

                private Sequence() {
                }

                public static Sequence GetInstance() {
                        return _instance;
                }

                public long NextValue {
                        get { return System.Threading.Interlocked.Increment(ref _value); }
                }
        }
}
