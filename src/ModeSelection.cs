/*
 * Runs the mode selection screen. Start hooks up the career, free and back buttons, and each click
 * plays the shared button sound. Career and free clicks then record the mode in GameConstants and
 * move on, while back returns to the main menu.
 */
using UnityEngine;

public class ModeSelection : MonoBehaviour {

    public GameObject CareerModeButton;
    public GameObject FreeModeButton;
    public GameObject BackButton;
    public SceneSwitcher sceneSwitcher  ;

    AudioSource audio_button,sound_buttonClick;
    GameObject ButtonSoundObject;
	// Use this for initialization
	void Start ()
	{
        Debug.Log("ModeSelection OnStart()");

        // Replaces any inspector-assigned sceneSwitcher with the scene's SceneSwitcher object.
        sceneSwitcher = GameObject.Find("SceneSwitcher").GetComponent<SceneSwitcher>();

        
        CareerModeButton.GetComponent<DialogButton>().TouchDown_Click_Event += CareerModeButton_OnClick;
        FreeModeButton.GetComponent<DialogButton>().TouchDown_Click_Event += FreeModeButton_OnClick;
        BackButton.GetComponent<DialogButton>().TouchDown_Click_Event += BackButton_OnClick;

        ButtonSoundObject = GameObject.Find("ButtonSoundObject");

    }

    public void CareerModeButton_OnClick(GameObject sender)
    {
        Debug.Log("CareerModeButton");

        ButtonSoundObject.audio.Play();

        GameConstants.CurrentGameMode = GameMode.CareerMode;
        sceneSwitcher.LoadCarSelectionScene(this.gameObject);
    }

    public void FreeModeButton_OnClick(GameObject sender)
    {
        Debug.Log("FreeModeButton");

        ButtonSoundObject.audio.Play();
        GameConstants.CurrentGameMode = GameMode.FreeMode;
        // Free mode skips car selection and loads the "Game" scene directly.
        Application.LoadLevel("Game");
    }

    public void BackButton_OnClick(GameObject sender)
    {
        ButtonSoundObject.audio.Play();
        sceneSwitcher.LoadMainMenuScene(this.gameObject);
    }
}
