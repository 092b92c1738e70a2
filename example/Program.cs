// The start: does the Unity engine's part for the game. It loads scene 0, then runs a frame of
// 1/60 s for each line of standard input and prints the scene after it. A line is a button or key
// pressed for that frame (Start, Jump_01, E), an axis held until changed (KB_Horizontal_01=1),
// a contact begun (A>B) or ended (A<B), or a number of frames to run with nothing pressed.
using System;
using System.Globalization;
using UnityEngine;
using UnityEngine.SceneManagement;

Scenes.Register();
SceneManager.LoadScene(0);
int frame = 0;
string line;
while ((line = Console.ReadLine()) != null) {
	line = line.Trim();
	int frames = 1;
	string[] pair;
	if (int.TryParse(line, out int count)) {
		frames = count;
	} else if ((pair = line.Split('=')).Length == 2) {
		Input.SetAxis(pair[0], float.Parse(pair[1], CultureInfo.InvariantCulture));
	} else if ((pair = line.Split('>')).Length == 2) {
		Scenes.Contact(pair[0], pair[1], "OnTriggerEnter2D");
	} else if ((pair = line.Split('<')).Length == 2) {
		Scenes.Contact(pair[0], pair[1], "OnTriggerExit2D");
	} else if (Enum.TryParse(line, out KeyCode key)) {
		Input.Press(key);
	} else if (line.Length > 0) {
		Input.Press(line);
	}
	for (int i = 0; i < frames; i++) {
		Engine.Frame(1 / 60f);
		frame++;
	}
	Console.WriteLine("frame " + frame + ", level " + Application.loadedLevel);
	foreach (GameObject obj in Engine.scene) {
		if (obj.activeSelf) {
			Console.WriteLine("  " + Describe(obj));
		}
	}
	if (Application.quitRequested) {
		Console.WriteLine("quit");
		break;
	}
}

static string Describe(GameObject obj) {
	string text = obj.name + " " + (Vector2)obj.transform.position;
	Animator anim = obj.GetComponent<Animator>();
	if (anim) {
		foreach (var parameter in anim.parameters) {
			if (parameter.Value is true) {
				text += " " + parameter.Key;
			} else if (parameter.Value is int number && number != 0) {
				text += " " + parameter.Key + "=" + number;
			}
		}
	}
	Rigidbody2D body = obj.GetComponent<Rigidbody2D>();
	if (body && (body.velocity.x != 0 || body.velocity.y != 0)) {
		text += " velocity " + body.velocity;
	}
	return text;
}
