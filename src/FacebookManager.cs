/*
 * Keeps one object alive across scenes to control the Facebook like prompt and to open a Facebook
 * page. The prompt stays hidden for good once the "LikeStranica" PlayerPrefs key exists. To open a
 * page, a coroutine first tries the Facebook app link. If the game was not paused within one
 * second, it opens the given URL in a browser instead. OnApplicationPause supplies that pause
 * signal through leftApp.
 */
using UnityEngine;
using System.Collections;
using System;

public class FacebookManager : MonoBehaviour
{
    bool isInit;

    public static bool Ulogovan = false;
    DateTime timeToShowNextElement;
    bool leftApp = false;
    public static string stranica = string.Empty;
    private static bool otisaoDaLajkuje = false;
    public static string IDstranice = string.Empty;
    private static bool lajkovao = false;
    private static int nagrada = 0;
    public static string lokacijaProvere = "Shop";
    GameObject likeFacebook;

    private void Awake()
    {
        DontDestroyOnLoad(gameObject);
        likeFacebook = GameObject.Find("LikeFacebook").gameObject;
        SetActiveLikeFacebook(false);
    }
    public void SetActiveLikeFacebook(bool flag)
    {
        // Only the key's presence is checked; any stored value counts.
        if (PlayerPrefs.HasKey("LikeStranica"))
        {
            likeFacebook.SetActive(false);
        }
        else
        {
            likeFacebook.SetActive(flag);
        }
    }

    public void SharePost()
    {
        isOpenPage = false;
    }

    public void OpenPage()
    {
        isOpenPage = true;

    }

    static bool isOpenPage;

    private IEnumerator otvaranjeStranice(string url)
    {
        leftApp = false;
        Application.OpenURL("fb://page/" + IDstranice);
        Debug.Log("poceo da otvara");
        // The app switch must pause the game inside this one-second window; a pause that comes
        // later is not seen.
        timeToShowNextElement = System.DateTime.Now.AddSeconds(1);
        while (System.DateTime.Now < timeToShowNextElement)
        {
            yield return null;
        }

        if (leftApp)
        {
            leftApp = false;
            Debug.Log("ima facebook aplikaciju trebalo bi");

        }
        else //nema facebook, otvara stranicu u browser-u
        {
            Application.OpenURL(url);
            Debug.Log("nema facebook aplikaciju izgleda, otvara url");
        }
    }

    private void OnApplicationPause(bool pauseStatus)
    {
        Debug.Log("Udjiso");
        // The game leaving means the app took over the page.
        if (pauseStatus)
        {
            leftApp = true;
        }
    }
    public void CheckLikes()
    {
    }

}
