/*
 * Runs as a Windows service whose start, pause, continue, stop and shutdown callbacks all hand
 * their work to one ListenerServiceHelper. The service keeps the two log providers and the device
 * collection in its own fields and passes them by reference. Start fills them in, and Stop or
 * Shutdown later receives the same device collection to dispose.
 */
using System.ServiceProcess;
using Zenvono.SerialDevices;
using Zenvono.Common.Logging;
using Zenvono.Common;
using Zenvono.Common.Enums;
using Zenvono.Parser;

namespace Zenvono.Listener
{
  public class ListenerService : ServiceBase
  {
    private ILogProvider _pLog;
    private ILogProvider _sLog;
    private SerialDeviceCollection _devices;
    private ListenerServiceHelper _helper = new ListenerServiceHelper();
	private System.ComponentModel.IContainer components = null;

    public ListenerService()
    {
      InitializeComponent();
    }

    #region ServiceBase callbacks
    protected override void OnStart(string[] args)
    {
      // The fields are still null on the first start, so the helper creates both log providers and
      // the device collection and writes them back through the references.
      _helper.Start(ref _pLog, ref _sLog, ref _devices);
    }

    protected override void OnPause()
    {
      _helper.Pause();
      base.OnPause();
    }

    protected override void OnContinue()
    {
      _helper.Continue();
      base.OnContinue();
    }

    protected override void OnStop()
    {
      _helper.Stop(ref _devices);
      base.OnStop();
    }

    protected override void OnShutdown()
    {
      _helper.Shutdown(ref _devices);
      base.OnShutdown();
    }
    #endregion

    #region Designer generated Code

    protected override void Dispose( bool disposing )
    {
      if( disposing )
      {
        if (components != null) 
        {
          components.Dispose();
        }
      }
      base.Dispose( disposing );
    }

    /// <summary> 
    /// Required method for Designer support - do not modify 
    /// the contents of this method with the code editor.
    /// </summary>
    private void InitializeComponent()
    {
      this.CanPauseAndContinue = true;
      this.CanShutdown = true;
      this.ServiceName = "Zenvono.Listener";
    }
    #endregion
  }
}
