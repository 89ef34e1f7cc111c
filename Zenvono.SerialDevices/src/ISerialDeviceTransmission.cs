/*
 * Source device, settable record bytes and a text form of one transmission.
 */
namespace Zenvono.SerialDevices
{
	public interface ISerialDeviceTransmission
	{
		SupportedSerialDevices SourceDevice { get; }
		byte[] Data { get; set; }
        string ToString();
	}
}
