using System.Collections.Generic;

namespace Backend.Tests
{
    /// <summary>
    /// DSD201 frames as the device sends them: 0x14 0x11, type, machine (two bytes of two digits),
    /// log number (big-endian), station, 18 bytes of text, then the program and the DDMMMHHMMYY
    /// date of an event record or the 10 bytes of data of a header record, a checksum, 0x0D 0x0A.
    /// </summary>
    public static class Frames
    {
        public static byte[] Event(byte type, int machine, int log, char station, string text, char program, string date)
        {
            return Frame(type, machine, log, station, text, program + date);
        }

        public static byte[] Header(byte type, int machine, int log, char station, string text, string data)
        {
            return Frame(type, machine, log, station, text, data.PadRight(10, '\0'));
        }

        private static byte[] Frame(byte type, int machine, int log, char station, string text, string tail)
        {
            List<byte> frame = new List<byte> { 0x14, 0x11, type, (byte)(machine / 100), (byte)(machine % 100), (byte)(log >> 8), (byte)log, (byte)station };
            foreach (char c in text.PadRight(18, '\0')) frame.Add((byte)c);
            foreach (char c in tail) frame.Add((byte)c);
            frame.AddRange(new byte[] { 0x00, 0x0D, 0x0A });
            return frame.ToArray();
        }
    }
}
