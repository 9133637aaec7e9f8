// Stand-in for WMI (System.Management), which Mono does not implement. Only Win32_Process objects
// are stood in for, read from /proc; every other object and query fails with ManagementException.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Text.RegularExpressions;

namespace System.Management
{
    /// <summary>
    /// A WMI object named by its path, such as win32_process.handle='42'.
    /// </summary>
    public class ManagementObject : IDisposable
    {
        private readonly string _path;
        private readonly Dictionary<string, object> _properties = new Dictionary<string, object>();

        public ManagementObject(string path)
        {
            _path = path;
        }

        public object this[string propertyName]
        {
            get { return _properties[propertyName]; }
        }

        /// <summary>
        /// Reads the object's properties; throws ManagementException when there is no such object.
        /// </summary>
        public void Get()
        {
            var match = Regex.Match(_path, @"^win32_process\.handle='(\d+)'$", RegexOptions.IgnoreCase);
            if (!match.Success)
            {
                throw new ManagementException("Not found: " + _path);
            }
            var folder = "/proc/" + match.Groups[1].Value;
            try
            {
                var stat = File.ReadAllText(folder + "/stat");
                // The fields after the command name, which is in brackets: state, then parent id.
                _properties["ParentProcessId"] = uint.Parse(stat.Substring(stat.LastIndexOf(')') + 2).Split(' ')[1]);
                _properties["CommandLine"] = File.ReadAllText(folder + "/cmdline").Replace('\0', ' ').Trim();
            }
            catch (IOException)
            {
                throw new ManagementException("Not found: " + _path);
            }
        }

        public void Dispose()
        {
        }
    }

    public class ManagementException : Exception
    {
        internal ManagementException(string message) : base(message)
        {
        }
    }

    public class ObjectQuery
    {
        public ObjectQuery(string queryString)
        {
        }
    }

    public class WqlObjectQuery : ObjectQuery
    {
        public WqlObjectQuery(string queryString) : base(queryString)
        {
        }
    }

    public class SelectQuery : WqlObjectQuery
    {
        public SelectQuery(string className) : base("select * from " + className)
        {
        }
    }

    /// <summary>
    /// A WMI query; no query is stood in for.
    /// </summary>
    public class ManagementObjectSearcher
    {
        public ManagementObjectSearcher(ObjectQuery query)
        {
        }

        public ManagementObjectCollection Get()
        {
            throw new ManagementException("WMI queries are not stood in for");
        }
    }

    public class ManagementObjectCollection : IEnumerable
    {
        public IEnumerator GetEnumerator()
        {
            throw new ManagementException("WMI queries are not stood in for");
        }
    }
}
