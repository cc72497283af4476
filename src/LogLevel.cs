/// <summary>
/// Six severity levels rising from Verbose (1) to Assert (6).
/// </summary>
public enum LogLevel
{
	Verbose = 1,
	Debug,
	Info,
	Warn,
	Error,
	Assert
}
