/*
 * Receives string messages for in-app prices, purchases, social posts and rewarded coins, and
 * applies them to scene objects found by name. Awake renames its object to the class name and
 * keeps it across scene loads, so it can be found under that fixed name.
 */
using System;
using UnityEngine;

public class ZenvirixManager : MonoBehaviour {
	
	public static event Action<string> nasaFunkcijaEvent;
	void Awake()
	{
		gameObject.name = this.GetType().ToString();
		DontDestroyOnLoad(gameObject);
	}
	
	public void PriceInApp(string message)
	{
		// Messages read as tier#price; medium, large and mega map to buttons 0, 1 and 2, whose
		// first child gets the price text and is refitted; other tiers are ignored.
		var myData = message.Split( new string[] { "#" }, System.StringSplitOptions.None );
		if(myData.Length>0)
		{
			if(myData[0]=="medium")
			{
				GameObject.Find("InAppGet_Button0").transform.GetChild(0).gameObject.GetComponent<TextMesh>().text = myData[1];
				GameObject.Find("InAppGet_Button0").transform.GetChild(0).gameObject.GetComponent<TextMesh>().AdjustFontSize(true,true);
			}
			else if(myData[0]=="large")
			{
					GameObject.Find("InAppGet_Button1").transform.GetChild(0).gameObject.GetComponent<TextMesh>().text = myData[1];
					GameObject.Find("InAppGet_Button1").transform.GetChild(0).gameObject.GetComponent<TextMesh>().AdjustFontSize(true,true);
			
			}
			else if(myData[0]=="mega")
			{
				GameObject.Find("InAppGet_Button2").transform.GetChild(0).gameObject.GetComponent<TextMesh>().text = myData[1];
				GameObject.Find("InAppGet_Button2").transform.GetChild(0).gameObject.GetComponent<TextMesh>().AdjustFontSize(true,true);
			
			}
		}
	}
	
	public void InAppPurchased(string message)
	{
		// Medium, large and mega add 2500, 6000 and 14000 coins with particles and a sound;
		// RemoveAds goes to Intro; other messages do nothing.
		if(message=="medium"){

			MyPlayer.AddMoney(2500);
			GameObject.Find("Plusici").GetComponent<ParticleSystem>().Play();
			SoundManager.PlayPoeni();
		}
		else if(message=="large"){

			MyPlayer.AddMoney(6000);
			GameObject.Find("Plusici").GetComponent<ParticleSystem>().Play();
			SoundManager.PlayPoeni();
		}
		else if(message=="mega"){

			MyPlayer.AddMoney(14000);
			GameObject.Find("Plusici").GetComponent<ParticleSystem>().Play();
			SoundManager.PlayPoeni();
		}
		else if(message=="RemoveAds")
		{
			GameObject.Find("Camera intro").gameObject.GetComponent<Intro>().RemoveAds();
		}
	}
	
	public void FacebookPosted(string message)
	{
		var splitted = message.Split(new string[]{ "#"}, System.StringSplitOptions.None );
		// Only a message with a # part and faceOK first is logged as a success; a message without
		// # is checked against faceError.
		if(splitted.Length>1)
		{
			if(splitted[0]=="faceOK")
			{
				
				Debug.Log("Uspesno serovanje ili logovanje usera sa imenom: " + splitted[1]);
			}
		}
		else if(message=="faceError")
		{
			Debug.Log("TODO: obraditi gresku pri serovanju ili logovanju");
		}

	}
	
	public void ReklamaTrenutnoNijeDostupna()
	{
		SystemMessaging.Show.RegularMessage(LanguageManager.noVideo);
	}
	
	
	public void DodajCoine()
	{
		MyPlayer.AddMoney(500);
		GameObject.Find("Plusici").GetComponent<ParticleSystem>().Play();
		SoundManager.PlayPoeni();
	}
	
}
