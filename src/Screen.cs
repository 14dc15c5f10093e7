using System.Collections;
using UnityEngine;

/// <summary>
/// Base class for the screens in menu.
/// </summary>
public class Screen : MonoBehaviour
{
    public GameController.GameState type;
    public bool active;

    public virtual void Show()
    {
        // Init runs before the object is activated, so OnEnable in subclasses already sees the
        // prepared state, and the animation starts last.
        Init();
        this.gameObject.SetActive(true);
        ShowAnimation();
    }

    /// <summary>
    /// Hide the screen after some time.
    /// </summary>
    /// <param name="time">Seconds to hide after.</param>
    public virtual void Hide(float time)
    {
        StartCoroutine(DefferedHide(time));
    }

    /// <summary>
    /// Prepare the screen before show.
    /// </summary>
    public virtual void Init()
    {
    }

    /// <summary>
    /// Animation on screen show.
    /// Can be overriden.
    /// </summary>
    protected virtual void ShowAnimation()
    {
    }

    /// <summary>
    /// Animation on screen hide.
    /// Can be overriden.
    /// </summary>
    protected virtual void HideAnimation()
    {
    }

    /// <summary>
    /// Hide the screen after some time.
    /// </summary>
    /// <param name="time">Seconds to hide after.</param>
    /// <returns>IEnumerator</returns>
    private IEnumerator DefferedHide(float time)
    {
        // The coroutine runs on this object, so the screen must still be active when Hide is
        // called or it will not start.
        HideAnimation();

        // Wait to finish animation.
        yield return new WaitForSeconds(time);
        // Deactivating the object triggers OnDisable, which in ShopScreen destroys the scroll
        // items.
        this.gameObject.SetActive(false);
    }
}
