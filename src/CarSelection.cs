using UnityEngine;

/// <summary>
/// The car selection screen, which Play and Career show: its StartButton loads the level.
/// </summary>
public class CarSelection : MonoBehaviour {

    public GameObject StartButton;

    GameObject ButtonSoundObject;

	void Start ()
	{
        StartButton.GetComponent<DialogButton>().TouchDown_Click_Event += StartButton_OnClick;

        ButtonSoundObject = GameObject.Find("ButtonSoundObject");
    }

    public void StartButton_OnClick(GameObject sender)
    {
        Debug.Log("StartButton");

        ButtonSoundObject.audio.Play();
        Application.LoadLevel("Game");
    }
}
