using System;
using System.IO.Ports;

namespace Zenvono.SerialDevices.Settings
{
	/// <summary>
	/// A port's line settings, as the COMnSettings settings hold them: baud, parity, data bits and
	/// stop bits, for example 9600,N,8,1.
	/// </summary>
	public class CommPortSettings
	{
		public int BaudRate = 9600;
		public Parity Parity = Parity.None;
		public int DataBits = 8;
		public StopBits StopBits = StopBits.One;

		/// <summary>
		/// Parity is N, E, O, M or S; stop bits 1, 1.5 or 2. Text that does not fit throws.
		/// </summary>
		public CommPortSettings FromString(string Settings)
		{
			string[] fields = Settings.Split(',');
			if (fields.Length != 4)
				throw new FormatException("Comm port settings need baud, parity, data bits and stop bits: " + Settings);
			BaudRate = Convert.ToInt32(fields[0].Trim());
			switch (fields[1].Trim().ToUpperInvariant())
			{
				case "N": Parity = Parity.None; break;
				case "E": Parity = Parity.Even; break;
				case "O": Parity = Parity.Odd; break;
				case "M": Parity = Parity.Mark; break;
				case "S": Parity = Parity.Space; break;
				default: throw new FormatException("Unknown parity: " + fields[1]);
			}
			DataBits = Convert.ToInt32(fields[2].Trim());
			switch (fields[3].Trim())
			{
				case "1": StopBits = StopBits.One; break;
				case "1.5": StopBits = StopBits.OnePointFive; break;
				case "2": StopBits = StopBits.Two; break;
				default: throw new FormatException("Unknown stop bits: " + fields[3]);
			}
			return this;
		}
	}
}
