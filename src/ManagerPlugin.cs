/*
 * Singleton bridge to an Android helper plugin, reached through AndroidJavaClass names built from
 * prefix. Awake passes this GameObject's name to the InitHelper of each enabled helper.
 * CallBackTrace and CallBackProximity receive string values. Most static helpers read
 * instance.prefix, so they need Awake to have run. The flashlight keeps an android.hardware.Camera
 * open between calls until it is released.
 */
using UnityEngine;
using System;
using UnityEngine.SocialPlatforms;
using GooglePlayGames;

public class ManagerPlugin : MonoBehaviour
{
    private static ManagerPlugin instance = null;
    public static ManagerPlugin Instance
    {
        get { return instance; }
    }

    public bool enableCommon;
    public bool enableCamera;
    public bool enableProximitySensor;
    public string prefix = "prilaria.ge.unityhelperplagin";
    /// <summary>
    /// Receives true or false from CallBackProximity.
    /// </summary>
    public Action<bool> callBackProximitySensor = null;

    /// <summary>
    /// Stays non-null while the camera is open. ToggleAndroidFlashlight uses it to choose between
    /// opening the camera and toggling the flash.
    /// </summary>
    private AndroidJavaObject _camera;
    private AndroidJavaObject _cameraParameters;

    private void Awake()
    {
        if (instance != null && instance != this)
        {
            Destroy(this.gameObject);
            return;
        }
        instance = this;
        InitContent();
    }

    public void InitContent()
    {
        // Each helper is set up only when its flag is enabled in the inspector.
        if ( enableCommon) {
            //init common helper 
            var commonHelper = new AndroidJavaClass( instance.prefix + ".CommonHelper");
            commonHelper.CallStatic("InitHelper", gameObject.name);
        }
        if( enableCamera) {
            //init Camera helper 
            var cameraHelper = new AndroidJavaClass(instance.prefix + ".CameraHelper");
            cameraHelper.CallStatic("InitHelper", gameObject.name);
        }
        if( enableProximitySensor) {
            //init ProximitySensor helper 
            var proximitySensorHelper = new AndroidJavaClass(instance.prefix + ".ProximitySensorHelper");
            proximitySensorHelper.CallStatic("InitHelper", gameObject.name);
        }
    }

    //Common
    public static void Alert( string message) {
        // Uses a fixed class name rather than prefix, so it does not depend on instance.
        var helper = new AndroidJavaClass( "prilaria.ge.unityhelperplagin.CommonHelper");
        helper.CallStatic("Alert", message);
    }
    
    public static void CreateWebView(string title, string url)
    {
        // Reads instance.prefix, so calling this before Awake has set instance fails.
        var helper = new AndroidJavaClass( instance.prefix + ".CommonHelper");
        helper.CallStatic("CreateWebView" , title, url);
    }

    public static void CreateImageForDownload(string title, string url)
    {
        var helper = new AndroidJavaClass( instance.prefix + ".CommonHelper");
        helper.CallStatic("CreateImageForDownload", title, url);
    }

    //Camera
    private void ToggleAndroidFlashlight()
    {
        // The first call opens camera 0 and sets torch mode. Later calls reuse the open camera and
        // switch between torch and off.
        if (_camera == null)
        {
            var cameraClass = new AndroidJavaClass("android.hardware.Camera");
            _camera = cameraClass.CallStatic<AndroidJavaObject>("open", 0);

            if (_camera != null)
            {
                _cameraParameters = _camera.Call<AndroidJavaObject>("getParameters");
                // A changed parameter takes effect only after setParameters writes it back to the
                // camera.
                _cameraParameters.Call("setFlashMode", "torch");
                _camera.Call("setParameters", _cameraParameters);
            }
        }
        else
        {
            _cameraParameters = _camera.Call<AndroidJavaObject>("getParameters");
            string flashMode = _cameraParameters.Call<string>("getFlashMode");
            // Example: mode "torch" becomes "off". Any other mode, including "off", becomes
            // "torch".
            if (flashMode != "torch")
            {
                _cameraParameters.Call("setFlashMode", "torch");
            }
            else
            {
                _cameraParameters.Call("setFlashMode", "off");
            }

            _camera.Call("setParameters", _cameraParameters);
        }
    }

    private void ReleaseAndroidJavaObjects()
    {
        if (_camera != null)
        {
            // Clearing the field means the next toggle reopens the camera and turns the torch on.
            _camera.Call("release");
            _camera = null;
        }
    }

    /// <summary>
    /// true toggles rather than forcing the light on. Example trace: true on a closed camera gives
    /// torch, true again gives off, and false releases the camera.
    /// </summary>
    public static void FlashLightOn(bool bl)
    {
        if (bl)
        {
            instance.ToggleAndroidFlashlight();
        }
        else
        {
            instance.ReleaseAndroidJavaObjects();
        }
    }

    public static void Vibrate()
    {
        var helper = new AndroidJavaClass( instance.prefix + ".CameraHelper");
        helper.CallStatic("Vibrate");
    }

    /// <summary>
    /// Forwards plugin trace text to the on-screen Logger1.
    /// </summary>
    public void CallBackTrace( string value)
    {
        Logger1.AddMessage(value);
    }

    public void CallBackProximity( string value)
    {
        // Only the exact string "true" counts as true. Any other value is reported as false.
        if (value == "true")
        {
            if (callBackProximitySensor != null)
            {
                callBackProximitySensor(true);
            }
        }
        else
        {
            if (callBackProximitySensor != null)
            {
                callBackProximitySensor(false);
            }
        } 
    }
}
