/*
 * Keeps the game's persistent progress and settings, storing everything as ints through
 * KTPlayerPrefs under fixed key strings, plus session-only statics such as game type, battle type
 * and adventure number. Init guards against repeat calls, starts the ad layer, and on a first run
 * seeds the starting stats, upgrade prices and reward-video value. Several getters advance a
 * stored counter as a side effect, so each call changes what the next one returns. Per-enemy kills
 * and per-level stars use keys built from a base key, its KeyHash and the number.
 */
using UnityEngine;

public static class Controller { 
		
	public static bool isProVersion = false;
	/// <summary>
	/// AdManager's interstitial listener shows one ad on fetch while this is true, then clears it.
	/// </summary>
	public static bool canPlayStartingAd = false;
	private static bool isInitialized = false;
	private static string strengthKey = "Sqwedas";
	private static string speedKey = "Spdddasdsadas";
	private static string staminaKey = "St;sadlwpadoasp";
	private static string firstRunKey = "Frjasdksajdaskjkj";
	private static string killsKey = "Kkalsdklasdkasl";
	private static string currencyKey = "Mlksdlasksalklk";
	private static string totalCurrencyKey = "Tkasldasjdasj";
	private static string strengthUpgradePriceKey = "Spdasl;dsalksadkl";
	private static string speedUpgradePriceKey = "St;dsalksadkl";
	private static string staminaUpgradePriceKey = "Sm;dsalksadkl";
	private static string rainKey = "Rkawldsak";
	private static string playerAttackKey = "PAalsdkasldjsa";
	private static string dayTimeKey = "dKTlwadjkasjaskjd";
	private static string levelKey = "Llaskdladaslj";
	private static string combinationKey = "CKsakdlaslx;;;;";
	private static string gamePlayCountKey = "GPKaldlwl;llk";
	private static string rewardVideoKey = "RVKlasdpqwell;;l;l";
	private static string beginSoundKey = "BSKSaldksl";
	private static string hitSoundKey = "HSLdkas[pqe";
	private static string killSoundKey = "KSLKDasldkas";
	private static string restartCountKey = "RCKlksdlaskdlaskdlask";
	private static string gameOverCountKey = "GCKasdlksdlaskdlaskdlask";
	public static int battleEnemyCount = 3;
	public static int maxAdventures = 12;
	public static int adventureNumber = 0;
	
	public static bool shouldSwitchToUpgrades = false;
	
	/// <summary>
	/// Per-upgrade stat increments, paired with the starting values below; GetPoints divides by
	/// these, so none may be zero.
	/// </summary>
	private static int strengthIncreaseValue =  6;
	private static int speedIncreaseValue = 2;
	private static int staminaIncreaseValue = 120;
	private static int strengthStartingValue = 20;
	private static int speedStartingValue = 30;
	private static int staminaStartingValue = 120;
	/// <summary>
	/// Price written on an upgrade's first price update; DoubleAmount doubles it on every later
	/// one.
	/// </summary>
	private static int upgradesStartingPrice = 100;
	
	/// <summary>
	/// Returns the stored value and then advances it, so successive calls cycle 0, 1, 2, 0. A
	/// stored 2 returns 2 and writes 0. The hit and kill variants below work the same way.
	/// </summary>
	public static int GetBeginSoundValue(){
		int value = GetValue(beginSoundKey);
		UpdateBeginSoundValue();
		return value;
	}
	
	/// <summary>
	/// Reads the value again instead of taking it from the caller, and wraps anything above 2 back
	/// to 0.
	/// </summary>
	private static void UpdateBeginSoundValue(){
		int value = GetValue(beginSoundKey);
		value++;
		if(value > 2){
			value = 0;
		}
		SetValue(beginSoundKey, value);
	}
	
	public static int GetHitSoundValue(){
		int value = GetValue(hitSoundKey);
		UpdateHitSoundValue();
		return value;
	}
	
	private static void UpdateHitSoundValue(){
		int value = GetValue(hitSoundKey);
		value++;
		if(value > 2){
			value = 0;
		}
		SetValue(hitSoundKey, value);
	}
	
	public static int GetKillSoundValue(){
		int value = GetValue(killSoundKey);
		UpdateKillSoundValue();
		return value;
	}
	
	private static void UpdateKillSoundValue(){
		int value = GetValue(killSoundKey);
		value++;
		if(value > 2){
			value = 0;
		}
		SetValue(killSoundKey, value);
	}
	
	public static int GetGamePlayCount(){
		return GetValue(gamePlayCountKey);
	}
	
	public static void UpdateGamePlayCount(){
		int count = GetGamePlayCount();
		count++;
		SetValue(gamePlayCountKey, count);
	}
	
	public static int GetRestartCount(){
		return GetValue(restartCountKey);
	}
	
	/// <summary>
	/// Returns the new count so the caller can act on it, as the restart handler does on every
	/// second restart.
	/// </summary>
	public static int UpdateRestartCount(){
		int count = GetRestartCount();
		count++;
		SetValue(restartCountKey, count);
		return count;
	}

	public static int GetGameOverCount(){
		return GetValue(gameOverCountKey);
	}
	
	public static int UpdateGameOverCount(){
		int count = GetGameOverCount();
		count++;
		SetValue(gameOverCountKey, count);
		return count;
	}
	
	/// <summary>
	/// A stored 0 becomes 1; any other stored value becomes 0.
	/// </summary>
	public static void UpdateCombinationValue()
	{
		int value = GetCombinationValue();
		value++;
		if(value > 1)
		{
			value = 0;
		}
		SetValue(combinationKey,value);
	}
	
	public static int GetCombinationValue()
	{
		return GetValue(combinationKey);
	}

	/// <summary>
	/// Session-only state, not saved; it starts as normal play on each launch.
	/// </summary>
	private static Constants.GameType gameType = Constants.GameType.kGameTypeNormal;
	public static void SetGameType(Constants.GameType type){
		gameType = type;
	}

	public static Constants.GameType GetGameType(){
		return gameType;
	}

	private static Constants.EnemyType battleType = Constants.EnemyType.kEnemyNone;
	public static void SetBattleType(Constants.EnemyType type){
		battleType = type;
	}
	public static Constants.EnemyType GetBattleType(){
		return battleType;
	}
	
	public static int GetDayTimeValue(){
		return GetValue(dayTimeKey);
	}
	
	/// <summary>
	/// Takes no value: it advances the stored index through 0, 1, 2, 3 and back to 0.
	/// </summary>
	public static void SetDayTimeValue(){
		int currentValue = GetDayTimeValue();
		currentValue++;
		if(currentValue > 3)
			currentValue = 0;
		SetValue(dayTimeKey,currentValue);
	}
	
	public static int GetPlayerAttackType(){
		return GetValue(playerAttackKey);
	}
	
	/// <summary>
	/// A stored 0 becomes 1; any other value becomes 0.
	/// </summary>
	public static void SetPlayerAttackType(){
		int setValue = 0;
		if(GetValue(playerAttackKey) == 0)
			setValue = 1;
		SetValue(playerAttackKey,setValue);
	}
	
	public static int GetRainCount(){
		return GetValue(rainKey);
	}
	
	public static void SetRainCount(){
		SetValue(rainKey,GetValue(rainKey) + 1);
	}
	
	public static int GetRewardVideoValue(){
		return GetValue(rewardVideoKey);
	}
	
	/// <summary>
	/// Steps the value 0, 100, 200, 400, 600, 800, 1000 and then holds at 1000, since only values
	/// under 1000 grow. An off-path value such as 150 grows by 200 until it reaches 1000 or more.
	/// </summary>
	public static void UpdateRewardVideoValue(){
		int value = GetRewardVideoValue();
		if(value == 0){
			value = 100;
		}
		else if(value == 100){
			value = 200;
		}
		else if(value < 1000){
			value = value + 200;
		}
		
			
		SetValue(rewardVideoKey,value);
	}

	public static int GetStrengthUpgradePrice(){
		return GetValue(strengthUpgradePriceKey);
	}
	
	public static int GetSpeedUpgradePrice(){
		return GetValue(speedUpgradePriceKey);
	}
	
	public static int GetStaminaUpgradePrice(){
		return GetValue(staminaUpgradePriceKey);
	}

	public static int GetStrengthPoints(){
		return GetPoints(GetStrength(),strengthIncreaseValue,strengthStartingValue);
	}
	
	public static int GetSpeedPoints(){
		return GetPoints(GetSpeed(),speedIncreaseValue,speedStartingValue);
	}
	
	public static int GetStaminaPoints(){
		return GetPoints(GetStamina(),staminaIncreaseValue,staminaStartingValue);
	}
	
	/// <summary>
	/// Raises the stat by its increment, then doubles the stored price for the next upgrade.
	/// </summary>
	public static void UpdateStrength(){
		
		SetStrength(strengthIncreaseValue + GetStrength());
		UpdateStrengthUpgradePrice();
	}
	
	public static void UpdateSpeed(){
		SetSpeed(speedIncreaseValue + GetSpeed());
		UpdateSpeedUpgradePrice();
	}
	
	public static void UpdateStamina(){
		SetStamina(staminaIncreaseValue + GetStamina());
		UpdateStaminaUpgradePrice();
	}
	
	/// <summary>
	/// Each enemy type's key is the base key, its KeyHash and then the type twice, because an int's
	/// GetHashCode is the int itself; for type 3 the hash is followed by "33". Negative units lower
	/// the count.
	/// </summary>
	public static void UpdateKills(int type,int units){
		string key = killsKey + KeyHash(killsKey) + type + type.GetHashCode();
		SetValue(key,(units + GetValue(key)));
		
	}

	/// <summary>
	/// Shares its key shape with the checks below: 0 reads as locked (except level 1), -1 as
	/// unlocked without stars, and a positive value as stars earned. Passing 0 stars therefore
	/// relocks any level but 1.
	/// </summary>
	public static void SetAventureStars(int level,int stars){
		string key = levelKey + KeyHash(levelKey) + level + level.GetHashCode();
		SetValue(key,stars);
	}

	/// <summary>
	/// Writes -1 only when the level reads as locked, so earned stars are never overwritten; level
	/// 1 always reads as unlocked, so nothing is written for it.
	/// </summary>
	public static void UnlockAdventure(int level){

		if(!IsAdventureUnlocked(level)){
			string key = levelKey + KeyHash(levelKey) + level + level.GetHashCode();
			SetValue(key,-1);
		}
	}

	/// <summary>
	/// Level 1 counts as unlocked even with nothing stored; any other level is locked only while
	/// its stored value is 0.
	/// </summary>
	public static bool IsAdventureUnlocked(int level){
		string key = levelKey + KeyHash(levelKey) + level + level.GetHashCode();
		
		int found = GetValue(key);
		if(found == 0 && level != 1)
			return false;
		return true;
	}

	/// <summary>
	/// Returns -1 for a level unlocked without stars and 0 for one that is locked.
	/// </summary>
	public static int GetLevelStars(int level){
		
		string key = levelKey + KeyHash(levelKey) + level + level.GetHashCode();
		
		return GetValue(key);
	}
	
	/// <summary>
	/// Units may be negative to spend; only positive amounts add to the lifetime total, so spending
	/// never lowers it.
	/// </summary>
	public static void UpdateCurrency(int units){
		SetValue(currencyKey,(units + GetCurrency()));
		if(units > 0){
			SetValue(totalCurrencyKey,(units + GetTotalCurrency()));
		}
	}
	
	/// <summary>
	/// Types 1 through 9 are the enemy members of Constants.EnemyType after kEnemyNone.
	/// </summary>
	public static int GetTotalKills(){
		int count = 0;
		for(int i = 1;i<=9;i++){
			count += GetKills(i);
		}
		return count;
	}
	
	public static int GetCurrency(){
		return GetValue(currencyKey);
	}
	
	public static int GetTotalCurrency(){
		return GetValue(totalCurrencyKey);
	}
	
	public static int GetKills(int type){
		string key = killsKey + KeyHash(killsKey) + type + type.GetHashCode();
		return GetValue(key);
	}
	
	/// <summary>
	/// Writes the marker in the same call that finds it missing or empty, so only the first caller
	/// against a fresh store sees true.
	/// </summary>
	private static bool IsFirstRun(){
		string str = KTPlayerPrefs.GetString(firstRunKey);
		
		if( ( str == null ) || (str.Equals(string.Empty) ) ){ //since it is fist run, lets write the values to playerpref
			
			KTPlayerPrefs.SetString(firstRunKey,"asdlsdkasdsa");
			return true;
		}
		
		return false;
	}
	
	private static void UpdateStrengthUpgradePrice(){
		DoubleAmount(strengthUpgradePriceKey,GetStrengthUpgradePrice());
	}
	
	private static void UpdateSpeedUpgradePrice(){
		DoubleAmount(speedUpgradePriceKey,GetSpeedUpgradePrice());
	}
	
	private static void UpdateStaminaUpgradePrice(){
		DoubleAmount(staminaUpgradePriceKey,GetStaminaUpgradePrice());
	}
	
	/// <summary>
	/// Uses integer division, capped at 10. For strength, 20 gives (0/6)+1 = 1, 38 gives (18/6)+1 =
	/// 4, and 80 gives 11, which is capped to 10. A value below the start can give 0 or less.
	/// </summary>
	private static int GetPoints(int currentValue,int increaseValue,int startingValue){
		
		int points = ( (currentValue - startingValue) / increaseValue) + 1;
		if(points > 10)
			points = 10;
		return points;
	}
	
	/// <summary>
	/// A price of 0 means none is set yet and becomes 100; otherwise the price doubles, so
	/// successive prices run 100, 200, 400, 800.
	/// </summary>
	private static void DoubleAmount(string key,int val){
		if(val == 0){
			SetValue(key,upgradesStartingPrice);
		}
		else{
			SetValue(key,val * 2);
		}
	}
	
	private static void SetStrength(int units){
		SetValue(strengthKey,units);
	}
	
	private static void SetSpeed(int units){
		SetValue(speedKey,units);
	}
	
	private static void SetStamina(int units){
		SetValue(staminaKey,units);
	}
	
	private static void SetValue(string key,int val){
		KTPlayerPrefs.SetInt(key,val);
	}
	
	private static int GetValue(string key){
		
		return KTPlayerPrefs.GetInt(key);
	}

	/// <summary>
	/// string.GetHashCode differs from one run to the next, which would lose the kill and level
	/// values; this hash of the key string stays the same.
	/// </summary>
	private static int KeyHash(string key){
		int hash = 0;
		foreach(char c in key){
			hash = hash * 31 + c;
		}
		return hash;
	}

	
	/// <summary>
	/// KTPlayerPrefs.Reset runs before IsFirstRun reads the store. On a first run,
	/// UpdateRewardVideoValue moves the reward from 0 to 100, and each price update turns a 0 price
	/// into 100. Later calls do nothing.
	/// </summary>
	public static void Init(){
		
		if(!isInitialized){
			isInitialized = true;
			AdManager.Init();
			KTPlayerPrefs.Reset();
			if( IsFirstRun() ){ //if first run lets write our values to playerprefs
				UpdateRewardVideoValue();
				SetStrength(strengthStartingValue);
				SetSpeed(speedStartingValue);
				SetStamina(staminaStartingValue);

				UpdateSpeedUpgradePrice();
				UpdateStrengthUpgradePrice();
				UpdateStaminaUpgradePrice();
			}
			
		}
	}
	
	/// <summary>
	/// Game length is the stamina stat itself: 120 at the start, 240 after one stamina upgrade.
	/// </summary>
	public static int GetGameTime(){
		return GetStamina();
	}
	
	public static int GetStrength(){
		return GetValue(strengthKey);
	}
	
	public static int GetSpeed(){
		return GetValue(speedKey);
	}
	
	public static int GetStamina(){
		return GetValue(staminaKey);
	}

	/// <summary>
	/// Builds the goal for the current adventureNumber, with one target type and its kill count in
	/// single-element arrays. A number outside 1 to 12 yields empty strings, zero counts and
	/// kEnemyNone as the target. The extra type is none with count 0 in every case.
	/// </summary>
	public static Constants.AdventuresData GetAdventuresData(){

		string heading = string.Empty;
		string desc = string.Empty;
		string winMessage = string.Empty;
		int[] kilCount = new int[1];
		int totalCount = 0;
		int bonusValue = 0;
		int extraCount = 0;
		Constants.EnemyType[] enemyType = new Constants.EnemyType[1];
		Constants.ExtraType extraType = Constants.ExtraType.kExtraNone;
		switch(adventureNumber){ 
			
		case 1:
			heading = "SeaGull Hunter";
			desc = "Kill 2 SeaGulls";
			kilCount[0] = 2;
			totalCount = 8;
			bonusValue = 200;
			enemyType[0] = Constants.EnemyType.kEnemySeaGull;
			winMessage = "Nice work hunter!";
			
			break;
		case 2:
			heading = "Stork Hunt";
			desc = "Kill 2 Storks";
			kilCount[0] = 2;
			totalCount = 6;
			bonusValue = 400;
			enemyType[0] = Constants.EnemyType.kEnemyStork;
			winMessage = "Sharp Shooter!";
			break;
		case 3:
			heading = "Duck Hunter";
			desc = "Kill 2 Ducks";
			kilCount[0] = 2;
			totalCount = 4;
			bonusValue = 400;
			enemyType[0] = Constants.EnemyType.kEnemyDuck;
			winMessage = "Nice shot Beavis!";
			break;
		case 4:
			heading = "Owl Down";
			desc = "Kill 2 Owls";
			kilCount[0] = 2;
			totalCount = 4;
			bonusValue = 400;
			enemyType[0] = Constants.EnemyType.kEnemyOwl;
			winMessage = "Nice work hunter!";
			break;
		case 5:
			heading = "Eagle Hunt";
			desc = "Kill 2 Eagles";
			kilCount[0] = 2;
			totalCount = 4;
			bonusValue = 600;
			enemyType[0] = Constants.EnemyType.kEnemyEagle;
			winMessage = "Nice work hunter!";
			break;
		case 6:
			heading = "Duck Sharpshooter";
			desc = "Kill 4 Ducks";
			kilCount[0] = 4;
			totalCount = 6;
			bonusValue = 800;
			enemyType[0] = Constants.EnemyType.kEnemyDuck;
			winMessage = "Successful Hunt!";
			break;
		case 7:
			heading = "Deer Hunter";
			desc = "Kill 1 Deer";
			kilCount[0] = 1;
			totalCount = 2;
			bonusValue = 800;
			enemyType[0] = Constants.EnemyType.kEnemyDeer;
			winMessage = "Successful Hunt!";
			break;
		case 8:
			heading = "Baby Croc Hunter";
			desc = "Kill 1 Small Croc";
			kilCount[0] = 1;
			totalCount = 2;
			bonusValue = 800;
			enemyType[0] = Constants.EnemyType.kEnemySmallCroc;
			winMessage = "Sharpshooter!";
			break;
		case 9:
			heading = "Gull Super Takedown";
			desc = "Kill  6  SeaGulls";
			kilCount[0] = 6;
			totalCount = 10;
			bonusValue = 800;
			enemyType[0] = Constants.EnemyType.kEnemySeaGull;
			winMessage = "Well Done!";
			break;
		case 10:
			heading = "Eagle Takedown";
			desc = "Kill 4 Eagles";
			kilCount[0] = 4;
			totalCount = 6;
			bonusValue = 800;
			enemyType[0] = Constants.EnemyType.kEnemyEagle;
			winMessage = "Hunter Gets it Done!";
			break;
		case 11:
			heading = "Dominance";
			desc = "Kill 2 Big Crocs";
			kilCount[0] = 2;
			totalCount = 4;
			bonusValue = 800;
			enemyType[0] = Constants.EnemyType.kEnemyBigCroc;
			winMessage = "You Almost Won!";
			break;
		case 12:
			heading = "Total Dominance";
			desc = "Kill 2 Deers";
			kilCount[0] = 2;
			totalCount = 4;
			bonusValue = 800;
			enemyType[0] = Constants.EnemyType.kEnemyDeer;
			winMessage = "You Win The Game!";
			break;
		}
		return new Constants.AdventuresData(heading,desc,kilCount,bonusValue,enemyType,extraType,extraCount,totalCount,winMessage);

	}
}
