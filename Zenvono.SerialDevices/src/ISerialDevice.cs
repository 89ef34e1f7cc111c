/*
 * Serial device contract: port and log setup, disposal, device kind and record event.
 */
using System;

namespace Zenvono.SerialDevices
{
	public interface ISerialDevice : ICommPortController, IDisposable
	{
		SupportedSerialDevices Device{get;}

		event RecordReceivedEventHandler RecordReceived;
	}
}
