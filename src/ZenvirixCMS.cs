/*
 * Bridges the game and native Android code. Public methods take the current Unity Android activity
 * and call a Java method by name with string arguments, and string callbacks receive the answers
 * and update static flags or the game. Each outgoing call catches every exception and only logs
 * it. Incoming messages mostly pack their fields with '#'; they are split and matched against
 * fixed strings, and unmatched ones are logged. The single instance is found lazily through
 * Instance, persists across scenes, and works with FakeLoading for the loading cover and with
 * player money and sound for video rewards.
 */
using UnityEngine;
using System;

public class ZenvirixCMS : MonoBehaviour
{ // do not change this class name
    /// <summary>
    /// Set only by SetOptionIDByButton and read only by GetValueFromServerByButton; null until it
    /// is set. fieldID follows the same rule with SetFieldIDByButton.
    /// </summary>
    private string optionID;
    private string fieldID;

    public static string itemNmbClicked = "0#0";  public static int ingredientToFill = 99;
    public static bool isVideo;

    public static int princeNmbClicked;

    // singleton with one static instance, kept alive with DontDestroyOnLoad
    public static bool CMSinitialized = false;
    private static ZenvirixCMS instance = null;
    public static ZenvirixCMS Instance
    {
        get
        {
            // Found lazily on first use; stays null if no ZenvirixCMS exists in the scene.
            if (instance == null)
            {
                instance = FindObjectOfType(typeof(ZenvirixCMS)) as ZenvirixCMS;
            }
            return instance;
        }
    }

    // basic rules for object awake and start
    void Awake()
    {
        // Pins the object's name to the class name, so messages addressed by that name reach it
        // whatever the scene called the object.
        gameObject.name = GetType().Name;
        // The callbacks and static flags outlive scene changes because this object is not unloaded
        // with the scene.
        DontDestroyOnLoad(gameObject);
    }

    void Start()
    {
        try
        {
            using (AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
            {
                using (AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity"))
                {
                    // Asks the native side for a storage permission check once at startup;
                    // OnPermissionStatus handles "status#permission" answers.
                    jo.Call("CheckPermission", "STORAGE");
                }
            }
        }
        catch
        {
            Debug.Log("Error Contacting Android! CheckAndRequestPermission");
        }
    }

    //Callback to confirm for CMS is initialized
    void OnCMSReady(string msg)
    {
        // Only the exact strings "true" and "false" are recognised; anything else falls to the
        // default log.
        switch (msg)
        {
            case "true":
                {
                    Debug.Log("CMS je inicijalizovan :)");
                    break;
                }
            case "false":
                {
                    Debug.Log("Doslo je do greske, CMS jos uvek nije inicijalizovan!");
                    break;
                }
            default:
                {
                    Debug.Log("GRESKA. Lose prosledjena poruka f-ji OnCMSReady");
                    break;
                }
        }
    }

    void ShowMessage(string msg)
    {
        Debug.Log("showMessage " + msg);
    }

    /// <summary>
    /// Written only by BannerStatus; false until the first "Ready" message arrives.
    /// </summary>
    public static bool bannerReady;

    void BannerChangeToReady(string empty)
    {
    }

    void BannerChangeToNotReady(string empty)
    {
    }

    //callback for get value from server
    void ReturnedValueFromServer(string msg)
    {
        // Expects "value#optionID#fieldID"; fewer than three parts makes words[2] throw
        // IndexOutOfRangeException. Example: "42#10#83" logs value 42; "42#10#7" reaches the inner
        // default, and "42#3#83" reaches the outer default.
        string[] words = msg.Split('#');
        string servervalue = words[0];
        string temp_optionID = words[1];
        string temp_fieldID = words[2];

        switch (temp_optionID)
        {
            case "10":
                {
                    switch (temp_fieldID)
                    {
                        case "83":
                            {
                                Debug.Log("Procitana vrednost sa servera je: " + servervalue + " , za optionID: " + temp_optionID + " , za fieldID: " + temp_fieldID);
                                break;
                            }
                        default:
                            {
                                Debug.Log("GRESKA. Lose prosledjena field_ID f-ji ReturnedValueFromServer iz Native dela");
                                break;
                            }
                    }
                    break;
                }
            default:
                {
                    Debug.Log("GRESKA. Lose prosledjena option_ID f-ji ReturnedValueFromServer iz Native dela");
                    break;
                }
        }
    }

    //callback for check status of the banner
    void BannerStatus(string message)
    {
        // Matching is exact and case-sensitive, so "ready" only logs and leaves bannerReady
        // unchanged.
        switch (message)
        {
            case "Ready":
                {
                    Debug.Log("BANNER READY");
                    // This flag is the only banner state kept in this class.
                    bannerReady = true;
                    break;
                }
            case "NotReady":
                {
                    Debug.Log("BANNER UNAVAILABLE");
                    bannerReady = false;
                    break;
                }
            default:
                {
                    Debug.Log("GRESKA. Lose prosledjena poruka f-ji BannerStatus");
                    break;
                }
        }
    }

    /// <summary>
    /// Both flags are written only by OnPermissionStatus and start false.
    /// </summary>
    public static bool hasStoragePermission;
    public static bool hasCameraPermission;

    //callback for check status of video reward
    void VideoRewardStatus(string fullMessage)
    {
        // Expects "message#ID"; a message without '#' throws at words[1]. Only ID "4" is handled,
        // and only that ID's messages affect the game.
        string[] words = fullMessage.Split('#');

        string message = words[0];
        string ID = words[1];

        switch (ID)
        {
            case "4":
                {
                    switch (message)
                    {
                        case "Ready":
                            {
                                Debug.Log("VIDEO IS READY 6");
                                // A Ready answer for ID 4 immediately requests the video, so an
                                // availability check for ID 4 also leads to playing it once this
                                // answer arrives.
                                ShowVideoReward(4);
                                break;
                            }
                        case "NotReady":
                            {
                                // NotReady shows the player a no-video message through the game's
                                // messaging.
                                SystemMessaging.Show.RegularMessage(LanguageManager.noVideo);
                                Debug.Log("VIDEO IS NOT READY 6");
                                break;
                            }

                        case "Started":
                            {
                                Debug.Log("VIDEO AD STARTED");
                                break;
                            }

                        case "Ended":
                            {
                                Debug.Log("VIDEO AD ENDED");
                                break;
                            }

                        case "Reward":
                            {
                                // Each Reward message adds a flat 500 coins, plays the Plusici
                                // particles and a sound, so a second Reward message pays a second
                                // time.
                                MyPlayer.AddMoney(500);
                                GameObject.Find("Plusici").GetComponent<ParticleSystem>().Play();
                                SoundManager.PlayPoeni();
                                break;
                            }

                        default:
                            {
                                Debug.Log("Losa poruka prosledjena VideoADAlert-u za ID: " + ID);
                                break;
                            }
                    }
                    break;
                }

            default:
                {
                    Debug.Log("Lose prosledjen ID " + ID + " VideoADAlert-u");
                    break;
                }
        }
    }

    //callback for check status of an ad
    void ADstatus(string fullMessage)
    {
        // Same "message#ID" format; the ID is used only in the log, and readiness is not kept
        // anywhere.
        string[] words = fullMessage.Split('#');

        string message = words[0];
        string ID = words[1];

        switch (message)
        {
            case "Ready":
                {
                    Debug.Log("AD WITH ID: " + ID + " IS READY");
                    break;
                }
            case "NotReady":
                {
                    Debug.Log("AD WITH ID: " + ID + " IS NOT READY");
                    break;
                }
            default:
                {
                    Debug.Log("GRESKA. Lose prosledjena poruka f-ji ADstatus");
                    break;
                }
        }
    }

    void OnFullScreenADdisplayed(string ID)
    {
    }

    //callback for check status of the interstitial
    void InterstitialStatus(string fullMessage)
    {
        // Reports interstitial or video readiness by log only; a message without '#' throws at
        // words[1].
        string[] words = fullMessage.Split('#');

        string message = words[0];
        string ID = words[1];

        switch (message)
        {
            case "Ready":
                {
                    Debug.Log("INTERSTITIAL/VIDEO WITH ID: " + ID + " IS READY");
                    break;
                }
            case "NotReady":
                {
                    Debug.Log("INTERSTITIAL/VIDEO WITH ID: " + ID + " NOT READY");
                    break;
                }
            default:
                {
                    Debug.Log("GRESKA. Lose prosledjena poruka f-ji InterstitialStatus");
                    break;
                }
        }
    }

    //callback for check status of the stickee ad
    void StickeeStatus(string fullMessage)
    {
        // Log-only, like ADstatus; unrecognised messages reach the default branch.
        string[] words = fullMessage.Split('#');

        string message = words[0];
        string ID = words[1];

        switch (message)
        {
            case "Ready":
                {
                    Debug.Log("Stickee WITH ID: " + ID + " IS READY");
                    break;
                }
            case "NotReady":
                {
                    Debug.Log("Stickee WITH ID: " + ID + " NOT READY");
                    break;
                }
            default:
                {
                    Debug.Log("GRESKA. Lose prosledjena poruka f-ji StickeeStatus");
                    break;
                }
        }
    }

    //callback for download current server date
    void CurrentTime(string date)
    {
        // The server date arrives as a plain string and is only logged, not parsed.
        Debug.Log("Trenutno vreme na serveru je: " + date);
    }

    //calls isBannerAvailable function in Native Android code for the check status of the banner
    public void IsBannerAvailable(int ID)
    {
        // Each bridge call has this shape: get the UnityPlayer class, read its static
        // currentActivity, and call a method by name, with both handles disposed by the using
        // blocks. IDs travel as decimal text, so 3 is sent as "3".
        try
        {
            using (AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
            {
                using (AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity"))
                {
                    jo.Call("IsBannerAvailable", ID.ToString());
                }
            }
        }
        catch
        {
            // Any exception from the bridge is swallowed after this log, so the caller cannot tell
            // a failed call from a successful one.
            Debug.Log("Error Contacting Android! IsBannerAvailable");
        }
    }

    //calls showBanner function in Native Android code for show banner
    public void ShowBanner(int ID)
    {
        try
        {
            using (AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
            {
                using (AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity"))
                {
                    // Showing a banner does not read or change bannerReady.
                    jo.Call("ShowBanner", ID.ToString());
                }
            }
        }
        catch
        {
            Debug.Log("Error Contacting Android! ShowBanner");
        }
    }

    //calls hideBanner function in Native Android code for hide banner
    public void HideBanner()
    {
        try
        {
            using (AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
            {
                using (AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity"))
                {
                    jo.Call("HideBanner");
                }
            }
        }
        catch
        {
            Debug.Log("Error Contacting Android! HideBanner");
        }
    }

    //calls isInterstitialAvailable function in Native Android code for the check status of the interstitial
    public void IsInterstitialAvailable(int ID)
    {
        try
        {
            using (AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
            {
                using (AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity"))
                {
                    // No field records the answer; InterstitialStatus only logs readiness, so
                    // callers cannot query it afterwards.
                    jo.Call("IsInterstitialAvailable", ID.ToString());
                }
            }
        }
        catch
        {
            Debug.Log("Error Contacting Android! IsInterstitialAvailable");
        }
    }

    //calls ShowInterstitial function in Native Android code for show interstitial
    public void ShowInterstitial(int ID)
    {
        try
        {
            using (AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
            {
                using (AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity"))
                {
                    // The request is sent without checking availability first.
                    jo.Call("ShowInterstitial", ID.ToString());
                }
            }
        }
        catch
        {
            Debug.Log("Error Contacting Android! ShowInterstitial");
        }
    }

    //calls ShowExitInterstitial function in Native Android code for show interstitial
    public void ShowExitInterstitial(int ID)
    {
        try
        {
            using (AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
            {
                using (AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity"))
                {
                    // Same call shape as ShowInterstitial with a different Java method name; the
                    // ID is passed on unchanged.
                    jo.Call("ShowExitInterstitial", ID.ToString());
                }
            }
        }
        catch
        {
            Debug.Log("Error Contacting Android! ShowExitInterstitial");
        }
    }


    //calls IsVideoRewardAvailable function in Native Android code for the check status of the video reward
    public void IsVideoRewardAvailable(int ID)
    {
        try
        {
            using (AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
            {
                using (AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity"))
                {
                    // For ID 4, a Ready answer in VideoRewardStatus goes straight on to
                    // ShowVideoReward(4).
                    jo.Call("IsVideoRewardAvailable", ID.ToString());
                }
            }
        }
        catch
        {
            Debug.Log("Error Contacting Android! IsVideoRewardAvailable");
        }
    }

    //calls ShowVideoReward function in Native Android code for show video reward
    public void ShowVideoReward(int ID)
    {
        try
        {
            using (AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
            {
                using (AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity"))
                {
                    // No flag is checked before the request; the coins are granted only from a
                    // Reward message in VideoRewardStatus.
                    jo.Call("ShowVideoReward", ID.ToString());
                }
            }
        }
        catch
        {
            Debug.Log("Error Contacting Android! ShowVideoReward");
        }
    }

    //calls ShowStickeeAds function in Native Android code for show stickee ad
    public void ShowStickeeAds(int ID)
    {
        try
        {
            using (AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
            {
                using (AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity"))
                {
                    // Stickee readiness messages go to StickeeStatus, which only logs them.
                    jo.Call("ShowStickeeAds", ID.ToString());
                }
            }
        }
        catch
        {
            Debug.Log("Error Contacting Android! ShowStickeeAds");
        }
    }

    //calls IsStickeeAdsAvailable function in Native Android code for the check status of the video stickee ad
    public void IsStickeeAdsAvailable(int ID)
    {
        try
        {
            using (AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
            {
                using (AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity"))
                {
                    // Pairs with ShowStickeeAds through the same ID; the outcome is visible only
                    // in logs.
                    jo.Call("IsStickeeAdsAvailable", ID.ToString());
                }
            }
        }
        catch
        {
            Debug.Log("Error Contacting Android! IsStickeeAdsAvailable");
        }
    }

    //calls GetCurrentTimeFromServer function for the get current server date
    public void GetCurrentTimeFromServer()
    {
        try
        {
            using (AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
            {
                using (AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity"))
                {
                    // CurrentTime only logs a date it receives, so no result of this call is kept.
                    jo.Call("GetCurrentTimeFromServer");
                }
            }
        }
        catch
        {
            Debug.Log("Error Contacting Android! GetCurrentTimeFromServer");
        }
    }

    //calls GetValueFromServer function for the get server variable
    public void GetValueFromServer(int serverOptionID, int serverFieldID)
    {
        try
        {
            using (AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
            {
                using (AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity"))
                {
                    // Both IDs are sent as decimal strings to the Java method getValueFromServer;
                    // ReturnedValueFromServer acts only on option 10, field 83.
                    jo.Call("getValueFromServer", serverOptionID.ToString(), serverFieldID.ToString());
                }
            }
        }
        catch
        {
            Debug.Log("Error Contacting Android! GetValueFromServer");
        }
    }


    public void GetValueFromServerByButton()  //just for the test
    {
        try
        {
            using (AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
            {
                using (AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity"))
                {
                    // SetOptionIDByButton and SetFieldIDByButton must be called first; if either
                    // field is still null, ToString throws inside the try and only the catch log
                    // appears.
                    jo.Call("getValueFromServer", optionID.ToString(), fieldID.ToString());
                }
            }
        }
        catch
        {
            Debug.Log("Error Contacting Android! GetValueFromServerByButton");
        }
    }

    /// <summary>
    /// Stores the ID as text for the next GetValueFromServerByButton; a later call overwrites it.
    /// </summary>
    public void SetOptionIDByButton(int option_ID)
    {
        optionID = option_ID.ToString();
    }

    /// <summary>
    /// Same as SetOptionIDByButton, for the field half of the request.
    /// </summary>
    public void SetFieldIDByButton(int field_ID)
    {
        fieldID = field_ID.ToString();
    }

    public void BannerShowned(string msg)
    {
        // Application.loadedLevelName names the active scene; in any other scene the banner height
        // is ignored.
        if (Application.loadedLevelName == "Main")
        {
            {
                // msg is the banner height in screen pixels. Each header moves to the world point
                // that many pixels below the top of the screen, at pixel x 0 and 10 units in front
                // of the camera. Example: Screen.height 1920 and msg "150" give the screen point
                // (0, 1770, 10). A non-numeric msg makes float.Parse throw FormatException before
                // any header moves.
                GameObject.Find("Canvas").transform.Find("Menus/WorldChooserMenu/WorldChooseHolder/AnimationHolder/HeaderHolder").transform.position =
                    Camera.main.ScreenToWorldPoint(new Vector3(0f, Screen.height - float.Parse(msg), 10f));
                GameObject.Find("Canvas").transform.Find("Menus/LevelChooserMenu/LevelsChooseHolder/AnimationHolder/HeaderHolder").transform.position =
                    Camera.main.ScreenToWorldPoint(new Vector3(0f, Screen.height - float.Parse(msg), 10f));
                GameObject.Find("Canvas").transform.Find("Menus/ShopHolder/AnimationHolder/HeaderHolder").transform.position =
                    Camera.main.ScreenToWorldPoint(new Vector3(0f, Screen.height - float.Parse(msg), 10f));
            }
        }
    }


    /// <summary>
    /// Sends the request and returns without waiting; a failure only logs.
    /// </summary>
    public void IsADreadyForActionForID(int ID)
    {
        try
        {
            using (AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
            {
                using (AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity"))
                {
                    jo.Call("IsADreadyForActionForID", ID.ToString());
                }
            }
        }
        catch
        {
            Debug.Log("Error Contacting Android! IsADreadyForActionForID");
        }
    }

    public void OnPermissionStatus(string msg)
    {
        Debug.Log("msg");
        // Expects "STATUS#PERMISSION". For example, "GRANTED#CAMERA" sets hasCameraPermission true
        // and "DENIED#STORAGE" sets hasStoragePermission false. Any status other than exactly
        // GRANTED counts as denied, and other permission names change nothing.
        string[] words = msg.Split('#');
        string param1 = words[0];
        string param2 = words[1];


        // Comparisons are exact and case-sensitive.
        if (param2.Equals("CAMERA"))
        {
            if (param1.Equals("GRANTED"))
            {
                hasCameraPermission = true;
            }
            else
            {
                hasCameraPermission = false;
            }
        }
        else if (param2.Equals("STORAGE"))
        {
            if (param1.Equals("GRANTED"))
            {
                hasStoragePermission = true;
            }
            else
            {
                hasStoragePermission = false;
            }
        }
    }

    /// <summary>
    /// FakeLoading calls this when its cover appears; CMSLoadingHidden is the matching call.
    /// </summary>
    public void CMSLoadingStarted()
    {
        try
        {
            using (AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
            {
                using (AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity"))
                {
                    jo.Call("CMSLoadingStarted");
                }
            }
        }
        catch
        {
            Debug.Log("Error Contacting Android!");
        }
    }

    /// <summary>
    /// FakeLoading calls this after hiding its cover, whether the timer hid it or
    /// SetShowFakeLoading did.
    /// </summary>
    public void CMSLoadingHidden()
    {
        try
        {
            using (AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
            {
                using (AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity"))
                {
                    jo.Call("CMSLoadingHidden");
                }
            }
        }
        catch
        {
            Debug.Log("Error Contacting Android!");
        }
    }

    public void HideFakeLoadingCallback(string message)
    {
        // Turns the fake loading feature on for later pauses and hides a cover that is still
        // visible, cancelling its pending timer.
        FakeLoading.Instance.SetShowFakeLoading();
    }
}
