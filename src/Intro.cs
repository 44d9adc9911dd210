/*
 * Handles taps on the splash screen by raycasting into layer 9 at press and at release, and acts
 * only when both rays hit the same collider. The start button closes the language picker and sets
 * the "Start" integer on the intro mask's Animator to 1. ButtonLanguage opens or closes the
 * picker, and another button opens a web page.
 */
using UnityEngine;

public class Intro : MonoBehaviour {

	private string clickedItem;
	private string releasedItem;

	GameObject removeAds, restore;

	public Animator animator;

	// Use this for initialization
	void Start () 
	{
		GameObject go = GameObject.Find("intro maska");
		animator = go.GetComponent<Animator>(); 
		// GameObject.Find sees only active objects, so both splash buttons are cached before they
		// are hidden, which lets RemoveAds reach them later.
		removeAds = GameObject.Find ("Interfejs splash ekran_0.5");
		restore = GameObject.Find ("Interfejs splash ekran_0");
		removeAds.SetActive (false);
		restore.SetActive (false);

	}
	
	// Update is called once per frame
	void Update () 
	{
		if (Input.GetMouseButtonDown (0)) 
		{
			clickedItem = RaycastFunction (Input.mousePosition);		
		} 
		else if(Input.GetMouseButtonUp(0))
		{
			releasedItem = RaycastFunction(Input.mousePosition);
			// If both rays miss, both names are empty and compare equal, but no branch matches the
			// empty string.
			if(clickedItem == releasedItem)
			{
				if (clickedItem == "Interfejs splash ekran_1")
				{
					SoundManager.PlayBuy();
					GameObject.Find("LanguageManager").GetComponent<LanguageManager>().closeLanguages();
					Debug.Log ("usao sam u pocetak postavljanja animacije");
					animator.SetInteger("Start", 1);
					Debug.Log ("PROSLA animacija");
				}
				else if (clickedItem == "ButtonLanguage")
				{
					SoundManager.PlayClick();
					GameObject.Find("LanguageManager").GetComponent<LanguageManager>().openLanguages();					
				}
				if(clickedItem == "Interfejs splash ekran_2")
				{
					SoundManager.PlayBuy();
					Application.OpenURL("https://studio.example/");
				}
			}
		}
	}
	
	string RaycastFunction(Vector3 vector)
	{
		int layerMask = 1 << 9;
		Ray ray = GetComponent<Camera>().ScreenPointToRay(vector);
		RaycastHit hit;
		if(Physics.Raycast(ray, out hit, 500, layerMask))
		{
			return hit.collider.name;
		}
		return string.Empty;
	}
	
	public void RemoveAds()
	{
		PlayerPrefs.SetInt("RemoveAds", 1);
		PlayerPrefs.Save();
		removeAds.SetActive (false);
		restore.SetActive (false);
	}
}
