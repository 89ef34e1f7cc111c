/*
 * Registers the listener as a Windows service when the assembly is run through the installer
 * tooling, which the RunInstaller attribute marks it for. InitializeComponent sets the service to
 * run under the LocalSystem account, start automatically, and use the same service name that
 * ListenerService sets.
 */
using System.Configuration.Install;
using System.ServiceProcess;

namespace Zenvono.Listener
{
  [System.ComponentModel.RunInstaller(true)]
  public class ProjectInstaller : Installer
  {
    private System.ComponentModel.IContainer components;
    private ServiceProcessInstaller ListenerProcessInstaller;
    private ServiceInstaller ListenerInstaller;

    public ProjectInstaller()
    {
      InitializeComponent();	
    }

    /// <summary> 
    /// Clean up any resources being used.
    /// </summary>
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

    #region Designer generated Code

    /// <summary> 
    /// Required method for Designer support - do not modify 
    /// the contents of this method with the code editor.
    /// </summary>
    private void InitializeComponent()
    {
      ListenerProcessInstaller = new ServiceProcessInstaller();
      ListenerInstaller = new ServiceInstaller();

      ListenerProcessInstaller.Account = ServiceAccount.LocalSystem;
      ListenerProcessInstaller.Password = null;
      ListenerProcessInstaller.Username = null;

      ListenerInstaller.Description = "Responds to Zenvono Device communications and stores them in the Zenvono.Reporting database";
      ListenerInstaller.DisplayName = "Zenvono.Listener";
      ListenerInstaller.ServiceName = "Zenvono.Listener";
      ListenerInstaller.StartType = ServiceStartMode.Automatic;

      Installers.AddRange(new System.Configuration.Install.Installer[] {ListenerProcessInstaller, ListenerInstaller});

	}
    #endregion
  }
}
