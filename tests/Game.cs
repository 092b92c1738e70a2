using System;
using System.IO;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

// The engine is one shared scene, so tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Loads a level with the example's scene builders and runs frames of 1/60 s, as the example does.
/// </summary>
static class Game {

	static StringWriter output;

	/// <summary>
	/// What was printed since the level loaded: the sounds played.
	/// </summary>
	public static string Printed {
		get { return output.ToString(); }
	}

	public static void Load(int level) {
		Engine.Reset();
		Scenes.Register();
		output = new StringWriter();
		Console.SetOut(output);
		SceneManager.LoadScene(level);
		Run(1);
	}

	public static void Run(int frames) {
		for (int i = 0; i < frames; i++) {
			Engine.Frame(1 / 60f);
		}
	}

	/// <summary>
	/// Presses the button for one frame.
	/// </summary>
	public static void Press(string button) {
		Input.Press(button);
		Run(1);
	}

	public static Transform Find(string name) {
		return GameObject.Find(name).transform;
	}
}
