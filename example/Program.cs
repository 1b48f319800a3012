/*
 * Drives the game from standard input: Main registers the two scene builders, loads the menu and
 * prints View after the load and after each command that Run accepts. Run either moves time,
 * shoots an animal, hides one, presses Escape, or calls a parameterless method by name on
 * whichever click handler the loaded scene has. Calls go through Host.Click, so a level that a
 * call asks for is loaded before the next View is printed.
 */
using System;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Text;
using UnityEngine;
using Object = UnityEngine.Object;

/// <summary>
/// Plays Unity's part: loads "MenuScene", then runs one command a line from standard input and
/// prints what a player would see.
/// </summary>
public static class Program {

	public static void Main(string[] args){
		// This only changes the reported platform, which Menu.ShowRewardedVideo checks to choose
		// its mobile path.
		if(args.Contains("--android"))
			Application.platform = RuntimePlatform.Android;
		Scenes.Register();
		Host.LoadLevel("MenuScene");
		Console.WriteLine(View());
		string line;
		while((line = Console.ReadLine()) != null){
			Console.WriteLine("> " + line);
			Console.WriteLine(Run(line) ? View() : "unknown command: " + line);
		}
	}

	/// <summary>
	/// A button's method of the scene's click handler, "wait S", "hit", "unseen" or "back".
	/// </summary>
	public static bool Run(string line){
		string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
		if(words.Length == 0)
			return false;
		KTEnemy animal;
		switch(words[0]){
		case "wait":
			// For example, "wait 1.5" runs 75 frames of 0.02 seconds each.
			Host.Run(float.Parse(words[1], CultureInfo.InvariantCulture));
			return true;
		case "hit":
			// Inactive objects are not found, so hidden pooled animals are left out, and the
			// filter leaves out dead ones.
			animal = Object.FindObjectsOfType<KTEnemy>().FirstOrDefault(enemy => !enemy.IsDead());
			if(animal != null)
				Host.Click(animal.Hit);
			return true;
		case "unseen":
			animal = Object.FindObjectOfType<KTEnemy>();
			if(animal != null)
				Host.Click(() => animal.transform.GetChild(0).gameObject.SendMessage("OnBecameInvisible"));
			return true;
		case "back":
			Host.PressKey(KeyCode.Escape);
			return true;
		}
		// The cast lets ?? join the two handler types. The menu scene builds only the first
		// handler and the game scene only the second.
		MonoBehaviour handler = (MonoBehaviour)Object.FindObjectOfType<MenuClickHandler>() ?? Object.FindObjectOfType<GameplayClickHandler>();
		// Only a public parameterless method matches, and its name must be typed exactly.
		MethodInfo method = handler.GetType().GetMethod(words[0], Type.EmptyTypes);
		if(method == null)
			return false;
		if(words.Length > 1)
			UIButton.current = Object.FindObjectsOfType<UIButton>().First(button => button.name == words[1]);
		Host.Click(() => method.Invoke(handler, null));
		return true;
	}

	public static string View(){
		StringBuilder view = new StringBuilder("scene: " + Application.loadedLevelName + "\n");
		// Only objects that are active in the hierarchy are found, so the list shows the panels
		// and popups that are open.
		GameObject[] panels = Object.FindObjectsOfType<Transform>().Select(t => t.gameObject)
			.Where(go => go.name.EndsWith("Panel") || go.name.EndsWith("Popup")).ToArray();
		view.Append("panels: " + string.Join(", ", panels.Select(go => go.name)) + "\n");
		view.Append("labels: " + string.Join(" | ", Object.FindObjectsOfType<UILabel>().Select(label => label.name + "=" + label.text)) + "\n");
		foreach(UISprite sprite in Object.FindObjectsOfType<UISprite>())
			view.Append(sprite.name + ": " + sprite.spriteName + "\n");
		foreach(UIButton button in Object.FindObjectsOfType<UIButton>().Where(button => !button.isEnabled))
			view.Append(button.name + ": locked\n");
		foreach(UISlider slider in Object.FindObjectsOfType<UISlider>())
			view.Append("stamina left: " + (slider.value * 100).ToString("0") + "%\n");
		view.Append("coins: " + Controller.GetCurrency() + "\n");
		view.Append("animals out: " + Object.FindObjectsOfType<KTEnemy>().Length);
		return view.ToString();
	}
}
