using System;
using System.Windows.Forms;
using Zenvono.Common;
using Zenvono.Common.Logging;
using Zenvono.SerialDevices;

namespace SimulationExample
{
    /// <summary>
    /// Example: loads DSD201 software simulations, one for each active port in
    /// Simulation.default.text.setting, and prints each record that reaches TxQueue. Choose a file
    /// of DSD201 frames in a simulation's dialog, then Go, Stop or Get One. The log goes to
    /// Simulation.log beside the program.
    /// </summary>
    static class Program
    {
        [STAThread]
        static void Main()
        {
            TextSettings.GetInstance().Load(Utilities.GetInstallPath(), "Simulation");
            TextLog log = new TextLog(Utilities.PathSlash(Utilities.GetInstallPath()) + "Simulation.log");
            log.Initialize();

            SerialDeviceCollection devices = new SerialDeviceCollection(log);
            devices.SerialDeviceType = SupportedSerialDevices.DSD201SoftwareSimulation;
            devices.LoadDevices();
            Console.WriteLine("{0} simulated DSD201 loaded", devices.Count);

            Timer timer = new Timer();
            timer.Interval = 200;
            timer.Tick += delegate
            {
                while (TxQueue.GetInstance().Count > 0)
                    Console.WriteLine(TxQueue.GetInstance().Dequeue().ToString(true));
            };
            timer.Start();
            Application.Run();
        }
    }
}
