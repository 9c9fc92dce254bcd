// Stand-in for WMI event queries: polls the input devices file at the query's WITHIN interval and raises
// __InstanceCreationEvent or __InstanceDeletionEvent for pointing devices that appear or go.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text.RegularExpressions;
using System.Threading;

namespace System.Management
{
    public class WqlEventQuery
    {
        public WqlEventQuery(string queryOrEventClassName)
        {
            QueryString = queryOrEventClassName;
        }

        public string QueryString { get; private set; }
    }

    public class EventArrivedEventArgs : EventArgs
    {
        internal EventArrivedEventArgs(ManagementBaseObject newEvent)
        {
            NewEvent = newEvent;
        }

        public ManagementBaseObject NewEvent { get; private set; }
    }

    public delegate void EventArrivedEventHandler(object sender, EventArrivedEventArgs e);

    public class ManagementEventWatcher : IDisposable
    {
        private ManualResetEvent stopped;

        public ManagementEventWatcher()
        {
        }

        public ManagementEventWatcher(WqlEventQuery query)
        {
            Query = query;
        }

        public WqlEventQuery Query { get; set; }

        public event EventArrivedEventHandler EventArrived;

        /// <summary>
        /// Devices present at Start raise nothing; later changes are seen at the next poll.
        /// </summary>
        public void Start()
        {
            Stop();
            string query = Query.QueryString;
            bool creation = Regex.IsMatch(query, @"\bFROM\s+__InstanceCreationEvent\b", RegexOptions.IgnoreCase);
            bool pointingDevices = InputDevices.NamesPointingDevices(query);
            Match within = Regex.Match(query, @"\bWITHIN\s+([0-9.]+)", RegexOptions.IgnoreCase);
            TimeSpan interval = TimeSpan.FromSeconds(within.Success ? double.Parse(within.Groups[1].Value, CultureInfo.InvariantCulture) : 1);

            ManualResetEvent stop = new ManualResetEvent(false);
            stopped = stop;
            Dictionary<string, ManagementObject> known = InputDevices.PointingDevices();
            Thread poller = new Thread(() =>
            {
                while (!stop.WaitOne(interval))
                {
                    // A query on any class other than Win32_PointingDevice still polls but raises
                    // nothing in this stub, whereas WMI reports events for the class the query
                    // names.
                    if (!pointingDevices)
                        continue;
                    Dictionary<string, ManagementObject> now = InputDevices.PointingDevices();
                    // Any event class other than __InstanceCreationEvent is handled as deletion in
                    // this stub, so a modification query reports devices that were removed; in WMI
                    // such a query reports instances that changed.
                    Dictionary<string, ManagementObject> from = creation ? now : known;
                    Dictionary<string, ManagementObject> to = creation ? known : now;
                    foreach (KeyValuePair<string, ManagementObject> device in from)
                    {
                        if (to.ContainsKey(device.Key) || stop.WaitOne(0))
                            continue;
                        ManagementBaseObject instanceEvent = new ManagementBaseObject();
                        instanceEvent.Set("TargetInstance", device.Value);
                        EventArrivedEventHandler handler = EventArrived;
                        if (handler != null)
                            handler(this, new EventArrivedEventArgs(instanceEvent));
                    }
                    known = now;
                }
            });
            poller.IsBackground = true;
            poller.Start();
        }

        public void Stop()
        {
            if (stopped != null)
            {
                stopped.Set();
                stopped = null;
            }
        }

        public void Dispose()
        {
            Stop();
        }
    }
}
