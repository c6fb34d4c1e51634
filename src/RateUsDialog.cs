using UnityEngine;

public class RateUsDialog : MonoBehaviour {
	public DialogButton RateUsButton;
	public DialogButton RateLaterButton;

	// Use this for initialization
	void Start () {
		// The children must be named exactly RateUsButton and RateLaterButton.
		RateUsButton = transform.FindChild("RateUsButton").GetComponent<DialogButton>();
		RateLaterButton = transform.FindChild("RateLaterButton").GetComponent<DialogButton>();
	}

	public void SetActive(bool isActive)
	{
		transform.gameObject.SetActive(isActive);
	}
}
