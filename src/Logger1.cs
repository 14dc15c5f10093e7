/*
 * Singleton that appends lines to a UI Text. The static AddMessage can be called from anywhere and
 * does nothing until an instance exists and while its GameObject is inactive.
 */
using UnityEngine;
using UnityEngine.UI;

public class Logger1 : MonoBehaviour
{
    private static Logger1 instance = null;
    public static Logger1 Instance
    {
        get { return instance; }
    }
    public Text Text_Messages;

    void Awake()
    {
        Debug.Log("----------- Awake - Logger");
        // A second copy destroys itself, so the first instance keeps receiving messages.
        if (instance != null && instance != this)
        {
            Destroy(this.gameObject);
            return;
        }
        instance = this;
        AddMessage("----------- Awake - Logger");
    }

    public static void AddMessage(string st)
    {
        if( instance != null)
        {
            if( instance.gameObject != null)
            {
                if( instance.gameObject.activeSelf)
                {
                    // Each message goes on its own line, and the text keeps growing.
                    instance.Text_Messages.text += st + "\n";
                }
            }
        }
    }
}
