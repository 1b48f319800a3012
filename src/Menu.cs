/*
 * Runs the menu scene. Start initialises Controller and fills the labels; after that, each public
 * method answers a menu button by showing one panel, starting a game mode or buying something.
 * Starting a mode stores the choice in Controller's static state before Application.LoadLevel, so
 * the game scene can read it. Purchases and the video reward change the coins through Controller
 * and then refresh every label.
 */
using UnityEngine;

/// <summary>
/// The menu scene: its panels, the coins, upgrades, kills, adventure levels and the rewarded video.
/// </summary>
public class Menu : MonoBehaviour {

	public GameObject mainPanel;
	public GameObject adventuresPanel;
	public GameObject battlesPanel;
	public GameObject killsPanel;
	public GameObject upgradesPanel;
	public GameObject upgradesPopup;
	public UILabel currencyLabel;
	public UILabel strengthLabel;
	public UILabel speedLabel;
	public UILabel staminaLabel;
	public UILabel strengthPriceLabel;
	public UILabel speedPriceLabel;
	public UILabel staminaPriceLabel;
	// Kill labels in the order GameController.GetEnemyTypeNumber numbers them, 1 to 9.
	public UILabel[] killsLabels;
	public UILabel totalKillsLabel;
	// Buttons named "LevelButton_1" to "LevelButton_12", each with its stars label.
	public UIButton[] levelButtons;
	public UILabel[] levelStarsLabels;

	/// <summary>
	/// Controller.Init runs first so the labels read loaded values. The switch flag is cleared
	/// before it is acted on, so the upgrades screen opens once for each request.
	/// </summary>
	void Start () {
		Controller.Init();
		UpdateLabels();
		if(Controller.shouldSwitchToUpgrades){
			Controller.shouldSwitchToUpgrades = false;
			ShowUpgradesMenu(true);
		}
	}

	public void StartWildPlay(){
		Controller.SetGameType(Constants.GameType.kGameTypeNormal);
		Application.LoadLevel("GameScene");
	}

	public void ShowAdventuresMenu(){
		ShowPanel(adventuresPanel);
		for(int level = 1;level <= Controller.maxAdventures;level++){
			// Level 1 uses slot 0.
			levelButtons[level - 1].isEnabled = Controller.IsAdventureUnlocked(level);
			// Stored stars are 0 for locked and -1 for unlocked with none earned.
			int stars = Controller.GetLevelStars(level);
			if(stars < 0)
				stars = 0;
			levelStarsLabels[level - 1].text = stars.ToString();
		}
	}

	public void HideAdventuresMenu(){
		ShowPanel(mainPanel);
	}

	/// <summary>
	/// A locked level loads nothing and leaves the menu as it is.
	/// </summary>
	public void LoadAdventure(int level){
		if(Controller.IsAdventureUnlocked(level)){
			Controller.adventureNumber = level;
			Controller.SetGameType(Constants.GameType.kGameTypeAdventures);
			Application.LoadLevel("GameScene");
		}
	}

	public void ShowBattlesMenu(){
		ShowPanel(battlesPanel);
	}

	public void HideBattlesMenu(){
		ShowPanel(mainPanel);
	}

	public void StartBattle(Constants.EnemyType type){
		Controller.SetGameType(Constants.GameType.kGameTypeBattles);
		Controller.SetBattleType(type);
		Application.LoadLevel("GameScene");
	}

	public void ShowKillsMenu(){
		ShowPanel(killsPanel);
		// Label 0 shows the kills for kind 1.
		for(int i = 0;i < killsLabels.Length;i++){
			killsLabels[i].text = Controller.GetKills(i + 1).ToString();
		}
		totalKillsLabel.text = Controller.GetTotalKills().ToString();
	}

	public void HideKillsMenu(){
		ShowPanel(mainPanel);
	}

	public void ShowUpgradesMenu(bool showPopup){
		ShowPanel(upgradesPanel);
		// Start passes true when Controller.shouldSwitchToUpgrades was set; the other callers
		// choose for themselves.
		upgradesPopup.SetActive(showPopup);
		UpdateLabels();
	}

	public void HideUpgradesMenu(){
		ShowPanel(mainPanel);
	}

	public void HideUpgradesPopup(){
		upgradesPopup.SetActive(false);
	}

	/// <summary>
	/// Pay reads the points before the upgrade. With 100 coins, a price of 80 and 3 points, 80 is
	/// paid, 20 is left and UpdateStrength runs. The labels refresh whether or not the purchase
	/// goes through.
	/// </summary>
	public void UpgradeStength(){
		if(Pay(Controller.GetStrengthUpgradePrice(),Controller.GetStrengthPoints()))
			Controller.UpdateStrength();
		UpdateLabels();
	}

	public void UpgradeSpeed(){
		if(Pay(Controller.GetSpeedUpgradePrice(),Controller.GetSpeedPoints()))
			Controller.UpdateSpeed();
		UpdateLabels();
	}

	public void UpgradeStamina(){
		if(Pay(Controller.GetStaminaUpgradePrice(),Controller.GetStaminaPoints()))
			Controller.UpdateStamina();
		UpdateLabels();
	}

	/// <summary>
	/// Off mobile ShowRewardedVideo returns true with no ad, and that counts as seen; on mobile the
	/// reward comes when the video completes.
	/// </summary>
	public void ShowRewardedVideo(){
		if(Application.platform == RuntimePlatform.Android || Application.platform == RuntimePlatform.IPhonePlayer){
			AdManager.RegisterRewardVideoCompletion(RewardedVideoSeen);
			AdManager.ShowRewardedVideo();
		}
		else if(AdManager.ShowRewardedVideo()){
			RewardedVideoSeen();
		}
	}

	/// <summary>
	/// Pays out the current reward-video value first, then has Controller change that value for the
	/// next video.
	/// </summary>
	private void RewardedVideoSeen(){
		AdManager.UnRegisterRewardVideoCompletion();
		Controller.UpdateCurrency(Controller.GetRewardVideoValue());
		Controller.UpdateRewardVideoValue();
		UpdateLabels();
	}

	/// <summary>
	/// Pays the price when the coins cover it and the points are below the cap of 10.
	/// </summary>
	private bool Pay(int price,int points){
		// At 10 points the purchase is refused even when the coins cover it, and nothing is paid.
		if(Controller.GetCurrency() < price || points >= 10)
			return false;
		Controller.UpdateCurrency(-price);
		return true;
	}

	/// <summary>
	/// When the argument is one of these five panels, only that panel stays active. The upgrades
	/// popup is not among them and keeps its own flag.
	/// </summary>
	private void ShowPanel(GameObject panel){
		mainPanel.SetActive(panel == mainPanel);
		adventuresPanel.SetActive(panel == adventuresPanel);
		battlesPanel.SetActive(panel == battlesPanel);
		killsPanel.SetActive(panel == killsPanel);
		upgradesPanel.SetActive(panel == upgradesPanel);
	}

	private void UpdateLabels(){
		currencyLabel.text = Controller.GetCurrency().ToString();
		strengthLabel.text = Controller.GetStrengthPoints().ToString();
		speedLabel.text = Controller.GetSpeedPoints().ToString();
		staminaLabel.text = Controller.GetStaminaPoints().ToString();
		strengthPriceLabel.text = Controller.GetStrengthUpgradePrice().ToString();
		speedPriceLabel.text = Controller.GetSpeedUpgradePrice().ToString();
		staminaPriceLabel.text = Controller.GetStaminaUpgradePrice().ToString();
	}
}
