/*
 * Gives static play calls for six sound objects found by name in Awake, and keeps its own object
 * across scene loads. The static calls work only after that Awake has run; each one plays its
 * object's AudioSource when one is attached.
 */
using UnityEngine;

public class SoundManager : MonoBehaviour {

	private static GameObject click;
	private static GameObject shutter;
	private static GameObject stars;
	private static GameObject buy;
	private static GameObject popout;
	private static GameObject poeni;
	
	
	
	void Awake () {
		click = GameObject.Find("SoundClick");
		shutter = GameObject.Find("SoundShutter");
		stars = GameObject.Find("SoundStars");
		buy = GameObject.Find("SoundBuy");
		popout = GameObject.Find("SoundPopout");
		poeni = GameObject.Find("SoundPoeni");
		
		DontDestroyOnLoad(gameObject);
	}
	
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
	
	public static void PlayClick(){
		if(click.GetComponent<AudioSource>() != null){
		click.GetComponent<AudioSource>().Play();
		}
	}
	
	public static void PlayShutter(){
		if(shutter.GetComponent<AudioSource>() != null){
		shutter.GetComponent<AudioSource>().Play();
		}
	}
	
	public static void PlayStars(){
		if(stars.GetComponent<AudioSource>() != null){
		stars.GetComponent<AudioSource>().Play();
		}
	}
	
	public static void PlayBuy(){
		if(buy.GetComponent<AudioSource>() != null){
		buy.GetComponent<AudioSource>().Play();
		}
	}
	
	public static void PlayPopout(){
		if(popout.GetComponent<AudioSource>() != null){
		popout.GetComponent<AudioSource>().Play();
		}
	}
	
	public static void PlayPoeni(){
		if(poeni.GetComponent<AudioSource>() != null){
		poeni.GetComponent<AudioSource>().Play();
		}
	}
	
	/// <summary>
	/// The thumbnail and category sounds reuse the click and stars sounds.
	/// </summary>
	public static void PlayThumbnail(){
		SoundManager.PlayClick();
	}
	
	public static void PlayCategory(){
		SoundManager.PlayStars();
	}
}
