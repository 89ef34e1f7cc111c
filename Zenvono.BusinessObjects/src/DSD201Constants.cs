/*
 * Describes the fixed byte layouts of DSD201 records and converts their DDMMMHHMMYY text dates.
 * After the text field, an event record holds program, day, month, hour, minute and year, then a
 * checksum and an end flag; a header record holds a ten-byte data field there instead.
 * DeviceRecord and its subclasses index raw buffers with these positions and lengths.
 * DSD201DateTime turns the date bytes into a DateTime.
 */
using System;

using Zenvono.Common;
using Zenvono.Common.Enums;

namespace Zenvono.BusinessObjects
{
    /// <summary>
    /// Wraps a DateTime that can be read or written as DSD201 date text; text that cannot be parsed
    /// stores DateTime.MinValue.
    /// </summary>
    internal class DSD201DateTime
    {
        private DateTime _date = DateTime.MinValue;

        public string DateString
        {
            get { return DSD201DateConverter(_date); }
            set { _date = DSD201DateConverter(value); }
        }
        public DateTime Date
        {
            get { return _date; }
            set { _date = value; }
        }
        /// <summary>
        /// Expects at least eleven characters in DDMMMHHMMYY order and rearranges them into DD MMM
        /// YY HH:MM for Convert.ToDateTime. That call parses with the current culture, so the month
        /// abbreviation and two-digit year follow its rules. A short string or text that cannot be
        /// parsed is logged and yields DateTime.MinValue.
        /// </summary>
        public static DateTime DSD201DateConverter(string DSD201DateString)
        {
            try
            {
                string strDay = DSD201DateString.Substring(0, 2);
                string strMonth = DSD201DateString.Substring(2, 3);
                string strHour = DSD201DateString.Substring(5, 2);
                string strMinute = DSD201DateString.Substring(7, 2);
                string strYear = DSD201DateString.Substring(9, 2);

                return Convert.ToDateTime(String.Format("{0} {1} {2} {3}:{4}", strDay, strMonth, strYear, strHour, strMinute));
            }
            catch (Exception e)
            {
                ErrorHandler.GetInstance().LogException(LogEntryType.Error, "Error casting from DSD201 Date: "+e.ToString());
                return DateTime.MinValue;
            }
        }
        /// <summary>
        /// Inverse of the parser. The month name comes from the current culture, and the year keeps
        /// only its last two digits, so a year ending in 07 writes 07.
        /// </summary>
        public static string DSD201DateConverter(DateTime Date)    // DDMMMHHMMYY
        {
            try
            {
                return string.Format("{0}{1}{2}{3}{4}", Date.Day.ToString("00"), Date.ToString("MMM"), Date.Hour.ToString("00"), Date.Minute.ToString("00"), (Date.Year % 100).ToString("00"));
            }
            catch (Exception e)
            {
                ErrorHandler.GetInstance().LogException(LogEntryType.Error, "Error casting to DSD201 Date: " + e.ToString());
                // Fallback text in the same eleven-character shape as the input the parser
                // expects.
                return "01JAN000000";
            }
        }
    }

    public class DSD201Constants
    {
        //Delimiters for all Variable-Length Records
        public static byte[] StartFlag;     // 0x14, 0x11
        public static byte[] EndFlag;       // 0x0D, 0x0A
        /// <summary>
        /// Both lengths are derived from the flag arrays in the static constructor.
        /// </summary>
        public static int StartFlagLen; // 2;
        public static int EndFlagLen;   // 2;

        public const byte RawRecordTypeCycleStart = 0x56; //'V';
        public const byte RawRecordTypeCycleEnd_a = 0x30; //'0';
        public const byte RawRecordTypeCycleEnd_b = 0x31; //'1';
        public const byte RawRecordTypeScopeID = 0xE7;    //'ç';
        public const byte RawRecordTypeOperatorID = 0xE8; //'è';
        public const byte RawRecordTypePatientID = 0xE9;  //'é';
        public const byte RawRecordTypePhysicianID = 0xEA;//'ê';
        public const byte RawRecordTypeCycleCount = 0xA2; //'¢';
        public const byte RawRecordTypeDisinfectantCycleCount = 0x5D; //']';
        public const byte RawRecordTypeSSGRatio = 0xEB;   //'ë'

        public const byte RawRecordAlarmIndicator = 0x2f;
        /// <summary>
        /// These are ordinal field indices, not byte offsets. Here LogNumber comes before
        /// MachineID, while in the byte layout MachineID comes first.
        /// </summary>
        public const int RecordType = 0;    // DSD201 fields in order
        public const int LogNumber = 1;
        public const int MachineID = 2;
        public const int Station = 3;
        public const int Text = 4;
        public const int Program = 5;
        public const int Day = 6;
        public const int Month = 7;
        public const int Hour = 8;
        public const int Minute = 9;
        public const int Year = 10;
        /// <summary>
        /// Data shares index 5 with Program because header records carry data where event records
        /// carry the program.
        /// </summary>
        public const int Data = 5;

        /// <summary>
        /// Event layout: flag 0-1, type 2, machine ID 3-4, log number 5-6, station 7, text 8-25,
        /// program 26, date and time 27-37, checksum 38, end flag from 39, 41 bytes in all.
        /// </summary>
        public const int StartFlagPos = 0;  // DSD201 Record Event Format 1.0
        public const int RecordTypePos = 2;
        public const int MachineIDPos = 3;
        public const int LogNumberPos = 5;
        public const int StationPos = 7;
        public const int TextPos = 8;
        public const int ProgramPos = 26;
        public const int DayPos = 27;
        public const int MonthPos = 29;
        public const int HourPos = 32;
        public const int MinutePos = 34;
        public const int YearPos = 36;
        public const int EventChecksumPos = 38;
        public const int EventEndFlagPos = 39;

        /// <summary>
        /// The header layout shares bytes 0-25 with events. Data fills 26-35, the checksum is at 36
        /// and the end flag starts at 37, 39 bytes in all.
        /// </summary>
        public const int DataPos = 26;  // DSD201 Record Header Format 1.0
        public const int HeaderChecksumPos = 36;
        public const int HeaderEndFlagPos = 37;

        /// <summary>
        /// Each position plus its length gives the next position; for example, TextPos 8 plus
        /// TextLen 18 gives ProgramPos and DataPos 26.
        /// </summary>
        public const int RecordTypeLen = 1; //DSD201 Field Length Defintions (in bytes)
        public const int LogNumberLen = 2;
        public const int MachineIDLen = 2;
        public const int StationLen = 1;
        public const int TextLen = 18;
        public const int ChecksumLen = 1;
        public const int ProgramLen = 1;
        public const int DayLen = 2;
        public const int MonthLen = 3;
        public const int HourLen = 2;
        public const int MinuteLen = 2;
        public const int YearLen = 2;
        public const int DataLen = 10;

        /// <summary>
        /// Runs before the flag fields are first read, so the arrays and their lengths are always
        /// set together.
        /// </summary>
        static DSD201Constants()
        {
            StartFlag = new byte[2] {0x14,0x11};
            EndFlag = new byte[2] {0x0D, 0x0A};
            StartFlagLen = StartFlag.Length;
            EndFlagLen = EndFlag.Length;
        }
    }
}
