using UnityEngine;

/// <summary>
/// Result or intro panel for an adventure.
/// </summary>
public class AdventuresPanel : MonoBehaviour {

	public UILabel titleLabel;
	public UILabel headingLabel;
	public UILabel descriptionLabel;
	public UISprite[] stars;
	public UIButton restartButton;
	public UIButton homeButton;
	public UIButton playButton;

	void Start () {
	
	}
	
	/// <summary>
	/// Start type hides home, restart and stars and shows the heading; other types show stars
	/// instead.
	/// </summary>
	public void Init(Constants.AdventuresPanelType type,string title,string heading,string desc,int totalStars){
		gameObject.SetActive(true);
		this.titleLabel.text = title;
		this.descriptionLabel.text = desc;
		if(type == Constants.AdventuresPanelType.kAdventuresPanelStart){

			homeButton.gameObject.SetActive(false);
			restartButton.gameObject.SetActive(false);
			playButton.gameObject.SetActive(true);

			headingLabel.gameObject.SetActive(true);
			for(int i = 0;i < stars.Length;i++){
				stars[i].gameObject.SetActive(false);
			}

			headingLabel.text = heading;
		}
		else{
			homeButton.gameObject.SetActive(true);
			restartButton.gameObject.SetActive(true);
			playButton.gameObject.SetActive(type != Constants.AdventuresPanelType.kAdventuresPanelFailed);
			for(int i = 0;i < stars.Length;i++){
				stars[i].gameObject.SetActive(true);
			}
			
			headingLabel.gameObject.SetActive(false);

			for(int i = 0;i < stars.Length;i++){
				string spriteName = stars[i].spriteName.Replace("_Background", string.Empty);
				// Stars past totalStars get the "_Background" suffix; with totalStars 2 and three
				// stars, only the third changes. The suffix goes on the plain sprite name, so a
				// second Init on the same panel sets each star afresh.
				if(i+1 > totalStars){
					spriteName += "_Background";
				}
				stars[i].spriteName = spriteName;
			}
		}
	}
}
