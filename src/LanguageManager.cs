/*
 * Localizes the UI and runs a scrollable language picker, and the object survives scene loads.
 * Awake caches the text objects. Start restores the saved language suffix and applies it through
 * setChangeLanguage, which calls RefreshTexts to refill the static strings from a Resources XML,
 * then picks a font and writes the text, font and size of each cached TextMesh. While the picker
 * is open, Update turns taps on layer 11 objects into a language choice and vertical drags into
 * inertial scrolling.
 */
using UnityEngine;
using System.Collections;
using System.Xml.Linq;
using System.Linq;
using System.Collections.Generic;
using ArabicSupport;

public class LanguageManager : MonoBehaviour
{
    
	/// <summary>
	/// Suffix that names both a flag object in the picker and the XML resource; for example, _en
	/// loads XML/Language_en.
	/// </summary>
	public static string chosenLanguage = "_en";
	/// <summary>
	/// Matched with string.Contains, so any chosen name that occurs inside this string, such as
	/// _rus or _jp, selects fallBackFont.
	/// </summary>
	public static string badLanguages = "_srb_rus_zh_jp_gre_ar_pol_tur";
	/// <summary>
	/// Checked only after badLanguages misses; _kor selects koreanFont.
	/// </summary>
	public static string badLanguages2 = "_kor";

	//LANGUAGE VARIABLES ........................
	public static string freeCoins = "Free coins";
	public static string play = "Play";
	public static string removeAds = "Remove ads";
	public static string restore = "Restore";
	public static string collect = "Collect";
	public static string newStr = "New";
	public static string greatNewItems = "Great new items";
	public static string moreItems = "More items";
	public static string coming = "coming in";
	public static string share = "Share";	
	public static string imageSaved = "Image saved to gallery";
	public static string newItemRecived = "New item received";
	public static string allItemsSake = "All items on sale";
	public static string dailyRewards = "Daily rewards";
	public static string shareText = "Look at the fabulous outfits my fashion model is wearing! How would you style her up? http://smarturl.it/FancyDressUp";
	public static string shareTextInstagram = "Look at the fabulous outfits my fashion model is wearing! How would you style her up? @samplestyleapp";
	public static string buy = "Buy";
	public static string fortumo = "Pay By Mobile";
	public static string noVideo = "No videos available, please try again later";
	public static string WatchVideo = "Watch Video";

	public static bool hasWhiteSpaces = true;

	//LANGUAGE FONTS
	public Font regularFont;
	public Font fallBackFont;
	public Font ludFont;
	public Font koreanFont;

	GameObject lang_freeCoins;
	GameObject lang_freeCoins_InApp0;
	GameObject lang_freeCoins_InApp1;
	GameObject lang_freeCoins_InApp2;
	GameObject lang_freeCoins_InApp3;
	GameObject lang_freeCoins_InApp4;
	GameObject lang_play;
	GameObject lang_removeAds;
	GameObject lang_restore;
	GameObject lang_collect;
	GameObject lang_newStr;
	GameObject lang_greatNewItems;
	GameObject lang_moreItems;
	GameObject lang_coming;
	GameObject lang_share;
	GameObject lang_imageSaved;
	GameObject lang_newItemRecived;
	GameObject lang_allItemsSake;
	GameObject lang_dailyRewards;


	/// <summary>
	/// Open state of the picker. Update ignores all input while it is false, and only openLanguages
	/// and closeLanguages change it.
	/// </summary>
	public static bool languageActive;	
	/// <summary>
	/// True from a press until the pointer moves more than 40 pixels vertically; a release can
	/// select a language only while it is still true.
	/// </summary>
	bool startMov;
	bool moving;
	/// <summary>
	/// Object under the press, kept only when it is on layer 11.
	/// </summary>
	GameObject clickedOn;
	GameObject languageHolder;

	/// <summary>
	/// Scale saved before the press shrink; it has a single slot, so only one button can be pressed
	/// at a time.
	/// </summary>
	Vector3 scaleSave;
	float startY;
	/// <summary>
	/// Scroll step per frame in world units; it keeps being applied after release and decays.
	/// </summary>
	float forceY;
	/// <summary>
	/// Screen pixels per world unit for the orthographic camera; a 1920 px tall screen with size 10
	/// gives 96.
	/// </summary>
	float aspectRatio;
	
	void Awake()
	{
		// The fixed name lets other scripts find this object with GameObject.Find, and
		// DontDestroyOnLoad keeps it across scene loads.
		name = "LanguageManager";
		DontDestroyOnLoad(gameObject);
		languageHolder = GameObject.Find("Jezici slajder");
		aspectRatio = Screen.height / (GetComponent<Camera>().orthographicSize * 2);
		
		// These objects must exist and be active now, since GameObject.Find skips inactive ones
		// and the GetChild calls use the result directly.
		lang_freeCoins = GameObject.Find("Free coins tekst");
		lang_freeCoins_InApp0 = GameObject.Find("InAppGet_Button0").transform.GetChild(0).gameObject;
		lang_freeCoins_InApp1 = GameObject.Find("InAppGet_Button1").transform.GetChild(0).gameObject;
		lang_freeCoins_InApp2 = GameObject.Find("InAppGet_Button2").transform.GetChild(0).gameObject;		

		lang_play = GameObject.Find("Play");
		
		lang_removeAds = GameObject.Find("RemoveAds");
		
		lang_restore = GameObject.Find("Restore");
		
		lang_collect = GameObject.Find("Collect");

		lang_share = GameObject.Find("ShareButton").transform.GetChild(0).gameObject;
		
	}

	// Use this for initialization
	void Start () 
	{
		// The key must match the one written when a language is picked in Update.
		if(PlayerPrefs.HasKey("choosenLanguage"))
		{
			chosenLanguage = PlayerPrefs.GetString("choosenLanguage");
		}
		else
		{
			chosenLanguage = "_en";
		}
		
		// The flag object named after the suffix must exist and be active, because
		// setChangeLanguage reads its sprite and name.
		setChangeLanguage(GameObject.Find(chosenLanguage));
	}
	
	
	void Update()
	{
		if(languageActive)
		{
			if( Input.GetKeyUp (KeyCode.Escape)) 
			{
				closeLanguages();						
			}
			if(Input.GetMouseButtonDown(0))
			{
				startMov = true;
				clickedOn = RaycastFunct(Input.mousePosition);
				if(clickedOn != null)
				{
					// Only layer 11 objects are language buttons; other hits are dropped so that
					// releasing over them selects nothing.
					if(clickedOn.layer != 11)
					{
						clickedOn = null;
					}
					else
					{
						AnimateButton(clickedOn, 1);		
					}
				}
				startY = Input.mousePosition.y;	
			}
			else if(Input.GetMouseButtonUp(0))
			{
				startY = 0;
				GameObject rez = RaycastFunct(Input.mousePosition);

				if(clickedOn != null)
				{
					AnimateButton(clickedOn, 2);	
				}
				// Once a drag has started, the release never selects, even if it ends over the
				// pressed flag.
				if(!startMov)
				{
					rez = null;
				}
				if(rez != null && rez == clickedOn)
				{
					SoundManager.PlayClick();				
					closeLanguages();
					// The flag's name is saved as the suffix that Start will restore.
					PlayerPrefs.SetString("choosenLanguage", clickedOn.name);
					PlayerPrefs.Save();
					
				
					string poruka = (rez).ToString();
					// Notifies the current Android activity through PromenaJezika, passing the
					// object's string form. Any exception is caught and logged, so the language is
					// still applied below.
					try
					{
						Debug.Log("+++++++++++++++++++++++++++++++ Saljem notifikaciju: PromenaJezika");
						using(AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
						{
							using(AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity"))
							{
								Debug.Log("Proslo promena jezika: " + poruka);
								jo.Call ("PromenaJezika", poruka); 
							}
						}
					}
					catch
					{
						Debug.Log("!!!!!!!!!!!!!!!!!!!!!!!!!!! ERROR Saljem notifikaciju: PromenaJezika");
					}
					print("Promenjen jezik: " + poruka);
					setChangeLanguage(rez);
				}
			}
			else if(Input.GetMouseButton(0))
			{
				if(startMov)
				{
					// A vertical move of more than 40 pixels from the press turns the tap into a
					// drag, and startY is rebased so the first drag frame measures from here.
					if(Mathf.Abs(startY - Input.mousePosition.y) > 40)
					{
						startMov = false;
						moving = true;
						startY = Input.mousePosition.y;	
					}
				}
				else if(moving)
				{

					// Converts the pixel delta since the last frame into half as many world units.
					// Example: with aspectRatio 96, a 48 px upward move gives forceY -0.25, so the
					// slider moves 0.25 units up.
					forceY = (startY - Input.mousePosition.y)/(aspectRatio * 2);
					startY = Input.mousePosition.y;	
				}
			}
			if(forceY != 0)
			{
				// Keeps the slider's y between -2 and 23. A step that would leave that range is
				// replaced by a 0.1 push the other way, and dragging stops. Example: at y -1.9
				// with forceY 0.2 the slider would reach -2.1, so forceY becomes -0.1 and the
				// slider moves to -1.8.
				if(languageHolder.transform.position.y - forceY > 23 || languageHolder.transform.position.y - forceY < -2)
				{
					forceY = -Mathf.Sign(forceY) * 0.1f;
					moving = false;
				}
				languageHolder.transform.Translate(0, -forceY, 0);
				
				// Runs each frame while forceY is nonzero, even after release, giving the scroll
				// inertia: 0.25 becomes 0.23, then 0.2116.
				forceY = forceY * 0.92f;
			}
		}
		
	}
	
	void setChangeLanguage(GameObject rez)
	{
		GameObject.Find("ButtonLanguage").GetComponent<SpriteRenderer> ().sprite = rez.GetComponent<SpriteRenderer>().sprite;
		chosenLanguage = rez.name;
		// RefreshTexts must run before any text is written, so that the TextMeshes below get the
		// new language's strings.
		RefreshTexts();
		Font gameFont = regularFont;
		// Example: _jp occurs in badLanguages and gets fallBackFont, _kor gets koreanFont, and _en
		// keeps regularFont.
		if(badLanguages.Contains(chosenLanguage))
		{
			gameFont = fallBackFont;
		}
		else if(badLanguages2.Contains(chosenLanguage))
		{
			gameFont = koreanFont;
		}

		// A TextMesh draws with its renderer's material, so the material is swapped together with
		// the font.
		lang_freeCoins.GetComponent<TextMesh>().font = gameFont;
		lang_freeCoins.GetComponent<Renderer>().material = gameFont.material;

		lang_freeCoins_InApp0.GetComponent<TextMesh>().font = gameFont;
		lang_freeCoins_InApp0.GetComponent<Renderer>().material = gameFont.material;

		lang_freeCoins_InApp1.GetComponent<TextMesh>().font = gameFont;
		lang_freeCoins_InApp1.GetComponent<Renderer>().material = gameFont.material;

		lang_freeCoins_InApp2.GetComponent<TextMesh>().font = gameFont;
		lang_freeCoins_InApp2.GetComponent<Renderer>().material = gameFont.material;

		lang_play.GetComponent<TextMesh>().font = gameFont;
		lang_play.GetComponent<Renderer>().material = gameFont.material;

		lang_removeAds.GetComponent<TextMesh>().font = gameFont;
		lang_removeAds.GetComponent<Renderer>().material = gameFont.material;

		lang_restore.GetComponent<TextMesh>().font = gameFont;
		lang_restore.GetComponent<Renderer>().material = gameFont.material;

		lang_collect.GetComponent<TextMesh>().font = gameFont;
		lang_collect.GetComponent<Renderer>().material = gameFont.material;

		lang_share.GetComponent<TextMesh>().font = gameFont;
		lang_share.GetComponent<Renderer>().material = gameFont.material;

		// Each text is reset to characterSize 0.01 before its new text is set and fitted by
		// AdjustFontSize, so every language change starts from the same size.
		GameObject.Find("WatchVideoIText").GetComponent<TextMesh> ().characterSize = 0.01f;
		GameObject.Find("WatchVideoIText").GetComponent<TextMesh> ().text = WatchVideo;
		TextMeshExtensions.AdjustFontSize(GameObject.Find("WatchVideoIText").GetComponent<TextMesh>(), true, true);
		GameObject.Find("scroll_Camera").GetComponent<HorizontalMultyScroll>().setBuyFont(gameFont);

		GameObject.Find("WatchVideoAText").GetComponent<TextMesh> ().characterSize = 0.01f;
		GameObject.Find("WatchVideoAText").GetComponent<TextMesh> ().text = WatchVideo;
		TextMeshExtensions.AdjustFontSize(GameObject.Find("WatchVideoAText").GetComponent<TextMesh>(), true, true);

		lang_freeCoins.GetComponent<TextMesh>().characterSize = 0.01f;
		lang_freeCoins.GetComponent<TextMesh>().text =  freeCoins;
		TextMeshExtensions.AdjustFontSize(lang_freeCoins.GetComponent<TextMesh>(), true, true);

		lang_freeCoins_InApp0.GetComponent<TextMesh>().characterSize = 0.01f;
		lang_freeCoins_InApp0.GetComponent<TextMesh>().text =  freeCoins;
		TextMeshExtensions.AdjustFontSize(lang_freeCoins_InApp0.GetComponent<TextMesh>(), true, true);

		lang_freeCoins_InApp1.GetComponent<TextMesh>().characterSize = 0.01f;
		lang_freeCoins_InApp1.GetComponent<TextMesh>().text =  freeCoins;
		TextMeshExtensions.AdjustFontSize(lang_freeCoins_InApp1.GetComponent<TextMesh>(), true, true);

		lang_freeCoins_InApp2.GetComponent<TextMesh>().characterSize = 0.01f;
		lang_freeCoins_InApp2.GetComponent<TextMesh>().text =  freeCoins;
		TextMeshExtensions.AdjustFontSize(lang_freeCoins_InApp2.GetComponent<TextMesh>(), true, true);

		lang_play.GetComponent<TextMesh>().characterSize = 0.01f;
		lang_play.GetComponent<TextMesh>().text = play;
		TextMeshExtensions.AdjustFontSize(lang_play.GetComponent<TextMesh>(), true, true);

		lang_removeAds.GetComponent<TextMesh>().characterSize = 0.01f;
		lang_removeAds.GetComponent<TextMesh>().text = removeAds;
		TextMeshExtensions.AdjustFontSize(lang_removeAds.GetComponent<TextMesh>(), true, true);

		lang_restore.GetComponent<TextMesh>().characterSize = 0.01f;
		lang_restore.GetComponent<TextMesh>().text = restore;
		TextMeshExtensions.AdjustFontSize(lang_restore.GetComponent<TextMesh>(), true, true);

		lang_collect.GetComponent<TextMesh>().characterSize = 0.01f;
		lang_collect.GetComponent<TextMesh>().text = collect;
		TextMeshExtensions.AdjustFontSize(lang_collect.GetComponent<TextMesh>(), true, true);

		lang_share.GetComponent<TextMesh>().characterSize = 0.01f;
		lang_share.GetComponent<TextMesh>().text = share;
		TextMeshExtensions.AdjustFontSize(lang_share.GetComponent<TextMesh>(), true, true);

	}
	
	//LANGUAGE FUNCTIONS
	public void closeLanguages()
	{
		// Plays Language ulazi backwards from its end, and does nothing when the picker is already
		// closed.
		if(languageActive)
		{
			transform.GetChild(0).GetChild(0).GetComponent<Animation>()["Language ulazi"].normalizedTime = 0.9999f;
			transform.GetChild(0).GetChild(0).GetComponent<Animation>()["Language ulazi"].speed = -1;
			transform.GetChild(0).GetChild(0).GetComponent<Animation>().Play("Language ulazi");											
			languageActive = false;
		}
	}
	
	public void openLanguages()
	{
		// When the picker is already open, a second call closes it instead, so this method acts as
		// a toggle.
		if(!languageActive)
		{
			transform.GetChild(0).GetChild(0).GetComponent<Animation>() ["Language ulazi"].normalizedTime = 0;
			transform.GetChild(0).GetChild(0).GetComponent<Animation>() ["Language ulazi"].speed = 1;
			transform.GetChild(0).GetChild(0).GetComponent<Animation>().Play("Language ulazi");				
			languageActive = true;
		}
		else
		{
			closeLanguages();
		}
	}
		
	void AnimateButton(GameObject btn, int Onoff)
	{
		// A value of 1 shrinks the button to 80% of its current scale and saves that scale; any
		// other value restores the saved scale.
		if(Onoff == 1)
		{
			scaleSave = btn.transform.localScale;
			btn.transform.localScale = scaleSave * 0.8f;			
		}
		else
		{
			btn.transform.localScale = scaleSave;
		}

	}
			
	GameObject RaycastFunct(Vector3 v)
	{
		Ray ray = GetComponent<Camera>().ScreenPointToRay(v + Vector3.forward * 10);
		RaycastHit hit;
		if(Physics.Raycast(ray, out hit, 500))
		{
			return hit.transform.gameObject;
		}
		return null;
	}	

	public static void RefreshTexts()
	{
		//--------------------- Languages ----------------
		TextAsset rez = Resources.Load("XML/Language" + chosenLanguage) as TextAsset;
		// The chosen language's Resources XML must exist, because its text is parsed outside the
		// try.
		XElement xmlLanguage = XElement.Parse(rez.ToString());
		IEnumerable<XElement> Language = xmlLanguage.Elements();
			
		// Values are read by position among the root's child elements, not by tag: index 0 is
		// freeCoins and index 19 is WatchVideo, so the XML order must match. With fewer elements,
		// ElementAt throws at the first missing index; fields before it get the new values and
		// later ones keep the previous language's.
		try
		{
			freeCoins = Language.ElementAt(0).Value;
			play = Language.ElementAt(1).Value;
			removeAds = Language.ElementAt(2).Value;
			restore = Language.ElementAt(3).Value;
			collect = Language.ElementAt(4).Value;
			newStr = Language.ElementAt(5).Value;
			greatNewItems = Language.ElementAt(6).Value;
			moreItems = Language.ElementAt(7).Value;
			coming = Language.ElementAt(8).Value;
			share = Language.ElementAt(9).Value;
			imageSaved = Language.ElementAt(10).Value;
			newItemRecived = Language.ElementAt(11).Value;
			allItemsSake = Language.ElementAt(12).Value;
			dailyRewards = Language.ElementAt(13).Value;
			shareText = Language.ElementAt(14).Value;
			shareTextInstagram = Language.ElementAt(15).Value;
			buy = Language.ElementAt(16).Value;

			fortumo = Language.ElementAt(17).Value;
			noVideo = Language.ElementAt(18).Value;
			WatchVideo= Language.ElementAt(19).Value;
		}
		catch{print("Error XML parssing....");}
		
		// Only _ar strings go through ArabicFixer.Fix, and this runs even after a parse error, on
		// whatever values are currently set.
		if(chosenLanguage == "_ar")
		{
			freeCoins = ArabicFixer.Fix(freeCoins, false, false);
			play = ArabicFixer.Fix(play, false, false);
			removeAds = ArabicFixer.Fix(removeAds, false, false);
			restore = ArabicFixer.Fix(restore, false, false);
			collect = ArabicFixer.Fix(collect, false, false);
			newStr = ArabicFixer.Fix(newStr, false, false);
			greatNewItems = ArabicFixer.Fix(greatNewItems, false, false);
			moreItems = ArabicFixer.Fix(moreItems, false, false);
			coming = ArabicFixer.Fix(coming, false, false);
			share = ArabicFixer.Fix(share, false, false);
			imageSaved = ArabicFixer.Fix(imageSaved, false, false);
			newItemRecived = ArabicFixer.Fix(newItemRecived, false, false);
			allItemsSake = ArabicFixer.Fix(allItemsSake, false, false);
			dailyRewards = ArabicFixer.Fix(dailyRewards, false, false);
			shareText = ArabicFixer.Fix(shareText, false, false);
			shareTextInstagram = ArabicFixer.Fix(shareTextInstagram, false, false);
			buy = ArabicFixer.Fix(buy, false, false);
			fortumo = ArabicFixer.Fix(fortumo, false, false);
			noVideo = ArabicFixer.Fix(noVideo, false, false);
			WatchVideo= ArabicFixer.Fix(WatchVideo, false, false);
		}
	}
	
	/// <summary>
	/// Returns the characters in reverse order; abc becomes cba.
	/// </summary>
	static string MergeToString(string dText)
	{
		string neki = string.Empty;
		foreach (char c in dText.Reverse())
		{
			neki += c.ToString();
		}
		return neki;
	}
}
