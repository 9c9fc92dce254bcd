// Stand-in for WMI (System.Management): the object, collection and searcher members the suite calls.
using System;
using System.Collections;
using System.Collections.Generic;

namespace System.Management
{
    public class PropertyData
    {
        internal PropertyData(string name, object value)
        {
            Name = name;
            Value = value;
        }

        public string Name { get; private set; }
        public object Value { get; private set; }
    }

    public class ManagementBaseObject
    {
        private readonly List<PropertyData> properties = new List<PropertyData>();

        public IEnumerable<PropertyData> Properties
        {
            get { return properties; }
        }

        public object this[string propertyName]
        {
            get { return GetPropertyValue(propertyName); }
        }

        public object GetPropertyValue(string propertyName)
        {
            PropertyData property = properties.Find(p => p.Name == propertyName);
            // A missing property throws ArgumentException in this stub; System.Management throws
            // ManagementException (Not found).
            if (property == null)
                throw new ArgumentException("Not found: " + propertyName);
            return property.Value;
        }

        internal void Set(string name, object value)
        {
            properties.Add(new PropertyData(name, value));
        }
    }

    public class ManagementObject : ManagementBaseObject
    {
    }

    public class ManagementObjectCollection : IEnumerable<ManagementObject>, IDisposable
    {
        private readonly IEnumerable<ManagementObject> objects;

        internal ManagementObjectCollection(IEnumerable<ManagementObject> objects)
        {
            this.objects = objects;
        }

        public IEnumerator<ManagementObject> GetEnumerator()
        {
            return objects.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }

        /// <summary>
        /// The body is empty and frees nothing, unlike System.Management, whose collection releases
        /// its WMI objects.
        /// </summary>
        public void Dispose()
        {
        }
    }

    public class ManagementObjectSearcher : IDisposable
    {
        private readonly string queryString;

        public ManagementObjectSearcher(string queryString)
        {
            this.queryString = queryString;
        }

        public ManagementObjectCollection Get()
        {
            if (!InputDevices.NamesPointingDevices(queryString))
                return new ManagementObjectCollection(new ManagementObject[0]);
            return new ManagementObjectCollection(InputDevices.PointingDevices().Values);
        }

        public void Dispose()
        {
        }
    }
}
