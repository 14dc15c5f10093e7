/*
 * Places a UI element's RectTransform and, once StartSwing is called, moves it up and down on a
 * sine wave each frame around defaultPosition. SetDefaultPosition sets the base position that both
 * SetToDefault and the swing build on.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class ButtonDown : MonoBehaviour
{
    public Image buttonsImage;
    public RectTransform rectTransform;
    public Button button;
    public Vector2 tempPosition;
    public Vector2 defaultPosition;
    public bool swingOn;
    float _timeValue;

    public void SetDefaultPosition( float x , float y)
    {
        defaultPosition = new Vector2( x , y);
        rectTransform.anchoredPosition = defaultPosition;
    }

    public void SetPosition( float x, float y)
    {
        rectTransform.anchoredPosition =  new Vector2( x , y);
    }

    public void SetToDefault(float valueY)
    {
        // Only y gets the valueY offset. While swingOn stays true, Update overwrites this position
        // on the next frame.
        rectTransform.anchoredPosition = new Vector2(defaultPosition.x, defaultPosition.y + valueY);
    }

    public void StartSwing()
    {
        swingOn = true;
        _timeValue = 0;
    }

    private void Update() 
    {
        if( swingOn)
        {
            // The phase grows with frame time, so the swing speed does not depend on frame rate.
            _timeValue += Time.deltaTime * EvenlyGroup.SWING_SPEED;
            // At phase π/2 the offset is +AMPLITUDE, and at 3π/2 it is -AMPLITUDE.
            rectTransform.anchoredPosition = new Vector2(defaultPosition.x , defaultPosition.y + Mathf.Sin(_timeValue) * EvenlyGroup.AMPLITUDE);
        }
    }
}
