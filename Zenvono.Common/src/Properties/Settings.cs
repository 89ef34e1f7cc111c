using System.Configuration;

namespace Zenvono.Common.Properties
{
	/// <summary>
	/// The settings that AppSettings reads, with their default values.
	/// </summary>
	internal sealed class Settings : ApplicationSettingsBase
	{
		/// <summary>
		/// Synchronized wraps the one instance so that access from several threads is serialized.
		/// Default always returns this wrapper.
		/// </summary>
		private static Settings defaultInstance = (Settings)Synchronized(new Settings());

		public static Settings Default
		{
			get { return defaultInstance; }
		}

		/// <summary>
		/// This is the only user-scoped setting and the only one with a setter. The
		/// application-scoped ones are read-only at run time.
		/// </summary>
		[UserScopedSetting]
		[DefaultSettingValue("1")]
		public int LoggingLevel
		{
			// The unboxing cast needs an int in the store. The int property type makes the default
			// "1" convert to 1.
			get { return (int)this["LoggingLevel"]; }
			set { this["LoggingLevel"] = value; }
		}

		[ApplicationScopedSetting]
		[DefaultSettingValue("5000")]
		public int CommitInterval
		{
			get { return (int)this["CommitInterval"]; }
		}

		[ApplicationScopedSetting]
		[DefaultSettingValue("50")]
		public int CommitGranularity
		{
			get { return (int)this["CommitGranularity"]; }
		}

		[ApplicationScopedSetting]
		[DefaultSettingValue("1000")]
		public int ParseInterval
		{
			get { return (int)this["ParseInterval"]; }
		}

		[ApplicationScopedSetting]
		[DefaultSettingValue("Provider=Microsoft.Jet.OLEDB.4.0;Data Source=Reporting.db")]
		public string DataSource
		{
			get { return (string)this["DataSource"]; }
		}

		[ApplicationScopedSetting]
		[DefaultSettingValue("COM1")]
		public string ActiveCommPorts
		{
			get { return (string)this["ActiveCommPorts"]; }
		}

		/// <summary>
		/// This reads as baud rate, parity, data bits and stop bits: 9600 baud, no parity, 8 data
		/// bits, 1 stop bit. Only COM1 to COM8 have settings.
		/// </summary>
		[ApplicationScopedSetting]
		[DefaultSettingValue("9600,N,8,1")]
		public string COM1Settings
		{
			get { return (string)this["COM1Settings"]; }
		}

		[ApplicationScopedSetting]
		[DefaultSettingValue("9600,N,8,1")]
		public string COM2Settings
		{
			get { return (string)this["COM2Settings"]; }
		}

		[ApplicationScopedSetting]
		[DefaultSettingValue("9600,N,8,1")]
		public string COM3Settings
		{
			get { return (string)this["COM3Settings"]; }
		}

		[ApplicationScopedSetting]
		[DefaultSettingValue("9600,N,8,1")]
		public string COM4Settings
		{
			get { return (string)this["COM4Settings"]; }
		}

		[ApplicationScopedSetting]
		[DefaultSettingValue("9600,N,8,1")]
		public string COM5Settings
		{
			get { return (string)this["COM5Settings"]; }
		}

		[ApplicationScopedSetting]
		[DefaultSettingValue("9600,N,8,1")]
		public string COM6Settings
		{
			get { return (string)this["COM6Settings"]; }
		}

		[ApplicationScopedSetting]
		[DefaultSettingValue("9600,N,8,1")]
		public string COM7Settings
		{
			get { return (string)this["COM7Settings"]; }
		}

		[ApplicationScopedSetting]
		[DefaultSettingValue("9600,N,8,1")]
		public string COM8Settings
		{
			get { return (string)this["COM8Settings"]; }
		}
	}
}
