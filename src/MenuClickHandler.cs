/*
 * Routes main-menu button clicks to the Menu component held in the menu field. Adventure level
 * buttons are told apart by the digits at the end of their object names, and each battle button
 * maps to a fixed enemy type.
 */
using UnityEngine;

/* 
 * All the UI clicks on main game screen are handled by this class.
 */

public class MenuClickHandler : MonoBehaviour {
	/// <summary>
	/// Must be assigned; every handler except MoreGamesPressed calls through it.
	/// </summary>
	public Menu menu;
	// Use this for initialization
	void Start () {
	
	}
	
	public void WildPlayClicked(){
		menu.StartWildPlay();
	}
	
	public void AdventuresClicked(){
		
		menu.ShowAdventuresMenu();
	}
	
	public void UpgradesClicked(){
		menu.ShowUpgradesMenu(false);
	}
	
	public void KillsClicked(){
		menu.ShowKillsMenu();
	}
	
	public void BattlesClicked(){
		menu.ShowBattlesMenu();
	}
	
	public void BattlesBackClicked(){
		menu.HideBattlesMenu();
	}
	
	public void KillsBackClicked(){
		menu.HideKillsMenu();
	}
	public void AdventuresBackClicked(){
		menu.HideAdventuresMenu();
	}
	public void UpgradesBackClicked(){
		menu.HideUpgradesMenu();
	}
	public void StrengthUpgradeClicked(){
		menu.UpgradeStength();
	}
	public void SpeedUpgradeClicked(){
		menu.UpgradeSpeed();
	}
	public void StaminaUpgradeClicked(){
		menu.UpgradeStamina();
	}
	/// <summary>
	/// Reads the level from the clicked button's name: a 14-character name yields its last two
	/// characters, any other length only its last one. For example, a 14-character name ending in
	/// "12" gives 12. If parsing fails, TryParse leaves currentLevel at 0, and 0 is passed on.
	/// </summary>
	public void LevelButtonClicked(){
		string name = UIButton.current.name;
		int currentLevel = 0;
		string levelString = string.Empty;
		if(name.Length == 14)
			levelString = name.Substring(name.Length - 2,2);
		else
			levelString = name.Substring(name.Length - 1,1);
		int.TryParse(levelString,out currentLevel);
		menu.LoadAdventure(currentLevel);
	}
	
	public void Battle1Clicked(){
		menu.StartBattle(Constants.EnemyType.kEnemyDuck);
	}
	
	public void Battle2Clicked(){
		menu.StartBattle(Constants.EnemyType.kEnemyBigCroc);
	}

	public void Battle3Clicked(){
		menu.StartBattle(Constants.EnemyType.kEnemyOwl);
	}

	public void Battle4Clicked(){		
		menu.StartBattle(Constants.EnemyType.kEnemyEagle);
	}

	public void Battle5Clicked(){
		menu.StartBattle(Constants.EnemyType.kEnemyStork);
	}

	public void Battle6Clicked(){
		menu.StartBattle(Constants.EnemyType.kEnemyDeer);
	}
	public void UpgradesPopupClicked(){
		menu.HideUpgradesPopup();
	}
	
	public void ShowRewardedVideo(){
		menu.ShowRewardedVideo();
	}
	
	public void MoreGamesPressed(){
		AdManager.ShowMoreApps();
	}
}
