// Stand-in for the maker's shared library (exceptions and tracing): only the members that the
// program calls.
using System;
using System.Diagnostics;

namespace SWConfigDataSharedLib.Exceptions
{
    public class SBaseException : Exception
    {
        public SBaseException(string message) : base(message) { }
    }

    public class UserDbException : SBaseException
    {
        public UserDbException(string message) : base(message) { }
    }
}

namespace SWConfigDataSharedLib.Tracing
{
    /// <summary>
    /// Writes the traces of one class through System.Diagnostics.Trace, as far as the switch's
    /// level lets them through.
    /// </summary>
    public class STraceInfo
    {
        private TraceSwitch m_Switch;
        private string m_Source;

        public STraceInfo(TraceSwitch traceSwitch, Type type)
        {
            m_Switch = traceSwitch;
            m_Source = type.Name;
        }

        public void TraceError(string method, string format, params object[] args)
        {
            Write(m_Switch.TraceError, "Error", method, format, args);
        }

        public void TraceWarning(string method, string format, params object[] args)
        {
            Write(m_Switch.TraceWarning, "Warning", method, format, args);
        }

        public void TraceInfo(string method, string format, params object[] args)
        {
            Write(m_Switch.TraceInfo, "Info", method, format, args);
        }

        public void TraceVerbose(string method, string format, params object[] args)
        {
            Write(m_Switch.TraceVerbose, "Verbose", method, format, args);
        }

        /// <summary>Traces the exception with its stack as an error, or as a warning.</summary>
        public void TraceException(Exception exception, bool isError)
        {
            Write(isError ? m_Switch.TraceError : m_Switch.TraceWarning, isError ? "Error" : "Warning",
                "Exception", exception.ToString(), new object[0]);
        }

        private void Write(bool enabled, string level, string method, string format, object[] args)
        {
            if (enabled)
                Trace.WriteLine(string.Format("{0:yyyy-MM-dd HH:mm:ss} {1} {2}.{3}: {4}", DateTime.Now, level, m_Source, method,
                    args.Length == 0 ? format : string.Format(format, args)));
        }
    }
}
