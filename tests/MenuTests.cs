/*
 * Checks the menu flows: first-run stats and upgrade prices, the kills list, rewarded videos,
 * Android ads and persistence across runs. Most tests play in-process through Play and find ad
 * calls by counting text in the captured console. The last test instead runs the game twice as
 * separate dotnet processes that share one PlayerPrefs folder, and matches text in their standard
 * output.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;
using Object = UnityEngine.Object;

public class MenuTests : Play {

	[Fact]
	public void FirstRunSeedsTheStatsAndUpgradesAreBoughtRefusedAndCapped(){
		Start();
		Assert.Equal(new[] { 20, 30, 120, 100, 100, 100 }, new[] { Controller.GetStrength(), Controller.GetSpeed(), Controller.GetStamina(),
			Controller.GetStrengthUpgradePrice(), Controller.GetSpeedUpgradePrice(), Controller.GetStaminaUpgradePrice() });
		// With zero coins the purchase is refused, so strength stays at 20 and no popup opens.
		Do("UpgradesClicked", "StrengthUpgradeClicked");
		Assert.Equal(20, Controller.GetStrength());
		Assert.False(Shown("UpgradesPopup"));

		Controller.UpdateCurrency(200000);
		Do("SpeedUpgradeClicked", "StaminaUpgradeClicked");
		Assert.Equal(new[] { 32, 240 }, new[] { Controller.GetSpeed(), Controller.GetStamina() });
		for(int i = 0; i < 10; i++)
			Do("StrengthUpgradeClicked");
		// The earlier refused click leaves strength at 1 point. Nine buys at 100, 200 and so on up
		// to 25600 cost 100 × 511 = 51100 and add 6 strength each, reaching 10 points. The tenth
		// click is then refused even though 148700 coins remain, and the next price shows as
		// 51200.
		Assert.Equal(20 + 9 * 6, Controller.GetStrength());
		Assert.Equal(200000 - 200 - 100 * 511, Controller.GetCurrency());
		Assert.Equal("10", Label("StrengthPoints"));
		Assert.Equal("51200", Label("StrengthPrice"));
		Assert.Equal(Controller.GetCurrency().ToString(), Label("CurrencyLabel"));
	}

	[Fact]
	public void KillsListShowsTheKillsOfEachAnimal(){
		Start();
		Do("WildPlayClicked", "wait 2");
		KTEnemy killed = Animals[0];
		while(!killed.IsDead())
			Do("hit");
		Do("HomeClicked", "KillsClicked");
		// Substring(6) drops the six-letter "kEnemy" prefix, so a kEnemyDuck kill is read from the
		// label DuckKills.
		Assert.Equal("1", Label(killed.Type.ToString().Substring(6) + "Kills"));
		Assert.Equal("1", Label("TotalKills"));
		Do("KillsBackClicked");
		Assert.True(Shown("MainPanel"));
	}

	[Fact]
	public void RewardedVideoPaysOnceForEachVideoOnTheDesktopAndOnAndroid(){
		foreach(bool android in new[] { false, true }){
			Start(android);
			Do("ShowRewardedVideo");
			Assert.Equal(100, Controller.GetCurrency());
			Do("ShowRewardedVideo");
			Assert.Equal(300, Controller.GetCurrency());
			Assert.Equal("300", Label("CurrencyLabel"));
		}
		// Start does not clear the captured output, so this count covers both platform runs.
		Assert.Equal(2, Count("Heyzap showed rewarded video"));
	}

	[Fact]
	public void AndroidShowsMoreGamesAndAnInterstitialOnEachSecondGameOverAndRestart(){
		Start(true);
		Do("MoreGamesPressed");
		Assert.Equal(1, Count("Chartboost showed more apps"));

		Do("Battle2Clicked", "wait 18");
		Assert.True(Shown("GameOverPanel"));
		Do("RestartClicked", "wait 18");
		Assert.Equal(1, Count("Heyzap showed interstitial"));
		Do("RestartClicked");
		Assert.Equal(2, Count("Heyzap showed interstitial"));

		Do("back");
		Assert.Equal("MenuScene", Application.loadedLevelName);
	}

	[Fact]
	public void SecondRunKeepsCoinsUpgradesKillsAndUnlockedAdventures(){
		string folder = Directory.CreateTempSubdirectory().FullName;
		Run(folder, "AdventuresClicked", "LevelButtonClicked LevelButton_1", "AdventuresPlayClicked", "wait 2", "hit", "hit", "HomeClicked", "UpgradesClicked", "StrengthUpgradeClicked");
		string second = Run(folder, "KillsClicked", "AdventuresClicked", "UpgradesClicked");
		Assert.Contains("TotalKills=2", second);
		Assert.Contains("Level1Stars=3", second);
		Assert.DoesNotContain("LevelButton_2: locked", second);
		Assert.Contains("LevelButton_3: locked", second);
		Assert.Contains("StrengthPoints=2 | StrengthPrice=200", second);
		Assert.EndsWith("coins: 120\nanimals out: 0", second.TrimEnd());
	}

	private static string Run(string folder, params string[] commands){
		ProcessStartInfo start = new ProcessStartInfo("dotnet", Path.Combine(AppContext.BaseDirectory, "Example.dll"));
		start.Environment["PLAYERPREFS_DIR"] = folder;
		start.RedirectStandardInput = true;
		start.RedirectStandardOutput = true;
		using(Process process = Process.Start(start)){
			process.StandardInput.Write(string.Join("\n", commands) + "\n");
			// Closing input marks the end of the commands. The output is read to the end before
			// WaitForExit, so a full pipe cannot stall the child process.
			process.StandardInput.Close();
			string output = process.StandardOutput.ReadToEnd();
			process.WaitForExit();
			Assert.Equal(0, process.ExitCode);
			return output;
		}
	}
}
