/*
 * The play button sets TutorialScreen.from to 1, as the menu's play path does, and opens the
 * tutorial.
 */
using UnityEngine;
using UnityEngine.UI;

public class FirstScreen : UIScreen {
	public Button playButton;

	void Start(){
		playButton.onClick.AddListener (Handle_PlayButtonClick);	
	}

	void Handle_PlayButtonClick(){
		TutorialScreen.from = 1;
		UIScreenController.Instance.OpenTutorial ();
	}
}
