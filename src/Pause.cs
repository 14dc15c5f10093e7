using UnityEngine; 

public class Pause : MonoBehaviour 
{ 
    // Use this for initialization 
    void Start() 
    { 
 
    } 
    // Update is called once per frame 
    void Update()
    {
        // Space pauses the editor via Debug.Break to inspect a frame.
        if( Input.GetKeyDown( "space" ) )
        {
            Debug.Break();
        }
    }
}
