// Stand-in for the logging settings of the OneSignal SDK (not served here).
namespace OneSignalSDK.DotNet.Core.Debug;

public class DebugManager
{
    public LogLevel LogLevel { get; set; }
}

public enum LogLevel
{
    NONE,
    FATAL,
    ERROR,
    WARN,
    INFO,
    DEBUG,
    VERBOSE
}
