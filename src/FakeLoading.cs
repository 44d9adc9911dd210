/*
 * Shows a loading cover for a fixed time when the app pauses, but only after SetShowFakeLoading
 * has turned the feature on. The object survives scene loads, and after each load it moves its two
 * background children in front of the main camera. Showing and hiding the cover are reported to
 * ZenvirixCMS, which in turn calls SetShowFakeLoading through HideFakeLoadingCallback.
 */
using UnityEngine;

public class FakeLoading : MonoBehaviour
{

    //Needed for fake loading popup to display proper
    public static int fakeLoadingRemovalTimer = 8;



    private static FakeLoading instance = null;
    public static FakeLoading Instance
    {
        get
        {
            if (instance == null)
            {
                instance = FindObjectOfType(typeof(FakeLoading)) as FakeLoading;
            }
            return instance;
        }
    }

    public static bool showFakeLoading = false;

    void OnEnable()
    {
        UnityEngine.SceneManagement.SceneManager.sceneLoaded += OnLevelLoaded;
    }

    void OnDisable()
    {
        UnityEngine.SceneManagement.SceneManager.sceneLoaded -= OnLevelLoaded;
    }

    void OnLevelLoaded(UnityEngine.SceneManagement.Scene scene, UnityEngine.SceneManagement.LoadSceneMode mode)
    {
        // Repositions only when the first background is not already one unit in front of the
        // camera; both children then go to x 0, y 0, camera z plus 1.
        if (transform.GetChild(0).GetChild(0).position.z != Camera.main.transform.position.z + 1f)
        {
            //Move background 
            Transform child = transform.GetChild(0).GetChild(0);
            float x = 0;
            float y = 0;
            Vector3 vector = Camera.main.transform.position;
            float z = vector.z + 1f;
            Vector3 pos = new Vector3(x, y, z);
            transform.GetChild(0).GetChild(1).position = pos;
            child.position = pos;
        }
    }

    void Awake()
    {
        DontDestroyOnLoad(gameObject);
    }

    void DisableFakeLoadingPopup()
    {
        transform.GetChild(0).gameObject.SetActive(false);
        ZenvirixCMS.Instance.CMSLoadingHidden();
    }

    //Called when we return back to the game
    void OnApplicationPause(bool status)
    {
        //Do the fake loading only if fake loading is supposed to be enabled
        if (status && showFakeLoading)
        {
            // Cancelling first leaves only one pending hide, so each pause restarts the
            // eight-second countdown.
            CancelInvoke("DisableFakeLoadingPopup");
            transform.GetChild(0).gameObject.SetActive(true);
            Invoke("DisableFakeLoadingPopup", fakeLoadingRemovalTimer);
            ZenvirixCMS.Instance.CMSLoadingStarted();
        }
    }

    public void SetShowFakeLoading()
    {
        if (!showFakeLoading)
        {
            showFakeLoading = true;
        }

        // A cover that is still visible is hidden at once, and its pending timer is dropped.
        if (transform.GetChild(0).gameObject.activeSelf)
        {
            CancelInvoke("DisableFakeLoadingPopup");
            DisableFakeLoadingPopup();
        }
    }
}
