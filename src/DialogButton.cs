/*
 * Turns a sprite object into a pressable button. Each frame it raycasts from the HUD camera along
 * the pointer or each touch. While held it shrinks the sprite and swaps in the pressed sprite, and
 * when the press is released over the same collider it raises TouchDown_Click_Event with its
 * GameObject. Start first stretches scale and x position for the screen's aspect ratio, then
 * records the result as the rest scale (px, py) and as the position and scale that Reset restores.
 * SetActive stops all input handling, while SetDisable only suppresses the pressed look. Touch
 * input is read on Android and mouse button 0 on every other platform.
 */
using System;
using UnityEngine;

public class DialogButton : MonoBehaviour
{
    /// <summary>
    /// Sprite shown at rest; texture2 is the pressed sprite. Both are applied only when hasTexture
    /// is true.
    /// </summary>
    public Sprite texture1;
    public Sprite texture2;
    /// <summary>
    /// Set on press and cleared only on release. While a held pointer stays over the button, this
    /// flag keeps the shrunk, pressed look applied.
    /// </summary>
    private bool isTouchDown;
    public bool hasTexture;
    private bool disabled = false;
    /// <summary>
    /// When false, Update returns at once, so the button ignores all input and keeps whatever
    /// sprite and scale it had.
    /// </summary>
    private bool isActive = true;
    private SpriteRenderer render;
    public Camera cam;
    /// <summary>
    /// Transform hit when the press began, which here is always this button's own transform, and
    /// null when no press is in progress. Release compares it with the hit collider, so a press
    /// must start and end on this button to count as a click.
    /// </summary>
    private Transform selected;
    private Vector3 oldPosition;
    private Vector3 oldScale;
    /// <summary>
    /// Rest scale, captured in Start after the multiresolution step. Pressing scales to px -
    /// offsetX, py - offsetY and releasing scales back. GameOverDialog also animates buttons up to
    /// these values.
    /// </summary>
    public float px;
    public float py;
    /// <summary>
    /// Amount subtracted from the rest scale while pressed. With px = 1 and the default 0.5, the
    /// button shrinks to half width.
    /// </summary>
    public float offsetX = 0.5f;
    public float offsetY = 0.5f;
    public int Tagging;
    public bool MultiresPosition = true;
    public bool MultiresScale = true;
    public bool maintainAspectRation;
    /// <summary>
    /// Reference resolution. makeMultiresolution scales by how far the real aspect ratio differs
    /// from DefaultScreenWidth:DefaultScreenHeight.
    /// </summary>
    public int DefaultScreenHeight = 640;
    public int DefaultScreenWidth = 960;

    /// <summary>
    /// Raised with this button's GameObject as the argument. Game subscribes its click handlers
    /// here.
    /// </summary>
    public event Action<GameObject> TouchDown_Click_Event;

    private void Start()
    {
        // With no camera assigned, the camera on the object tagged HUDCamera is used for every
        // raycast. If no object carries that tag, this lookup throws.
        if (cam == null)
        {
            cam = GameObject.FindGameObjectWithTag("HUDCamera").GetComponent<Camera>();
        }

        // Adjusts the transform before px, py and the saved scale are read below, so the adjusted
        // size becomes the rest size.
        if (MultiresScale && MultiresPosition)
        {
            makeMultiresolution(true, true);
        }
        else if (MultiresPosition)
        {
            makeMultiresolution(false, true);
        }
        else if (MultiresScale)
        {
            makeMultiresolution(true, false);
        }

        px = transform.localScale.x;
        py = transform.localScale.y;

        oldPosition = transform.position;
        oldScale = transform.localScale;
        render = GetComponent<SpriteRenderer>();
    }

    /// <summary>
    /// Puts the button back where Start left it. GameOverDialog uses this to undo moving
    /// RestartButton onto NextButton's spot.
    /// </summary>
    public void Reset()
    {
        transform.position = oldPosition;
        transform.localScale = oldScale;
    }

    public void SetActive(bool s)
    {
        isActive = s;
    }

    public bool GetActive()
    {
        return isActive;
    }

    public void SetDisable(bool s)
    {
        disabled = s;
    }

    public bool isDisabled()
    {
        return disabled;
    }

    /// <summary>
    /// Normal and Selected let other code set the rest or pressed sprite without any input. Both do
    /// nothing when hasTexture is false.
    /// </summary>
    public void Normal()
    {
        if (hasTexture)
        {
            render.sprite = texture1;
        }
    }

    public void Selected()
    {
        if (hasTexture)
        {
            render.sprite = texture2;
        }
    }

    private void Update()
    {
        if (!isActive)
        {
            return;
        }

        // Mouse ray by default; on Android it is replaced for each touch below.
        Ray ray = cam.ScreenPointToRay(Input.mousePosition);
        RaycastHit hit;
        if (Application.platform == RuntimePlatform.Android)
        {
            int touchCount = Input.touchCount;
            // Every touch is tested, so any finger can press the button. selected and isTouchDown
            // are shared by all touches rather than kept per finger.
            for (int i = 0; i < touchCount; i++)
            {
                Touch touch = Input.GetTouch(i);
                ray = cam.ScreenPointToRay(touch.position);

                // Physics.Raycast reports only the nearest collider within 100 units, so the
                // button reacts only when its own collider is the first thing hit.
                if (touch.phase == TouchPhase.Began && Physics.Raycast(ray, out hit, 100f) &&
                    hit.collider.transform == transform)
                {
                    selected = transform;
                    isTouchDown = true;

                    // A disabled button still records the press, so lifting over it still raises
                    // the click event below. It just gets no shrink or sprite change.
                    if (disabled)
                    {
                        continue;
                    }

                    if (hasTexture)
                    {
                        render.sprite = texture2;
                    }

                    iTween.ScaleTo(gameObject, iTween.Hash("x", px - offsetX, "y", py - offsetY, "time", 0.4f, "easetype", iTween.EaseType.easeOutElastic));
                }

                // Each frame the finger moves while still over the button, the pressed animation
                // is restarted. Moving off the button leaves it as it is until release.
                if (touch.phase == TouchPhase.Moved && selected && !disabled)
                {
                    if (Physics.Raycast(ray, out hit, 100f))
                    {
                        if (selected == hit.collider.transform)
                        {
                            if (isTouchDown)
                            {
                                if (hasTexture)
                                {
                                    render.sprite = texture2;
                                }

                                iTween.ScaleTo(gameObject, iTween.Hash("x", px - offsetX, "y", py - offsetY, "time", 0.4f, "easetype", iTween.EaseType.easeOutElastic));
                            }
                            else
                            {
                                iTween.ScaleTo(gameObject, iTween.Hash("x", px, "y", py, "time", 0.4f, "easetype", iTween.EaseType.easeOutElastic));
                            }
                        }
                    }
                }
                else if (touch.phase == TouchPhase.Ended && selected)
                {
                    // Release restores the rest scale and sprite and clears isTouchDown, whether
                    // or not the finger ended over the button.
                    if (isTouchDown)
                    {
                        isTouchDown = false;
                        if (!disabled)
                        {
                            iTween.ScaleTo(gameObject, iTween.Hash("x", px, "y", py, "time", 0.4f, "easetype", iTween.EaseType.easeOutElastic));
                            if (hasTexture)
                            {
                                render.sprite = texture1;
                            }
                        }
                    }

                    // The click fires only when the finger lifts over the collider the press
                    // started on; lifting elsewhere cancels it. The null check skips firing when
                    // nothing is subscribed.
                    if (Physics.Raycast(ray, out hit, 100f) && TouchDown_Click_Event != null &&
                        selected == hit.collider.transform)
                    {
                        TouchDown_Click_Event(gameObject);
                    }

                    // Clearing selected ends the press, so later Moved or Ended phases are ignored
                    // until a new press begins.
                    selected = null;
                }
            }
        }
        else
        {
            // Mouse path mirrors the touch path: GetMouseButtonDown for the press, GetMouseButton
            // while held, GetMouseButtonUp for the release. As on touch, a disabled button records
            // the press without the visual change.
            if (Input.GetMouseButtonDown(0) && Physics.Raycast(ray, out hit, 100f) &&
                hit.collider.transform == transform)
            {
                selected = transform;
                isTouchDown = true;

                if (!disabled)
                {
                    if (hasTexture)
                    {
                        render.sprite = texture2;
                    }

                    iTween.ScaleTo(gameObject, iTween.Hash("x", px - offsetX, "y", py - offsetY, "time", 0.4f, "easetype", iTween.EaseType.easeOutElastic));
                }
            }

            // While the button is held over this collider, the pressed look is re-applied every
            // frame.
            if (Input.GetMouseButton(0) && selected && !disabled)
            {
                if (Physics.Raycast(ray, out hit, 100f))
                {
                    if (selected == hit.collider.transform)
                    {
                        if (isTouchDown)
                        {
                            if (hasTexture)
                            {
                                render.sprite = texture2;
                            }

                            iTween.ScaleTo(gameObject, iTween.Hash("x", px - offsetX, "y", py - offsetY, "time", 0.4f, "easetype", iTween.EaseType.easeOutElastic));
                        }
                        else
                        {
                            iTween.ScaleTo(gameObject, iTween.Hash("x", px, "y", py, "time", 0.4f, "easetype", iTween.EaseType.easeOutElastic));
                        }
                    }
                }
            }
            else if (Input.GetMouseButtonUp(0) && selected)
            {
                if (isTouchDown)
                {
                    isTouchDown = false;
                    if (!disabled)
                    {
                        iTween.ScaleTo(gameObject, iTween.Hash("x", px, "y", py, "time", 0.4f, "easetype", iTween.EaseType.easeOutElastic));
                        if (hasTexture)
                        {
                            render.sprite = texture1;
                        }
                    }
                }

                // Same release rule as touch: the click fires only if the pointer is still over
                // the collider that was pressed.
                if (Physics.Raycast(ray, out hit, 100f) && TouchDown_Click_Event != null &&
                    selected == hit.collider.transform)
                {
                    TouchDown_Click_Event(gameObject);
                }

                selected = null;
            }
        }
    }

    /// <summary>
    /// Builds a GUI-space rectangle centred on the sprite. The centre comes from
    /// WorldToScreenPoint, and y is flipped with Screen.height because screen space counts up from
    /// the bottom while GUI space counts down from the top. Sprite sizes pass through Utils.getX
    /// and getY; the offsets use sprite.rect while the size uses sprite.textureRect.
    /// </summary>
    private Rect createRect()
    {
        return new Rect(cam.WorldToScreenPoint(transform.position).x - Utils.getX(render.sprite.rect.width) / 2f,
            Screen.height - cam.WorldToScreenPoint(transform.position).y -
            Utils.getY(render.sprite.rect.height) / 2f, Utils.getX(render.sprite.textureRect.width),
            Utils.getY(render.sprite.textureRect.height));
    }

    /// <summary>
    /// The parameters shadow the fields of the same names, so the caller's arguments decide what is
    /// adjusted. The factor is (DefaultScreenHeight / DefaultScreenWidth) * (width / height). At
    /// the defaults on a 1280 by 720 screen it is 0.667 * 1.778 = 1.185, so an x scale of 1 becomes
    /// about 1.185; on a 960 by 640 screen it is 1. Each call multiplies the current values again.
    /// </summary>
    public void makeMultiresolution(bool MultiresScale, bool MultiresPosition)
    {
        float width = Screen.width;
        float height = Screen.height;
        var local_scale_X = transform.localScale.x;
        var local_scale_Y = transform.localScale.y;

        // Both modifiers use the same factor. Scale x is always adjusted, while y is adjusted only
        // when maintainAspectRation is set.
        var parentModifierX = (local_scale_X * DefaultScreenHeight / DefaultScreenWidth) * width / height;
        var parentModifierY = (local_scale_Y * DefaultScreenHeight / DefaultScreenWidth) * width / height;

        if (MultiresScale)
        {
            if (!maintainAspectRation)
            {
                transform.localScale = new Vector3(parentModifierX, transform.localScale.y, transform.localScale.z);
            }
            else
            {
                transform.localScale = new Vector3(parentModifierX, parentModifierY, transform.localScale.z);
            }
        }

        if (MultiresPosition)
        {
            // Only the x position is scaled by the same factor, spreading buttons horizontally on
            // wider screens. y and z are kept.
            var local_position_x = transform.localPosition.x * DefaultScreenHeight / DefaultScreenWidth * width / height;

            transform.localPosition = new Vector3(local_position_x, transform.localPosition.y, transform.localPosition.z);
        }
    }
}
