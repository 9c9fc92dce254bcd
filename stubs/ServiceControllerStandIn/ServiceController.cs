// Plain stand-in for the Windows Service Control Manager, as the agent asks it for the WMI service
// ("Winmgmt"). Here WMI is the stubs/ManagementStandIn replacement, which needs no service, so every
// service reads as running.
using System.Threading;

namespace System.ServiceProcess
{
    public enum ServiceControllerStatus
    {
        Stopped = 1,
        Running = 4
    }

    public class ServiceController
    {
        public ServiceController(string name)
        {
            ServiceName = name;
        }

        public string ServiceName { get; private set; }

        public ServiceControllerStatus Status
        {
            get { return ServiceControllerStatus.Running; }
        }

        public void WaitForStatus(ServiceControllerStatus desiredStatus)
        {
            while (Status != desiredStatus)
                Thread.Sleep(250);
        }
    }
}
