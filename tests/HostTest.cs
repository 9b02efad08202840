using System;
using System.IO;
using UnityEngine;
using Xunit;

// The engine is one static world: the tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Starts the example program afresh, as its start command does, and types its commands.
/// </summary>
public abstract class HostTest {
	readonly StringWriter output = new StringWriter();

	protected HostTest() {
		Engine.Reset();
		Console.SetOut(output);
	}

	protected string Output {
		get { return output.ToString(); }
	}

	protected void Run(params string[] commands) {
		foreach (string command in commands) {
			Program.Run(command);
		}
	}

	protected static T Find<T>(string name) where T : Component {
		return GameObject.Find(name).GetComponent<T>();
	}

	/// <summary>
	/// The alpha of the last frame's fade texture.
	/// </summary>
	protected static float FadeAlpha() {
		return Engine.lastGUI.Find(e => e.kind == "DrawTexture").alpha;
	}
}
