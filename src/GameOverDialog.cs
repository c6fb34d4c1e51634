/*
 * Drives the end-of-level panel. Start finds its three buttons and two captions among the children
 * and hides the scene-wide time-up banner. Game calls ShowLevelSuccess or ShowLevelFailed to pick
 * the caption and which buttons appear. It calls timeoncomplete to reveal the failed panel after
 * the time-up animation. Each re-enable pops the buttons in with a staggered bounce, and Disable
 * and Enable switch their input off and on around the rating dialog.
 */
using UnityEngine;

public class GameOverDialog : MonoBehaviour
{
    public DialogButton HomeButton;
    public DialogButton RestartButton;
    public DialogButton NextButton;
    public TextMesh cash;
    public TextMesh time;
    public TextMesh total_cash;
    private GameObject caption_failed;
    private GameObject caption_levelcomplete;
    private GameObject timeupObject;

    private void OnEnable()
    {
        // timeupObject is set only in Start, so an enable that comes before Start has run skips
        // the bounce.
        if (timeupObject != null)
        {
            AnimateButtons();
        }
    }

    private void Start()
    {
        HomeButton = transform.FindChild("MenuButton").GetComponent<DialogButton>();
        RestartButton = transform.FindChild("RestartButton").GetComponent<DialogButton>();
        NextButton = transform.FindChild("NextButton").GetComponent<DialogButton>();

        caption_failed = transform.FindChild("caption_failed").gameObject;
        caption_levelcomplete = transform.FindChild("caption_levelcomplete").gameObject;
        // Found by name across the whole scene rather than among the children, and hidden until a
        // time-up.
        timeupObject = GameObject.Find("timeupObject");
        timeupObject.SetActive(false);
    }

    /// <summary>
    /// Uses DialogButton.SetActive, which stops each button's input but leaves it visible. The null
    /// checks skip buttons that are not assigned.
    /// </summary>
    public void Disable()
    {
        if (HomeButton)
        {
            HomeButton.SetActive(false);
        }

        if (RestartButton)
        {
            RestartButton.SetActive(false);
        }

        if (NextButton)
        {
            NextButton.SetActive(false);
        }
    }

    public void Enable()
    {
        if (HomeButton)
        {
            HomeButton.SetActive(true);
        }

        if (RestartButton)
        {
            RestartButton.SetActive(true);
        }

        if (NextButton)
        {
            NextButton.SetActive(true);
        }
    }

    public void SetActive(bool isActive)
    {
        transform.gameObject.SetActive(isActive);
    }

    public void ShowLevelSuccess()
    {
        caption_failed.SetActive(false);
        caption_levelcomplete.SetActive(true);
        transform.gameObject.SetActive(true);
        NextButton.gameObject.SetActive(true);
        // Undoes an earlier ShowLevelFailed, which moves RestartButton onto NextButton's position.
        RestartButton.Reset();
        Debug.Log("Level Success: " + GameConstants.levelNo + "   " + GameConstants.totalLevels);
        // With totalLevels = 10, levelNo 9 is the last level, so Next is hidden there.
        if (GameConstants.levelNo >= GameConstants.totalLevels - 1)
        {
            NextButton.gameObject.SetActive(false);
        }
    }

    public void ShowLevelFailed(int state, GameObject targetObject)
    {
        // State 1 is the time-up path: the banner punches, then shrinks to zero after a 2-second
        // delay, and the panel stays hidden for timeoncomplete to show. Any other state shows the
        // failed panel at once and freezes time.
        if (state == 1)
        {
            timeupObject.SetActive(true);
            var scale = timeupObject.transform.localScale;
            timeupObject.transform.eulerAngles = Vector3.zero;
            iTween.PunchScale(timeupObject, iTween.Hash("x", scale.x, "y", scale.y, "z", 1, "time", 1f));
            iTween.ScaleTo(timeupObject, iTween.Hash("x", 0, "y", 0, "z", 1, "time", 0.6f, "delay", 2, "easetype", iTween.EaseType.easeInBack));
        }
        else
        {
            caption_failed.SetActive(true);
            caption_levelcomplete.SetActive(false);
            SetActive(true);
            Time.timeScale = 0;
        }

        NextButton.gameObject.SetActive(false);
        // With Next hidden, Restart takes its place.
        RestartButton.transform.position = NextButton.transform.position;
    }

    public void timeoncomplete()
    {
        Debug.Log("OnComplete");
        caption_failed.SetActive(true);
        caption_levelcomplete.SetActive(false);
        transform.gameObject.SetActive(true);
    }

    private void AnimateButtons()
    {
        // Each button starts at zero scale and bounces up to its rest scale px, py, with delays of
        // 0, 0.2 and 0.5 seconds.
        HomeButton.transform.localScale = new Vector3(0, 0, 1);
        RestartButton.transform.localScale = new Vector3(0, 0, 1);
        NextButton.transform.localScale = new Vector3(0, 0, 1);
        iTween.ScaleTo(HomeButton.gameObject, iTween.Hash("x", HomeButton.px, "y", HomeButton.py, "time", 0.4f, "easetype", iTween.EaseType.easeOutBounce));
        iTween.ScaleTo(RestartButton.gameObject, iTween.Hash("x", RestartButton.px, "y", RestartButton.py, "delay", 0.2, "time", 0.4f, "easetype", iTween.EaseType.easeOutBounce));
        iTween.ScaleTo(NextButton.gameObject, iTween.Hash("x", NextButton.px, "y", NextButton.py, "delay", 0.5, "time", 0.4f, "easetype", iTween.EaseType.easeOutBounce));
    }
}
