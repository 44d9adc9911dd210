/*
 * Shows a live device-camera feed as the texture of this object's renderer, scaled to fill the
 * main camera's view, and releases it again. Start caches scene objects, hides them and this
 * object, and picks device index 1 when more than one camera exists. ResizeMaxThumb then activates
 * the object and runs the StartCamera coroutine, while HideThumb and ResizeMinThumb run
 * StopCamera, which deactivates the object when it finishes. KameraTex, red_brojKamere and
 * lastOrientation are shared by all of them: each coroutine stops and destroys a playing KameraTex
 * before replacing it, and SetScaleFactor with setBackgroundScale mirrors the quad by orientation
 * and device. TakeSnapshot copies one frame into a Texture2D that is shown in place of the feed.
 */
using UnityEngine;
using System.Collections;
using System;
public class PhoneCamera : MonoBehaviour
{
    #region AA

    ////// Use this for initialization
    void Start()
    {
        // background is this object's own transform. Its parent is stretched to 1.1 in X and Y and
        // keeps its Z, and the quad gets a provisional 7 by 5 scale that setBackgroundScale
        // replaces once a camera texture exists.
        background = gameObject.transform;
        background.parent.localScale = new Vector3(1.1f, 1.1f, background.parent.localScale.z);
        background.localScale = new Vector3(7, 5, background.parent.localScale.z);
        bgCamera = Camera.main;
        // Both lookups go by exact scene name, and Find does not return inactive objects, so a
        // missing object leaves the field null and the SetActive calls below throw.
        changeCamera = UnityEngine.GameObject.Find("Interfejs splash ekran_6");
        cameraPlay = UnityEngine.GameObject.Find("CameraPlay");
        changeCamera.SetActive(false);
        cameraPlay.SetActive(false);
        // Deactivating itself keeps Update idle and the feed hidden until ResizeMaxThumb
        // reactivates the object.
        gameObject.SetActive(false);
        // With two or more devices the index starts at 1, so the second listed device opens first;
        // otherwise it stays 0.
        if (UnityEngine.WebCamTexture.devices.Length > 1)
        {
            red_brojKamere = 1;
        }
        // lastOrientation starts as LandscapeLeft, so this sets the factors for that side;
        // setBackgroundScale returns at once because KameraTex is still null.
        SetScaleFactor(lastOrientation);
        
    }

    void Update()
    {
        
        // Only rescales while the feed object is active and the reported orientation differs.
        // SetScaleFactor ignores portrait and flat poses, so lastOrientation stays unchanged for
        // them and this check repeats every frame.
        if (gameObject.activeSelf && lastOrientation != Input.deviceOrientation)
        {
            SetScaleFactor(Input.deviceOrientation);
        }
    }

    /// <summary>
    /// Picks signs that mirror the quad for each landscape side and device index, stores the side
    /// and reapplies the scale. E.g. LandscapeRight with index 1 gives X = 1, Y = -1, which flips
    /// the image vertically. Any other orientation leaves the factors and lastOrientation as they
    /// were.
    /// </summary>
    void SetScaleFactor(DeviceOrientation deviceOrientation)
    {
        
        if (deviceOrientation == DeviceOrientation.LandscapeLeft)
        {
            if (red_brojKamere == 1)
            {
                scaleFactorX = -1;
                scaleFactorY = 1;
            }
            else if (red_brojKamere == 0)
            {
                scaleFactorX = 1;
                scaleFactorY = 1;
            }
            lastOrientation = DeviceOrientation.LandscapeLeft;
            setBackgroundScale();
            
        }
        else if (deviceOrientation == DeviceOrientation.LandscapeRight)
        {
            if (red_brojKamere == 1)
            {

                scaleFactorX = 1;
                scaleFactorY = -1;
            }
            else if (red_brojKamere == 0)
            {
                scaleFactorX = -1;
                scaleFactorY = -1;
            }
            lastOrientation = DeviceOrientation.LandscapeRight;
            setBackgroundScale();
        }
    }


   
    /// <summary>
    /// koristi se za prikaz malog prozora
    /// </summary>
    public void ShowThumb()
    {
        // The thumbnail object is shown only when at least one camera device exists, but the
        // photo-mode flag is set either way.
        if (WebCamTexture.devices.Length > 0)
        {
            cameraPlay.SetActive(true);
        }
        MyPlayer.isInPhotoMode = true;
       
        
        }
    public void HideThumb()
    {
        // StopCamera is only started while this object is active, because a coroutine cannot start
        // on an inactive GameObject.
        if (gameObject.activeSelf)
        {
            // Stopping StartCamera first keeps a pending start from creating a texture after
            // StopCamera has released the old one.
            StopCoroutine("StartCamera");
            StartCoroutine("StopCamera");
        }
        cameraPlay.SetActive(false);
        MyPlayer.isInPhotoMode = false;
    }

    /// <summary>
    /// Opens the full feed when the permission flag is already set; otherwise it only asks for the
    /// permission, and a later call is needed to start the feed.
    /// </summary>
    public void ResizeMaxThumb()
    {
        if (ZenvirixCMS.hasCameraPermission)
        {
            gameObject.SetActive(true);
            if (WebCamTexture.devices.Length > 1)
            {
                // The switch control appears only when there is a second device to switch to.
                changeCamera.SetActive(true);
            }
            // Ovde mozda da se dodaje da prestane da svetli sto
            GameObject.Find("Main Camera2").GetComponent<Animation>().Stop();

            // Started by name so that HideThumb, ResizeMinThumb and SwitchCamera can stop or
            // restart it with the same string.
            StartCoroutine("StartCamera");
        }
        else
        {
            // Any failure reaching the Java side is logged and swallowed, leaving the feed off.
            try
            {
                using (AndroidJavaClass unityPlayer = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
                {
                    using (AndroidJavaObject currentActivity = unityPlayer.GetStatic<AndroidJavaObject>("currentActivity"))
                    {
                        // Calls the current Android activity's CheckAndRequestPermission method
                        // through JNI, passing CAMERA.
                        currentActivity.Call("CheckAndRequestPermission", "CAMERA");
                    }
                }
            }
            catch (Exception )
            {
                UnityEngine.Debug.Log("Error Contacting Android! CheckAndRequestPermission");
            }

        }
         

    }
        public void ResizeMinThumb()
    {
        // Does nothing when the feed is already off, so repeated calls don't replay the animation.
        if (gameObject.activeSelf)
        {
            StopCoroutine("StartCamera");
            StartCoroutine("StopCamera");
            if (WebCamTexture.devices.Length > 1)
            {
                changeCamera.SetActive(false);
            }
            // Restarts the animation that ResizeMaxThumb stopped on the object with the same name.
            GameObject.Find("Main Camera2").GetComponent<Animation>().Play();
        }

    }
    #endregion
    #region MAIN
    public void SwitchCamera()
    {
        // Toggles the device index between 0 and 1, then restarts the feed; StartCamera disposes
        // the current texture, reads the new index and reapplies the mirror signs for it.
        red_brojKamere = (red_brojKamere + 1) % 2; // ovde je dovoljno da stoje sve kamere, main se prebacuje u coroutine start camera
        StartCoroutine("StartCamera");
    }
    
    
    ////////////////////////

    IEnumerator TakeSnapshot()
    {
        // Hides the quad while working. If no feed is running and the quad already has a texture,
        // it waits 1.2 s and shows it again. Otherwise it opens a full-resolution texture for this
        // capture, waits for real frames, copies one frame into snap and stops the texture.
        Debug.Log("Start - TakeSnapshot");
        gameObject.GetComponent<Renderer>().enabled = false;
        if (KameraTex == null)
        {
            if(background.GetComponent<Renderer>().material.mainTexture!=null)
            {
            yield return new WaitForSeconds(1.2f);
            gameObject.GetComponent<Renderer>().enabled = true;
                yield break;
            }
            yield return new WaitForSeconds(1.5f);
            WebCamDevice[] devices = WebCamTexture.devices;
            if (WebCamTexture.devices != null)
            {
                deviceName = devices[red_brojKamere].name;
               
            }
            // Ovde mozda je trebalo postavljanje veceg framerate
             KameraTex = new UnityEngine.WebCamTexture(deviceName, Screen.currentResolution.width, Screen.currentResolution.height, 30);
            KameraTex.Play();

            // WebCamTexture reports a small size until the first real frame arrives, so heights
            // under 50 count as not started; each pass waits two frames.
            while ((KameraTex.height <50))
            {
                yield return null;
                yield return null;
               
            }
            yield return new WaitForSeconds(1.0f);
        }
        // Frees assets that have no references left, such as a texture destroyed on an earlier
        // run.
        Resources.UnloadUnusedAssets();

        // Mozda nije potrebno destroy objekta
        if (snap != null)
        {
            UnityEngine.Object.Destroy(snap);
        }

        yield return null;

        // Sized from the feed so that SetPixels receives exactly width × height colours; Apply
        // uploads them before the texture is assigned.
        snap = new UnityEngine.Texture2D(KameraTex.width, KameraTex.height);
        snap.SetPixels(KameraTex.GetPixels());
        snap.Apply();
        // The still image replaces the live feed on the quad and is scaled with the same sign
        // factors.
        background.GetComponent<Renderer>().material.mainTexture = snap;
        setBackgroundScale();

       
        yield return null;
        // The capture texture is stopped and destroyed only while it is still playing.
        if (KameraTex.isPlaying)
        {
            KameraTex.Stop();
            Destroy(KameraTex);
        }
        gameObject.GetComponent<Renderer>().enabled = true;
         Debug.Log("END - TakeSnapshot");
    }
    //////
    /// 
    IEnumerator StartCamera()
    {
        Debug.Log("Start - StartCamera");
        Debug.Log("background.parent.localScale = " + background.parent.localScale);
        Debug.Log("background.localScale = " + background.localScale);
        Debug.Log("background.parent.localPosition = " + background.parent.localPosition);
        Debug.Log("background.localPosition = " + background.localPosition);


        // Detaching the texture first keeps the old feed from being drawn while it is stopped and
        // destroyed.
        background.GetComponent<Renderer>().material.mainTexture = null;
       
        yield return null;
        // Only a playing texture is stopped and destroyed.
        if (KameraTex != null)
        {
            if (KameraTex.isPlaying)
            {
                KameraTex.Stop();
                Destroy(KameraTex);
            }
        }
        Resources.UnloadUnusedAssets();

        // deviceName keeps its earlier value if the device list is null; the index comes from
        // red_brojKamere, which Start and SwitchCamera set.
        WebCamDevice[] devices = WebCamTexture.devices;
        if (WebCamTexture.devices != null)
        {
            deviceName = devices[red_brojKamere].name;
            
        }
        // Requests half the screen resolution at 30 fps, and requestedWidth is then set again to
        // the same half width. E.g. a 1920x1080 screen asks for 960x540. The device may deliver
        // another size, which is why scaling waits for the real dimensions.
        KameraTex = new UnityEngine.WebCamTexture(deviceName, Screen.currentResolution.width/2, Screen.currentResolution.height/2, 30);
        Debug.Log("KameraTex Screen.currentResolution.width = " + Screen.currentResolution.width + "Screen.currentResolution.height = " + Screen.currentResolution.height);
        KameraTex.requestedWidth = Screen.currentResolution.width/2;
        KameraTex.Play();
	    // Assigned before frames arrive, so the quad shows the feed as soon as it starts.
	    background.GetComponent<Renderer>().material.mainTexture = KameraTex;
        // Ovde mozda je trebalo postavljanje veceg framerate
        while ((KameraTex.height < 50))
        {
            yield return null;
            yield return null;
        }
        // Reapplies the orientation signs, which change after SwitchCamera picks another device,
        // then scales from the now-real texture size.
        SetScaleFactor(lastOrientation);
        setBackgroundScale();

        yield return null;
        Resources.UnloadUnusedAssets();
         Debug.Log("END - StartCamera");
    }
    /// <summary>
    /// Sizes the quad to cover the camera view at depth 10 while keeping the feed's aspect, and
    /// does nothing before a texture exists. cameraRatio is height over width. When the screen
    /// aspect is larger, the visible width sets the scale; otherwise the visible height does. E.g.
    /// a 1280x720 feed with a visible width of 20 gives X = 1280 × 20 / 720 ≈ 35.6 and Y = 20, each
    /// multiplied by its sign factor, with Z fixed at 20.
    /// </summary>
    void setBackgroundScale()
    {
        if (KameraTex != null)
        {
            // Ovde se koristi da bi se uhvatile dimenzije kamere, u odnosu na aspectRATION TEXTURE KAMERE
            Vector3 lefTopCorner = new Vector3(0.0f, 0.0f, 10.0f);
            // Viewport corners (0,0) and (1,1) at the same depth of 10, so their difference is the
            // visible extent on that plane.
            Vector3 vector1 = bgCamera.ViewportToWorldPoint(lefTopCorner);
            lefTopCorner.Set(1.0f, 1.0f, 10.0f);
            Vector3 vector2 = bgCamera.ViewportToWorldPoint(lefTopCorner);

            float cameraRatio = ((float)KameraTex.height / KameraTex.width);
            // Camera.main is the camera cached in bgCamera by Start, as long as the main camera
            // has not changed.
            if (UnityEngine.Camera.main.aspect > cameraRatio)
            {

                background.localScale = new Vector3(scaleFactorX * KameraTex.width * (vector2.x - vector1.x) / KameraTex.height,
                                                      scaleFactorY * (vector2.x - vector1.x),
                                                      20);
            }
            else
            {
                background.localScale = new Vector3(scaleFactorX * (vector2.y - vector1.y),
                                                      scaleFactorY * KameraTex.height * (vector2.y - vector1.y) / KameraTex.width,
                                                      20);
            }


        }

    }

    IEnumerator StopCamera()
    {
        // Releases the feed and waits one frame so the destroy takes effect before unused assets
        // are unloaded, then deactivates this object.
        Debug.Log("Start - StopCamera");
        background.GetComponent<Renderer>().material.mainTexture = null;
        if (KameraTex != null)
        {
            
            if (KameraTex.isPlaying)
            {
                KameraTex.Stop();
                Destroy(KameraTex);
            }
        }
        
        yield return null;
        Resources.UnloadUnusedAssets();
        Debug.Log("END - StopCamera");
        // Deactivating also halts any other coroutine still running on this component.
        gameObject.SetActive(false);
    }
    #endregion
    
    #region Variables
    /// <summary>
    /// The live or capture texture. Unity's overloaded equality makes a destroyed texture compare
    /// equal to null, so the null checks treat it as absent.
    /// </summary>
    WebCamTexture KameraTex;
     
	string deviceName;
	Transform background;
	/// <summary>
	/// Index into WebCamTexture.devices, only ever set to 0 or 1; SetScaleFactor also uses it to
	/// choose the mirror signs.
	/// </summary>
	int red_brojKamere;
    // Meine
    int scaleFactorX = 1;
    /// <summary>
    /// Sign multipliers of ±1 used by setBackgroundScale; a negative value mirrors the quad on that
    /// axis.
    /// </summary>
    int scaleFactorY = 1;
    /// <summary>
    /// Last landscape side applied; Update compares the device orientation against it.
    /// </summary>
    DeviceOrientation lastOrientation = DeviceOrientation.LandscapeLeft;
    Camera bgCamera;
    GameObject changeCamera;
    GameObject cameraPlay;
    /// <summary>
    /// Last snapshot texture, destroyed before the next capture replaces it.
    /// </summary>
    Texture2D snap;


    #endregion
}
