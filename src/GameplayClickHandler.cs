/*
 * Forwards in-game button clicks to the GameController singleton, the ad layer and the main
 * camera's KTCamera.
 */
using UnityEngine;

public class GameplayClickHandler : MonoBehaviour {

	// Use this for initialization
	void Start () {
	
	}
	
	public void AttackClicked(){
	}
	public void PauseClicked(){
		// Pausing needs a started game with interaction allowed; ResumeClicked requires
		// interaction to be blocked instead.
		if(GameController.SharedController().CanInteract && GameController.SharedController().HasGameStarted)
			GameController.SharedController().PauseGame(true);
	}

	
	public void HomeClicked(){
		GameController.SharedController().HomePressed();
	}
	
	public void RestartClicked(){
		
		int restartCount = Controller.UpdateRestartCount();
		// The restart count persists across sessions, so an interstitial shows on restarts 2, 4, 6
		// and so on, before the restart itself runs.
		if( (restartCount % 2 == 0) && (restartCount > 1) ){
			AdManager.ShowInterstial();
		}
		GameController.SharedController().RestartPressed();
	}
	
	public void ResumeClicked(){
		if(!GameController.SharedController().CanInteract && GameController.SharedController().HasGameStarted)
			GameController.SharedController().PauseGame(false);
	}
	
	public void AdventuresPlayClicked(){
		GameController.SharedController().AdventuresPlayClicked();
	}
	
	public void UpgradesClicked(){
		GameController.SharedController().UpgradesPressed();
	}
	
	public void CameraClicked(){
		Camera.main.GetComponent<KTCamera>().SwitchCamera();
	}
	
	public void MoreGamesPressed(){
		AdManager.ShowMoreApps();
	}
}
