using System;
using System.IO.Ports;
using System.Threading;
using Zenvono.Common.Enums;
using Zenvono.SerialDevices.Settings;

namespace Zenvono.Comm
{
	public enum SupportedCommDevices
	{
		Native
	}

	/// <summary>
	/// The events a comm device raises.
	/// </summary>
	public enum CommEvent
	{
		DataArrived,
		CommError
	}

	public delegate void DataArrivedEventHandler(object sender, DataArrivedEventArgs e);
	public delegate void CommErrorEventHandler(object sender, CommErrorEventArgs e);

	/// <summary>
	/// The bytes one read took from the port.
	/// </summary>
	public class DataArrivedEventArgs : EventArgs
	{
		private byte[] _data;

		public DataArrivedEventArgs(byte[] Data)
		{
			_data = Data;
		}

		public byte[] Data
		{
			get { return _data; }
		}
	}

	public class CommErrorEventArgs : EventArgs
	{
		private string _message;

		public CommErrorEventArgs(string Message)
		{
			_message = Message;
		}

		public string Message
		{
			get { return _message; }
		}

		public override string ToString()
		{
			return _message;
		}
	}

	/// <summary>
	/// A serial port that raises DataArrived with the bytes it receives and CommError when it
	/// fails.
	/// </summary>
	public interface ICommDevice : IDisposable
	{
		CommPorts Port { get; set; }
		CommPortSettings Settings { get; set; }
		bool IsOpen { get; }
		void OpenCommPort();
		event DataArrivedEventHandler DataArrived;
		event CommErrorEventHandler CommError;
	}

	public class CommDevices
	{
		private CommDevices()
		{
		}

		public static ICommDevice CommDevice(SupportedCommDevices Device)
		{
			switch (Device)
			{
				case SupportedCommDevices.Native:
					return new NativeCommDevice();
				default:
					return null;
			}
		}
	}

	/// <summary>
	/// System.IO.Ports.SerialPort, named by the port, read on a thread of its own (Mono never
	/// raises SerialPort.DataReceived).
	/// </summary>
	public class NativeCommDevice : ICommDevice
	{
		private CommPorts _port = CommPorts.COM1;
		private CommPortSettings _settings = new CommPortSettings();
		private SerialPort _serialPort = null;
		private Thread _reader = null;
		private volatile bool _reading = false;

		public event DataArrivedEventHandler DataArrived;
		public event CommErrorEventHandler CommError;

		public CommPorts Port
		{
			get { return _port; }
			set { _port = value; }
		}

		public CommPortSettings Settings
		{
			get { return _settings; }
			set { _settings = value; }
		}

		public bool IsOpen
		{
			get { return _serialPort != null && _serialPort.IsOpen; }
		}

		/// <summary>
		/// A port that won't open is reported through CommError and leaves IsOpen false.
		/// </summary>
		public void OpenCommPort()
		{
			try
			{
				_serialPort = new SerialPort(_port.ToString(), _settings.BaudRate, _settings.Parity, _settings.DataBits, _settings.StopBits);
				_serialPort.ReadTimeout = 250;
				_serialPort.Open();
				_reading = true;
				_reader = new Thread(new ThreadStart(Read));
				_reader.IsBackground = true;
				_reader.Start();
			}
			catch (Exception ex)
			{
				_serialPort = null;
				OnCommError(_port.ToString() + ": " + ex.Message);
			}
		}

		private void Read()
		{
			byte[] buffer = new byte[4096];
			while (_reading)
			{
				try
				{
					int count = _serialPort.BaseStream.Read(buffer, 0, buffer.Length);
					if (count > 0 && DataArrived != null)
					{
						byte[] data = new byte[count];
						Array.Copy(buffer, data, count);
						DataArrived(this, new DataArrivedEventArgs(data));
					}
				}
				catch (TimeoutException)
				{
				}
				catch (Exception ex)
				{
					if (_reading)
						OnCommError(_port.ToString() + ": " + ex.Message);
					_reading = false;
				}
			}
		}

		private void OnCommError(string Message)
		{
			if (CommError != null)
				CommError(this, new CommErrorEventArgs(Message));
		}

		/// <summary>
		/// Ends the reading thread and closes the port.
		/// </summary>
		public void Dispose()
		{
			_reading = false;
			if (_reader != null)
				_reader.Join(2000);
			if (_serialPort != null)
				_serialPort.Close();
		}
	}
}
