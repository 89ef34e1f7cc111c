/*
 * Declares the port and log that callers assign to a serial device.
 */
using Zenvono.Comm;

namespace Zenvono.SerialDevices
{
	public interface ICommPortController
	{
		ICommDevice CommPort { get; set; }
		Zenvono.Common.Logging.Log Log { get; set; }
	}
}
