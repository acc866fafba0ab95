using UnityEngine;

/// <summary>
/// Shows the latest value logged under each name as a line of DebuggingOutput.
/// </summary>
public static class DebugGraph
{
	public static void Log(string name, Vector3 value)
	{
		DebuggingOutput.AddOutput(name, name + ": " + value);
	}
}
