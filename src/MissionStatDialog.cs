/*
 * Animates an objective banner made of two sprites and a tick. Start caches their original world
 * positions and scales, and Reset restores those values and hides the sprites.
 * ShowObjectiveComplete shrinks the current banner, pops the tick and raises OnCompleteEvent 3
 * seconds later. ShowNextObjective starts a chain through iTween completion callbacks: the current
 * banner shrinks, then F1 shows the tick and lifts the banner, then F2 shows the next banner and
 * starts the same 3-second countdown.
 */
using UnityEngine;
using System.Collections;

public class MissionStatDialog : MonoBehaviour
{
    GameObject TickSprite;
    GameObject CurrentObjectiveSprite;
    GameObject NextObjectiveSprite;

    Vector3 TickSpritePositionOld;
    Vector3 CurrentObjectiveSpritePositionOld;
    Vector3 NextObjectiveSpritePositionOld;

    Vector3 TickSpriteScaleOld;
    Vector3 CurrentObjectiveSpriteScaleOld;
    Vector3 NextObjectiveSpriteScaleOld;

    TextMesh text_current;
    TextMesh text_next;
    TextMesh text_current_caption;
    TextMesh text_next_caption;

    public AudioClip objectiveSoundClip;
    private AudioSource objectiveAudioSource;

	public GameObject CurrentObjectiveText;
	public GameObject NextObjectiveText;

    // Event delegates OnCompleted
    public event System.Action<GameObject> OnCompleteEvent;

	// Use this for initialization
	void Start ()
    {
        // This component's own AudioSource plays the clip once per step through PlayOneShot, with
        // linear rolloff up to a 10000-unit maximum distance.
        objectiveAudioSource = gameObject.AddComponent<AudioSource>();
        objectiveAudioSource.clip = objectiveSoundClip;
        objectiveAudioSource.loop = false;
        objectiveAudioSource.playOnAwake = false;
        objectiveAudioSource.rolloffMode = AudioRolloffMode.Linear;
        objectiveAudioSource.maxDistance = 10000f;

        // The tick is found by name anywhere in the scene, while both banners must be direct
        // children. Start must run before any Show call, because those methods use these cached
        // references.
        TickSprite = GameObject.Find("ObjectiveTick");

        CurrentObjectiveSprite = transform.FindChild("CurrentObjectiveSprite").gameObject;
        NextObjectiveSprite = transform.FindChild("NextObjectiveSprite").gameObject;

        CurrentObjectiveSpritePositionOld = CurrentObjectiveSprite.transform.position;
        CurrentObjectiveSpriteScaleOld = CurrentObjectiveSprite.transform.localScale;

        NextObjectiveSpritePositionOld = NextObjectiveSprite.transform.position;
        NextObjectiveSpriteScaleOld = NextObjectiveSprite.transform.localScale;

        TickSpritePositionOld = TickSprite.transform.position;
        TickSpriteScaleOld = TickSprite.transform.localScale;

        text_current = CurrentObjectiveSprite.transform.FindChild("text_current").GetComponent<TextMesh>();
        text_next = NextObjectiveSprite.transform.FindChild("text_next").GetComponent<TextMesh>();
        text_current_caption = CurrentObjectiveSprite.transform.FindChild("text_caption").GetComponent<TextMesh>();
        text_next_caption = NextObjectiveSprite.transform.FindChild("text_caption").GetComponent<TextMesh>();


        Reset();
    }

    public void SetActive(bool isActive)
    {
        transform.gameObject.SetActive(isActive);
    }
    public void Reset()
    {
        // Positions are restored in world space, the same way Start captured them, so moving the
        // dialog after Start changes where Reset places the sprites.
        CurrentObjectiveSprite.transform.position = CurrentObjectiveSpritePositionOld;
        CurrentObjectiveSprite.transform.localScale = CurrentObjectiveSpriteScaleOld;
        NextObjectiveSprite.transform.position = NextObjectiveSpritePositionOld;
        NextObjectiveSprite.transform.localScale = NextObjectiveSpriteScaleOld;

        TickSprite.transform.position = TickSpritePositionOld;
        TickSprite.transform.localScale = TickSpriteScaleOld;
        TickSprite.SetActive(false);

        CurrentObjectiveSprite.SetActive(false);
        NextObjectiveSprite.SetActive(false);
    }

    public void ShowObjectiveComplete()
    {
        gameObject.SetActive(true);
        CurrentObjectiveSprite.SetActive(true);
        NextObjectiveSprite.SetActive(false);
        text_current_caption.text = "Objective Completed";
        text_current.text = "Good Job...! ";
        // Shrinks the banner to its cached scale minus 0.1 on x and y, so 1.0 becomes 0.9. Reset
        // is not called first, so the tween starts from whatever scale the sprite currently has.
        iTween.ScaleTo(CurrentObjectiveSprite, iTween.Hash("x", CurrentObjectiveSpriteScaleOld.x - 0.1f, "y", CurrentObjectiveSpriteScaleOld.y - 0.1f
                            , "time", 0.4f, "easetype", iTween.EaseType.easeOutBounce));

        TickSprite.SetActive(true);
        iTween.ScaleTo(TickSprite, iTween.Hash("x", 1f, "y", 1f
                            , "time", 0.4f, "easetype", iTween.EaseType.easeInOutBounce));

        objectiveAudioSource.PlayOneShot(objectiveSoundClip);
        StartCoroutine(Complete(3));
    }

    public void ShowNextObjective(string currentObjectiveText, string NextObjectiveText)
    {
        Reset();
        gameObject.SetActive(true);
        CurrentObjectiveSprite.SetActive(true);

        // The "oncomplete" value names F1 as a string that iTween sends to this gameObject when
        // the tween ends, so F1 and F2 must keep their names and stay public for the chain to
        // continue.
        iTween.ScaleTo(CurrentObjectiveSprite, iTween.Hash("x", CurrentObjectiveSpriteScaleOld.x - 0.1f, "y", CurrentObjectiveSpriteScaleOld.y - 0.1f
                    , "time", 0.4f, "easetype", iTween.EaseType.easeOutBounce
                            , "oncomplete", "F1", "oncompletetarget", gameObject));

        text_next.text = NextObjectiveText;
        text_current.text = currentObjectiveText;
        objectiveAudioSource.PlayOneShot(objectiveSoundClip);
    }
    public void SetCurrentObjectiveText(string text)
    {
        text_current.text = text;
    }
    public void SetNextObjectiveText(string text)
    {
        text_next.text = text;
    }
    public void F1()
    {
        TickSprite.SetActive(true);
        iTween.ScaleTo(TickSprite, iTween.Hash("x", 1f, "y", 1f
                            , "time", 0.4f, "easetype", iTween.EaseType.easeInOutBounce));

        // After a 1-second delay, the current banner rises 1.5 world units over 1 second, and F2
        // runs when it arrives.
        iTween.MoveTo(CurrentObjectiveSprite, iTween.Hash("y", CurrentObjectiveSpritePositionOld.y + 1.5f, "time", 1f
                                , "delay", 1, "easetype", iTween.EaseType.easeOutBack
            , "oncomplete", "F2", "oncompletetarget", gameObject));
    }
    public void F2()
    {
        NextObjectiveSprite.SetActive(true);
        iTween.ScaleTo(NextObjectiveSprite, iTween.Hash("x", NextObjectiveSpriteScaleOld.x - 0.1f, "y", NextObjectiveSpriteScaleOld.y - 0.1f
                            , "time", 0.7f, "easetype", iTween.EaseType.easeInOutElastic));



        StartCoroutine(Complete(3));
        objectiveAudioSource.PlayOneShot(objectiveSoundClip);
    }
	
	/// <summary>
	/// The event fires only if this object stays active for the whole wait, since deactivating it
	/// stops the coroutine. It is invoked without a null check, so a listener must be attached by
	/// then.
	/// </summary>
	IEnumerator Complete (float time)
	{
        yield return new WaitForSeconds(time);
        OnCompleteEvent(gameObject);
	}
}
