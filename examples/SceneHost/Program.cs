using System;
using UnityEngine;
using UnityEngine.StandIn;

namespace SceneHost
{
	/// <summary>
	/// Plays the engine's part: builds a small scene from the scripts' components, steps frames with
	/// some input and prints what the components did.
	/// </summary>
	public static class Program
	{
		public static void Main(string[] args)
		{
			Player.Reset();

			// A cube that KeyTweenDemo moves along y while the clock and the event bus report.
			GameObject cube = new GameObject("Cube", typeof(KeyTweenDemo));
			cube.transform.position = new Vector3(0f, 1f, 0f);
			EventBus.AddListener(CoreEventType.OnPauseStarted, () => Console.WriteLine("  event: pause started"));
			EventBus.AddListener(CoreEventType.OnPauseEnded, () => Console.WriteLine("  event: pause ended"));
			GameTimeController.StartPlayTimer();

			for (int frame = 1; frame <= 150; frame++)
			{
				// Key 1 is tapped on the first frame: KeyTweenDemo starts its linear tween from -2 to 2.
				if (frame == 1) { Player.Press(KeyCode.Alpha1); }
				if (frame == 2) { Player.Release(KeyCode.Alpha1); }
				if (frame == 60) { GameTimeController.Pause(); }
				if (frame == 90) { GameTimeController.Resume(); }
				Player.Step(0.02f);
				if (frame % 15 == 0)
				{
					Console.WriteLine("frame {0,3}  cube y {1,6:F2}  clock scale {2:F2}  game time {3:F2}  play time {4:F2}",
						frame, cube.transform.position.y, GameTimeController.Scale, GameTimeController.GameTime, GameTimeController.PlayTime);
				}
			}
			Player.Quit();
		}
	}
}
