/*
 * Lays out a row of ButtonDown controls evenly across its RectTransform and animates the row as a
 * whole. SetPos computes each button's default position and runs on the first enable.
 * PlayAnimation is the single entry point. It stops running tweens and the stagger coroutine, then
 * sets the CanvasGroup alpha, interactability and container activity for the requested mode. It
 * may also tween alpha or stagger per-button tweens through DropButtons, UpButtons or
 * SwingButtons. Fade-in and bring-up both end by chaining into SWING.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class EvenlyGroup : MonoBehaviour
{
    public CanvasGroup canvasGroup;
    public GameObject GO_Container;
    public List<ButtonDown> arrayButtons;

    public static float AMPLITUDE = 6.5f;
    public static float SWING_SPEED = 2.1f;

    /// <summary>
    /// Guards the layout, so re-enabling the object keeps the positions computed the first time.
    /// </summary>
    bool valuesSet = false;

    /// <summary>
    /// Handle of the running stagger coroutine, kept so the next PlayAnimation call can stop it.
    /// </summary>
    IEnumerator _coroutine;
    private List<ButtonDown> _arrayButtonsNew;
    /// <summary>
    /// Counts finished button tweens in the current drop or bring-up and is shared by their
    /// completion callbacks.
    /// </summary>
    float _buttonsCount;

    void OnEnable()
    {
        if (valuesSet)
        {
            return;
        }
        valuesSet = true;

        SetPos();
    }

    void OnDisable()
    {
        iTween.Stop(gameObject);
        for (int i = 0; i < arrayButtons.Count; i++)
        {
            iTween.Stop(arrayButtons[i].gameObject);
        }
    }

    public void SetPos()
    {
        float buttonsWidth = 0;
        for (int i = 0; i < arrayButtons.Count; i++)
        {
            buttonsWidth += arrayButtons[i].rectTransform.rect.width;
        }

        float cameraWidth = 2f * Camera.main.orthographicSize * Camera.main.aspect;
        // Spacing splits the free width into count + 1 equal gaps. A 500-wide container with two
        // 100-wide buttons gives gaps of 100 and button centres at 150 and 350.
        float offset = (GetComponent<RectTransform>().rect.width - buttonsWidth) / (arrayButtons.Count + 1);
        float lastPosX = 0;
        for (int i = 0; i < arrayButtons.Count; i++)
        {
            // Advancing by a gap plus half a width lands on the centre. The second half-width then
            // moves past the button's right edge for the next one.
            lastPosX += offset + arrayButtons[i].rectTransform.rect.width / 2f;
            arrayButtons[i].SetDefaultPosition(lastPosX, arrayButtons[i].rectTransform.anchoredPosition.y);
            lastPosX += arrayButtons[i].rectTransform.rect.width / 2f;
        }
    }

    public void PlayAnimation(BottomAnimations anim, float time = 0.2f)
    {
        // Stopping everything first lets any mode interrupt the previous one without a stale fade,
        // drop or swing finishing on top of it.
        iTween.Stop(gameObject);
        if (_coroutine != null)
        {
            StopCoroutine(_coroutine);
            _coroutine = null;
        }
        for (int i = 0; i < arrayButtons.Count; i++)
        {
            iTween.Stop(arrayButtons[i].gameObject);
        }

        if (anim == BottomAnimations.SHOW)
        {
            canvasGroup.alpha = 1;
            canvasGroup.interactable = true;
            GO_Container.SetActive(true);
            SetToDefault();
        }
        else if (anim == BottomAnimations.HIDE)
        {
            canvasGroup.alpha = 0;
            canvasGroup.interactable = false;
            GO_Container.SetActive(false);
            SetToDefault();
        }
        else if (anim == BottomAnimations.FADE_IN)
        {
            canvasGroup.alpha = 0;
            canvasGroup.interactable = false;
            GO_Container.SetActive(true);
            SetToDefault();
            // Interaction stays off until the fade finishes, and its completion then starts the
            // swing.
            iTween.ValueTo(
                gameObject,
                iTween.Hash(
                    "from", 0f,
                    "to", 1f,
                    "time", time,
                    "onupdate", (System.Action<object>)((newValue) =>
                    {
                        canvasGroup.alpha = (float)newValue;
                    }),
                    "onComplete", (System.Action<object>)((newValue) =>
                    {
                        canvasGroup.interactable = true;
                        PlayAnimation(BottomAnimations.SWING, 1f);
                    })
                )
            );
        }
        else if (anim == BottomAnimations.FADE_OUT)
        {
            canvasGroup.alpha = 1;
            canvasGroup.interactable = false;
            GO_Container.SetActive(true);
            SetToDefault();
            iTween.ValueTo(
                gameObject,
                iTween.Hash(
                    "from", 1f,
                    "to", 0f,
                    "time", time,
                    "onupdate", (System.Action<object>)((newValue) =>
                    {
                        canvasGroup.alpha = (float)newValue;
                    }),
                    "onComplete", (System.Action<object>)((newValue) =>
                    {
                        // The container is deactivated only after alpha reaches 0, so the fade
                        // stays visible.
                        GO_Container.SetActive(false);
                    })
                )
            );
        }
        else if (anim == BottomAnimations.DROP_DOWN)
        {
            canvasGroup.alpha = 1;
            canvasGroup.interactable = false;
            GO_Container.SetActive(true);
            // Buttons move in a shuffled copy's order, so arrayButtons keeps the layout order used
            // by SetPos and SetToDefault.
            _arrayButtonsNew = new List<ButtonDown>(arrayButtons);
            _arrayButtonsNew.Shuffle();
            _coroutine = DropButtons(0.07f, time);
            StartCoroutine(_coroutine);
        }
        else if (anim == BottomAnimations.BRING_UP)
        {
            canvasGroup.alpha = 1;
            canvasGroup.interactable = false;
            GO_Container.SetActive(true);
            // Buttons start 150 units below their defaults, the same distance UpButtons animates
            // over.
            SetToDefault(-150);
            _arrayButtonsNew = new List<ButtonDown>(arrayButtons);
            _arrayButtonsNew.Shuffle();
            _coroutine = UpButtons(0.07f, time);
            StartCoroutine(_coroutine);
        }
        else if (anim == BottomAnimations.SWING)
        {
            canvasGroup.alpha = 1;
            canvasGroup.interactable = true;
            GO_Container.SetActive(true);
            SetToDefault();
            _coroutine = SwingButtons(0.1f);
            StartCoroutine(_coroutine);
        }
    }

    /// <summary>
    /// Switches off swinging and passes valueY to each button's own SetToDefault.
    /// </summary>
    public void SetToDefault(float valueY = 0)
    {
        for (int i = 0; i < arrayButtons.Count; i++)
        {
            arrayButtons[i].swingOn = false;
            arrayButtons[i].SetToDefault(valueY);
        }
    }

    IEnumerator DropButtons(float interval, float time)
    {
        _buttonsCount = 0;
        foreach (ButtonDown buttonDown in _arrayButtonsNew)
        {
            buttonDown.swingOn = false;
            // The drop starts from the button's current height rather than its default, so a
            // button caught mid-rise continues from where it is, while X snaps to the default.
            buttonDown.tempPosition = buttonDown.rectTransform.anchoredPosition;
            iTween.ValueTo(
                buttonDown.gameObject,
                iTween.Hash(
                    "from", 0f,
                    "to", 1f,
                    "time", time,
                    "onupdate", (System.Action<object>)((newValue) =>
                    {
                        buttonDown.SetPosition(buttonDown.defaultPosition.x, buttonDown.tempPosition.y - 150 * (float)newValue);
                    }),
                    "onComplete", (System.Action<object>)((newValue) =>
                    {
                        _buttonsCount++;
                        // The container is hidden when the last button finishes. The shuffled copy
                        // has the same length as arrayButtons.
                        if (_buttonsCount == arrayButtons.Count)
                        {
                            GO_Container.SetActive(false);
                        }
                    })
                )
            );
            // Each button starts one interval, 0.07 s as passed in, after the previous one, giving
            // a cascade.
            yield return new WaitForSeconds(interval);
        }
    }

    IEnumerator UpButtons(float interval, float time)
    {
        _buttonsCount = 0;
        foreach (ButtonDown buttonDown in _arrayButtonsNew)
        {
            iTween.ValueTo(
                buttonDown.gameObject,
                iTween.Hash(
                    "from", 1f,
                    "to", 0f,
                    "time", time,
                    "onupdate", (System.Action<object>)((newValue) =>
                    {
                        // The tween runs from 1 to 0, so the offset shrinks from 150 below the
                        // default to 0.
                        buttonDown.SetPosition(buttonDown.defaultPosition.x, buttonDown.defaultPosition.y - 150 * (float)newValue);
                    }),
                    "onComplete", (System.Action<object>)((newValue) =>
                    {
                        _buttonsCount++;
                        if (_buttonsCount == arrayButtons.Count)
                        {
                            // Interaction returns only once every button is back in place, and
                            // then the row starts swinging.
                            canvasGroup.interactable = true;
                            PlayAnimation(BottomAnimations.SWING, 1f);
                        }
                    })
                )
            );
            yield return new WaitForSeconds(interval);
        }
    }

    IEnumerator SwingButtons(float interval)
    {
        // Swings start one every 0.1 s in layout order, not shuffled.
        foreach (ButtonDown buttonDown in arrayButtons)
        {
            buttonDown.StartSwing();
            yield return new WaitForSeconds(interval);
        }
    }

    /// <summary>
    /// Returns a shuffled copy, leaving arrayButtons unchanged, and logs each shuffled name beside
    /// the original name at the same index.
    /// </summary>
    public List<ButtonDown> GetShaffledCopy()
    {
        List<ButtonDown> tempList = new List<ButtonDown>(arrayButtons);
        tempList.Shuffle();
        for (int i = 0; i < tempList.Count; i++)
        {
            Debug.Log(tempList[i].gameObject.name + "  |  " + arrayButtons[i].gameObject.name);
        }

        return tempList;
    }
}
