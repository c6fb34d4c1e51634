/*
 * Wraps an objective popup. Start replaces any inspector-set close button and text with scene
 * lookups, and SetText changes the objective text shown.
 */
using UnityEngine;

public class ObjectiveDialog : MonoBehaviour {

    public DialogButton CrossButton;
    public TextMesh text_objective;
	// Use this for initialization
	void Start ()
    {
        CrossButton = transform.FindChild("CrossButton").GetComponent<DialogButton>();
        text_objective = GameObject.Find("text_objective").GetComponent<TextMesh>();
	}

    public void SetActive(bool isactive)
    {
        transform.gameObject.SetActive(isactive);
    }

    public void SetText(string text)
    {
        text_objective.text = text;
    }
}
