/*
 * Shared enums for enemies, player, camera, panels and game modes, plus AdventuresData, the
 * read-only bundle describing one adventure's goal that Controller.GetAdventuresData builds.
 */
using UnityEngine;

public static class Constants {
	
	public enum EnemyState{
		kEnemyFree,
		kEnemyIdle,
		kEnemyRunning,
		kEnemyDead,
		kEnemyChangingDirection,
		kEnemyAttacking
	}
	

	public enum PlayerState{
		kPlayerIdle,
		kPlayerDead
	}

	/// <summary>
	/// The numeric values matter: Controller stores kills under each type's int value and
	/// GetTotalKills sums types 1 through 9, so reordering or inserting members moves saved kill
	/// counts onto other enemies.
	/// </summary>
	public enum EnemyType{
		kEnemyNone,
		kEnemySeaGull,
		kEnemySmallCroc,
		kEnemyDuck,
		kEnemyStork,
		kEnemyBigCroc,
		kEnemyOwl,
		kEnemyWarthog,
		kEnemyEagle,
		kEnemyDeer
	}

	public enum ExtraType{
		kExtraNone,
		kExtraMate
	}
	
	public enum CameraState
	{
		kCameraStarting,
		kCameraBack,
		kCameraTop,
		kCameraRotating,	
	}

	public enum AdventuresPanelType{
		kAdventuresPanelStart ,
		kAdventuresPanelFailed,
		kAdventuresPanelCompleted
	}

	public enum GameState{
		kGameStateNotStarted,
		kGameStateStarted,
		kGameStatePaused,
		kGameStateEnded
	}

	public enum GameType{
		kGameTypeNormal,
		kGameTypeAdventures,
		kGameTypeBattles
	}

	/// <summary>
	/// Fields are set only through the constructor. killCount and targetType pair by index, so
	/// entry i is how many of targetType[i] to kill. The accessors hand back the same array
	/// objects, so changing their elements changes this struct's data.
	/// </summary>
	public struct AdventuresData{

		private string heading;
		private string description;
		private string winMessage;
		private EnemyType[] targetType;
		private int[] killCount;
		private int totalCount;
		private int bonusValue;
		private ExtraType extraType;
		private int extraCount;

		public AdventuresData(string heading,string description,int[] killCount
		                      ,int bonusValue,EnemyType[] targetType,ExtraType extraType
		                      ,int extraCount,int totalCount,string winMessage){
			this.heading = heading;
			this.description = description;
			this.killCount = killCount;
			this.bonusValue = bonusValue;
			this.targetType = targetType;
			this.extraType = extraType;
			this.extraCount = extraCount;
			this.totalCount = totalCount;
			this.winMessage =   winMessage;
		}
		public string Heading(){
			return heading;
		}

		public string Description(){
			return description;
		}

		public string WinMessage(){
			return winMessage;
		}

		public int[] KillCount(){
			return killCount;
		}

		public int TotalCount(){
			return totalCount;
		}

		public int BonusValue(){
			return bonusValue;
		}

		public EnemyType[] TargetType(){
			return targetType;
		}

		public ExtraType Extra(){
			return extraType;
		}

		public int ExtraCount(){
			return extraCount;
		}
	}
}
