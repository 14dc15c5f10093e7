namespace Facebook.Unity
{
    /// <summary>
    /// OnHideUnity delegate callback to indicate to developers that they should pause their game.
    /// </summary>
    /// <param name='isUnityShown'>
    /// true if the facebook dialog/page is no longer present and the game should continue, 
    /// false if the dialog/page came up and the game should pause
    /// </param>
    public delegate void HideUnityDelegate(bool isUnityShown);
}
