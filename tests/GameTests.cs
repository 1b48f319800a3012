/*
 * Plays whole game scenarios through Play. Each test starts from an empty store in the menu scene
 * and feeds command strings, such as handler names, "wait 2" or "hit", to Do. It then checks the
 * outcome through Controller's static getters, label text and which named objects exist. Some
 * tests reach past the commands, calling KTEnemy.Hit directly or reading EnemyGenerator's private
 * totalEnemies through reflection.
 */
using System.Linq;
using UnityEngine;
using Object = UnityEngine.Object;
using Xunit;

public class GameTests : Play {

	[Fact]
	public void WildHuntPaysEachKillOnceAndEndsWhenStaminaRunsOut(){
		Start();
		Do("WildPlayClicked", "wait 2");
		KTEnemy animal = Animals[0];
		// Hits until the animal is dead, so the next Hit lands on a dead animal. Because the store
		// started empty, the currency now equals exactly one reward.
		while(!animal.IsDead())
			animal.Hit();
		int coins = Controller.GetCurrency();
		// A hit after death must change neither the coins nor the kill count.
		animal.Hit();
		Assert.Equal(animal.reward, coins);
		Assert.Equal(coins, Controller.GetCurrency());
		Assert.Equal(1, Controller.GetTotalKills());
		Assert.Equal(coins.ToString(), Label("CurrencyLabel"));

		// Together with the earlier "wait 2" this makes 122 seconds, the same span the other tests
		// use to run the stamina out.
		Do("wait 120");
		Assert.True(Shown("GameOverPanel"));
		Assert.False(GameController.SharedController().player.GetComponent<FPSInputController>().enabled);
	}

	[Fact]
	public void AdventureWonPaysItsBonusUnlocksTheNextAndPlayStartsIt(){
		Start();
		Do("AdventuresClicked", "LevelButtonClicked LevelButton_1", "AdventuresPlayClicked", "wait 2");
		Assert.Equal(3, Animals.Length);
		Assert.All(Animals, animal => Assert.Equal(Constants.EnemyType.kEnemySeaGull, animal.Type));
		Do("hit", "hit");
		Assert.Equal("Adventure Complete", Label("TitleLabel"));
		// Two rewards of 10 plus the 200 bonus, counted from an empty store, give 220.
		Assert.Equal(2 * 10 + 200, Controller.GetCurrency());
		Assert.True(Controller.IsAdventureUnlocked(2));
		Assert.Equal(3, Controller.GetLevelStars(1));
		// Every UISprite in the scene must read "Star", so three earned stars leave no dimmed
		// background star.
		Assert.All(Object.FindObjectsOfType<UISprite>(), star => Assert.Equal("Star", star.spriteName));

		Do("AdventuresPlayClicked");
		Assert.Equal(2, Controller.adventureNumber);
		Assert.Equal("Adventure 2", Label("TitleLabel"));
	}

	[Fact]
	public void AdventureLostWhenStaminaRunsOutKeepsTheNextLocked(){
		Start();
		// With no hits in 122 seconds, the stamina runs out and the adventure fails with every
		// star dimmed.
		Do("AdventuresClicked", "LevelButtonClicked LevelButton_1", "AdventuresPlayClicked", "wait 122");
		Assert.Equal("Adventure Failed", Label("TitleLabel"));
		Assert.False(Shown("PlayButton"));
		Assert.All(Object.FindObjectsOfType<UISprite>(), star => Assert.Equal("Star_Background", star.spriteName));

		// Clicking the locked second level button must leave the menu scene loaded.
		Do("HomeClicked", "AdventuresClicked", "LevelButtonClicked LevelButton_2");
		Assert.Equal("MenuScene", Application.loadedLevelName);
		Assert.False(Object.FindObjectsOfType<UIButton>().First(button => button.name == "LevelButton_2").isEnabled);
	}

	[Fact]
	public void BattleIsWonByKillingItsThreeAnimals(){
		Start();
		Do("BattlesClicked", "Battle1Clicked", "wait 2");
		Assert.Equal(3, Animals.Length);
		Assert.All(Animals, animal => Assert.Equal(Constants.EnemyType.kEnemyDuck, animal.Type));
		Do("hit", "hit");
		Assert.False(Shown("GameOverPanel"));
		Do("hit");
		Assert.Equal("You Won!", Label("GameOverLabel"));
	}

	[Fact]
	public void BattleIsLostWhenTheProvokedAnimalsWearTheStaminaDown(){
		Start();
		// The second battle is started straight from the menu, without opening the battles panel
		// first.
		Do("Battle2Clicked", "wait 12");
		Assert.Equal("You Lost, Try Again", Label("GameOverLabel"));
	}

	[Fact]
	public void PauseStopsTheStaminaAndResumeRunsItAgain(){
		Start();
		Do("WildPlayClicked", "wait 2", "PauseClicked");
		// FindObjectOfType returns a single slider, and its value must not change during 10
		// seconds of pause.
		float stamina = Object.FindObjectOfType<UISlider>().value;
		Do("wait 10");
		Assert.True(Shown("PausePanel"));
		Assert.Equal(stamina, Object.FindObjectOfType<UISlider>().value);

		Do("ResumeClicked", "wait 1");
		Assert.False(Shown("PausePanel"));
		Assert.True(Object.FindObjectOfType<UISlider>().value < stamina);
	}

	[Fact]
	public void RestartReloadsTheGameAndHomeGoesToTheMenu(){
		Start();
		Do("WildPlayClicked", "wait 2", "hit");
		GameController first = GameController.SharedController();
		Do("RestartClicked");
		// A different controller instance shows that the restart rebuilt the scene rather than
		// reusing it.
		Assert.NotSame(first, GameController.SharedController());
		Assert.Equal("0", Label("CurrencyLabel"));
		Assert.True(Shown("LoadingPanel"));

		Do("HomeClicked");
		Assert.Equal("MenuScene", Application.loadedLevelName);
	}

	[Fact]
	public void UpgradesFromTheGameOverOpensTheMenusUpgradesWithItsPopup(){
		Start();
		Do("WildPlayClicked", "wait 122", "UpgradesClicked");
		Assert.Equal("MenuScene", Application.loadedLevelName);
		Assert.True(Shown("UpgradesPanel"));
		Assert.True(Shown("UpgradesPopup"));
		Do("UpgradesPopupClicked");
		Assert.False(Shown("UpgradesPopup"));
	}

	[Fact]
	public void CameraSwitchesOnlyAfterItsStartMove(){
		Start();
		Do("WildPlayClicked", "CameraClicked");
		SmoothFollow follow = Camera.main.GetComponent<SmoothFollow>();
		// A camera click before the start move ends leaves SmoothFollow at its distance of 10. A
		// click 1.5 seconds later enables it, and the next click switches the height from 40 to 5.
		Assert.Equal(10.0f, follow.distance);
		Do("wait 1.5", "CameraClicked");
		Assert.True(follow.enabled);
		Assert.Equal(40.0f, follow.height);
		Do("CameraClicked");
		Assert.Equal(5.0f, follow.height);
	}

	[Fact]
	public void RainFallsOnTheSixthPlay(){
		Start();
		// One play and four restarts make five plays without rain; the fifth restart is the sixth
		// play.
		Do("WildPlayClicked", "RestartClicked", "RestartClicked", "RestartClicked", "RestartClicked");
		Assert.False(Shown("LightRain") || Shown("HeavyRain"));
		Do("RestartClicked");
		Assert.True(Shown("LightRain") || Shown("HeavyRain"));
	}

	[Fact]
	public void AnimalOutOfSightGoesBackToThePool(){
		Start();
		Do("WildPlayClicked", "wait 2");
		KTEnemy animal = Animals[0];
		int count = Animals.Length;
		// An ordinary animal that leaves sight is freed back to the pool rather than destroyed, so
		// the count drops by one while the object remains.
		Do("unseen");
		Assert.Equal(count - 1, Animals.Length);
		Assert.True(animal.IsFree());

		KTEnemy mate = Animals[0];
		mate.extra = Constants.ExtraType.kExtraMate;
		Do("unseen");
		// A mate is destroyed instead, and Unity's overloaded == makes a destroyed object compare
		// equal to null.
		Assert.True(mate.gameObject == null);
	}

	[Fact]
	public void WavesPlaceThreeToFiveAnimalsThenOneWhenFiveOrFewerPlacesAreLeft(){
		Start();
		Do("WildPlayClicked", "wait 1.1");
		// totalEnemies is private, so it is read through reflection after each wave.
		var totalEnemies = typeof(EnemyGenerator).GetField("totalEnemies", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance);
		EnemyGenerator generator = Object.FindObjectOfType<EnemyGenerator>();
		int placed = (int)totalEnemies.GetValue(generator);
		Assert.InRange(placed, 3, 5);
		// Worked example: with 15 placed, 10 places are left, so the wave must add 3 to 5. With 22
		// placed, only 3 are left, so it must add exactly 1. The loop stops at 25.
		while(placed < 25){
			Do("wait 10");
			int now = (int)totalEnemies.GetValue(generator);
			if(25 - placed > 5)
				Assert.InRange(now - placed, 3, 5);
			else
				Assert.Equal(1, now - placed);
			placed = now;
		}

		KTEnemy mate = Animals[0];
		mate.extra = Constants.ExtraType.kExtraMate;
		Do("unseen");
		// The ten game seconds must finish within ten real seconds, so a generator that stalls
		// after the mate leaves fails this assert instead of blocking the run.
		Assert.True(System.Threading.Tasks.Task.Run(() => Do("wait 10")).Wait(10000));
		// Losing the mate takes one off the 25, and no replacement is placed.
		Assert.Equal(24, (int)totalEnemies.GetValue(generator));
	}

	[Fact]
	public void AdventuresPanelDimsTheStarsPastTheOnesEarned(){
		Start();
		Do("WildPlayClicked");
		AdventuresPanel panel = GameController.SharedController().adventuresPanel;
		// Two earned stars light the first two stars and dim the third.
		panel.Init(Constants.AdventuresPanelType.kAdventuresPanelCompleted, "Adventure Complete", string.Empty, string.Empty, 2);
		Assert.Equal(new[] { "Star", "Star", "Star_Background" }, panel.stars.Select(star => star.spriteName));

		panel.Init(Constants.AdventuresPanelType.kAdventuresPanelFailed, "Adventure Failed", string.Empty, string.Empty, 0);
		Assert.False(Shown("PlayButton"));
		panel.Init(Constants.AdventuresPanelType.kAdventuresPanelStart, "Adventure 1", string.Empty, string.Empty, -1);
		Assert.True(Shown("PlayButton"));
		// A failed result followed by a completed one must bring the play button back, and three
		// stars light all three.
		panel.Init(Constants.AdventuresPanelType.kAdventuresPanelFailed, "Adventure Failed", string.Empty, string.Empty, 0);
		panel.Init(Constants.AdventuresPanelType.kAdventuresPanelCompleted, "Adventure Complete", string.Empty, string.Empty, 3);
		Assert.True(Shown("PlayButton"));
		Assert.Equal(new[] { "Star", "Star", "Star" }, panel.stars.Select(star => star.spriteName));
	}
}
