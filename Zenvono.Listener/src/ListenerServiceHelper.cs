/*
 * Carries out the service's lifecycle steps against shared singletons: the log, error handler,
 * text settings, cache manager and parse dispatcher. Start must run first: it creates the log
 * providers, wires them into Log and ErrorHandler, loads settings, builds the serial device
 * collection, then starts the cache and dispatcher. Pause and Continue only stop and restart the
 * cache and dispatcher, leaving the devices open. Stop logs and then runs Shutdown, which saves
 * settings and disposes the devices.
 */
using System;
using System.ServiceProcess;
using Zenvono.SerialDevices;
using Zenvono.Common.Logging;
using Zenvono.Common;
using Zenvono.Common.Enums;
using Zenvono.Parser;
using System.Collections.Specialized;

namespace Zenvono.Listener
{
public class ListenerServiceHelper
{
	public void Continue()
	{
		// Errors are logged and rethrown, so the service does not report that it continued.
		try
		{
			Log.GetInstance().WriteLog(LogEntryType.All, "ListenerService Continued", System.Diagnostics.EventLogEntryType.Information);
			CacheManager.GetInstance().Start();
			ParseDispatcher.GetInstance().Start();
		}
		catch (Exception e)
		{
			ErrorHandler.GetInstance().LogException("ListenerService.OnContinue error:" ,e);
			throw;
		}
	}

	public void Pause()
	{
		// Unlike Continue, errors here are logged but not rethrown, so the service still reports
		// that it paused even if the cache or dispatcher failed to stop.
		try
		{
			Log.GetInstance().WriteLog(LogEntryType.All, "ListenerService Paused", System.Diagnostics.EventLogEntryType.Information);
			CacheManager.GetInstance().Stop();
			ParseDispatcher.GetInstance().Stop();
		}
		catch (Exception e)
		{
			ErrorHandler.GetInstance().LogException("ListenerService.OnPause error:" ,e);
		}
	}

	/// <summary>
	/// If Start failed before the devices were created, Devices is still null and only the cache
	/// and dispatcher are stopped.
	/// </summary>
	public void Shutdown(ref SerialDeviceCollection Devices)
	{
		Log.GetInstance().WriteLog(LogEntryType.All, "ListenerService Shutting down", System.Diagnostics.EventLogEntryType.Information);
		// Settings are saved before the devices are disposed and the cache and dispatcher stopped;
		// no step is inside a try, so an exception from one skips the steps after it.
		TextSettings.GetInstance().Save();
		if (Devices != null)
			Devices.Dispose();
		CacheManager.GetInstance().Stop();
		ParseDispatcher.GetInstance().Stop();
	}

	public void Start(ref ILogProvider PrimaryLog, ref ILogProvider SecondaryLog, ref SerialDeviceCollection Devices)
	{
		// The providers must exist and be handed to Log and ErrorHandler before the try block,
		// because its catch reports through ErrorHandler.
		InitLogProviders(ref PrimaryLog, ref SecondaryLog);
		// Log writes through the primary provider only, while ErrorHandler is given both.
		Log.GetInstance().Provider = PrimaryLog;
		ErrorHandler.GetInstance().Initialize(PrimaryLog, SecondaryLog);
		Log.GetInstance().WriteLog("ListenerService reports Logs and ErrorHandler initialized", System.Diagnostics.EventLogEntryType.Information);
		// Any failure is logged and rethrown, so the service fails to start rather than run
		// without its devices, cache or dispatcher. The settings lie beside the program.
		try
		{
			string strSettingsPath = Utilities.GetInstallPath();
			TextSettings.GetInstance().Load(strSettingsPath, "Zenvono");
			LogSettingNamesAndValues();

			Devices = new SerialDeviceCollection(PrimaryLog);
			// Only the DSD201 type is set before LoadDevices runs, and the count it returns is
			// used just for the log entry below.
			Devices.SerialDeviceType = SupportedSerialDevices.DSD201;
			int iNumDevices = Devices.LoadDevices();
			Log.GetInstance().WriteLog(string.Format("ListenerService reports {0} devices loaded", iNumDevices), System.Diagnostics.EventLogEntryType.Information);

			// The cache starts before the dispatcher, the same order Continue uses and the order
			// Pause and Shutdown stop them in.
			CacheManager.GetInstance().Start();
			ParseDispatcher.GetInstance().Start();
		}
		catch (Exception e)
		{
			ErrorHandler.GetInstance().LogException("ListenerService.OnStart:" ,e);
			throw;
		}
	}

	public void Stop(ref SerialDeviceCollection Devices)
	{
		Log.GetInstance().WriteLog(LogEntryType.All, "ListenerService Stopped", System.Diagnostics.EventLogEntryType.Information);
		// Stop adds its own log entry and then does exactly what Shutdown does.
		Shutdown(ref Devices);
	}

	private void InitLogProviders(ref ILogProvider PrimaryLog, ref ILogProvider SecondaryLog)
	{
		// Only a null provider is created and initialized; one already set is kept as it is.
		if (PrimaryLog==null)
		{
			PrimaryLog = new ApplicationLog();
			PrimaryLog.Initialize();
		}
		if (SecondaryLog==null)
		{
			// The text log file is named after the application with a .log extension, inside a
			// Logs folder under the install path.
			SecondaryLog = new TextLog(Utilities.PathSlash(Utilities.GetInstallPath())+Utilities.PathSlash("Logs")+Utilities.GetAppName()+".log");
			SecondaryLog.Initialize();
		}
	}

	private void LogSettingNamesAndValues()
	{
		string sSettings=string.Empty;
		StringCollection settingsNames = TextSettings.GetInstance().GetSectionNames(SettingTypes.Application);

		foreach (string sName in settingsNames)
		{
			NameValueCollection settingsValues = TextSettings.GetInstance().GetSettings(SettingTypes.Application, sName);
			foreach (string sSubName in settingsValues.AllKeys)
			{
				// Every key of every application section becomes one line naming the setting and
				// its value; section names are not written, and all lines go out as a single log
				// entry.
				sSettings = sSettings + string.Format("Setting {0} Value {1}\r\n", sSubName, settingsValues[sSubName]);
			}
		}
		Log.GetInstance().WriteLog(LogEntryType.All, "ListenerService Application Settings: \r\n"+sSettings, System.Diagnostics.EventLogEntryType.Information);
	}
}
}
