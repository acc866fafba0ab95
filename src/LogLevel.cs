/// <summary>
/// Message levels from the most to the least severe; GameLog drops the levels above its MinLevel.
/// </summary>
public enum LogLevel
{
	Exception,
	Error,
	Warning,
	Info,
	Verbose
}
