/*
 * Runs SceneHost's Main with Console.Out captured, then searches the text for a frame-150 status
 * line and the pause start and end events.
 */
using System;
using System.IO;
using Xunit;

public class SceneHostTests : EngineTest
{
	[Fact]
	public void SceneHostPrintsTheFramesOfItsComponents()
	{
		var output = new StringWriter();
		TextWriter console = Console.Out;
		Console.SetOut(output);
		try { SceneHost.Program.Main(new string[0]); }
		finally { Console.SetOut(console); }
		string text = output.ToString();
		Assert.Contains("frame 150  cube y   3.00  clock scale 1.00", text);
		Assert.Contains("event: pause started", text);
		Assert.Contains("event: pause ended", text);
	}
}
