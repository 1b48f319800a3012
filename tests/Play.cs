/*
 * Each test calls Start first. Start resets the static state the game keeps between scenes, points
 * PlayerPrefs at a new temporary folder and redirects the console into output, and Dispose
 * restores the console. Tests run one at a time because they share that state.
 */
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;
using Object = UnityEngine.Object;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Starts the game as the example does, from an empty store, and plays commands through it.
/// </summary>
public abstract class Play : IDisposable {

	protected StringWriter output = new StringWriter();
	private TextWriter console = Console.Out;

	protected void Start(bool android = false){
		PlayerPrefs.Folder = Directory.CreateTempSubdirectory().FullName;
		// Clearing the private isInitialized flag makes Controller initialize again from the new,
		// empty store.
		typeof(Controller).GetField("isInitialized", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, false);
		Controller.adventureNumber = 0;
		Controller.shouldSwitchToUpgrades = false;
		AdManager.UnRegisterRewardVideoCompletion();
		Time.timeScale = 1.0f;
		Application.platform = android ? RuntimePlatform.Android : RuntimePlatform.LinuxPlayer;
		Console.SetOut(output);
		Scenes.Register();
		Host.LoadLevel("MenuScene");
	}

	protected void Do(params string[] commands){
		foreach(string command in commands)
			Assert.True(Program.Run(command), command);
	}

	protected static bool Shown(string name){
		return Object.FindObjectsOfType<Transform>().Any(t => t.name == name);
	}

	protected static string Label(string name){
		return Object.FindObjectsOfType<UILabel>().First(label => label.name == name).text;
	}

	protected static KTEnemy[] Animals {
		get { return Object.FindObjectsOfType<KTEnemy>(); }
	}

	protected int Count(string text){
		// Splitting on the text gives one more piece than there are matches: "a x b x" split on
		// "x" gives three pieces for two matches.
		return output.ToString().Split(text).Length - 1;
	}

	public void Dispose(){
		Console.SetOut(console);
	}
}
