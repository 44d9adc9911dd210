/*
 * Schedules Android local notifications and runs in-app timers for three kinds of event: a new
 * item unlocked after each interval in dani, a daily reward every 86400 seconds, and the next
 * weekend sale. Each due time is stored in PlayerPrefs as a DateTime string, checked on Start and
 * again one second after every resume. When a timer runs out while the game is open, it advances
 * the stored dayNotification, has Parser unlock the matching items, and waits for
 * Parser.isInterfaceBusy to clear before opening the related UI. It also sets Parser.onSalePercent
 * for the current weekday.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;

public class Notifikacije : MonoBehaviour {

	Dictionary<string,int> dicNotifikacijeID;
	Dictionary<string,string> dicNotifikacijeText;

	/// <summary>
	/// Days to wait before each new-item step, indexed by the stored dayNotification. With 15
	/// entries there are at most 15 steps.
	/// </summary>
	int[] dani = {2,2,2,2,2,2,2,2,2,2,2,2,2,2,2};
	/// <summary>
	/// Seconds in a day, so dani[0] gives 2 * 86400 = 172800 seconds.
	/// </summary>
	int durationMultiPlicator=86400;
	void Awake()
	{
		// Keeps this object, and the coroutines it runs, alive across scene loads.
		DontDestroyOnLoad(transform.gameObject); 

	}
	// Use this for initialization
	void Start () {
		// On the first launch there is no stored time yet, so it is recorded and the first
		// notification is scheduled. Later launches check whether it is due.
		if(PlayerPrefs.HasKey("LastStartTime"))
		{
			CheckLocalNotification();
		}
		else
		{
			PlayerPrefs.SetString("LastStartTime",DateTime.Now.ToString());
			PlayerPrefs.SetInt("dayNotification",0);
			PlayerPrefs.Save();
			SendNotification("novaDreska",(dani[0])*durationMultiPlicator);
		}


		if(PlayerPrefs.HasKey("LastDailyRewards"))
		{
			ChecklNotificationDailyRewards();
		}else
		{
			PlayerPrefs.SetString("LastDailyRewards",DateTime.Now.ToString());
			PlayerPrefs.Save();
			SendNotification("dailyRewards",durationMultiPlicator);
		}

		CheckOnSale();

	}
	void Update(){

	}
	void CheckOnSale()
	{
		// Saturday and Sunday give the 30 percent discount that Parser.buyItem applies.
		if(DateTime.Now.DayOfWeek==DayOfWeek.Saturday)
		{
			Parser.onSalePercent=30;
		}else if(DateTime.Now.DayOfWeek==DayOfWeek.Sunday)
		{
			Parser.onSalePercent=30;
		}else
		{
			Parser.onSalePercent=0;
		}


		// Next never returns today, so on a Saturday this is the following Saturday. Only hours
		// and minutes are removed: from Wednesday 14:35:20 it gives Saturday 00:00:20.
		DateTime nextDate = Next(DayOfWeek.Saturday);
		nextDate=nextDate.AddHours(-1*nextDate.Hour);
		nextDate=nextDate.AddMinutes(-1*nextDate.Minute);
		Debug.Log("nextOnSale :"+nextDate);

		bool isPosalji=false;
		if(PlayerPrefs.HasKey("LastNextTimeOnSale"))
		{
			DateTime tempLastDate= DateTime.Parse(PlayerPrefs.GetString("LastNextTimeOnSale"));
			// The extra hour absorbs the leftover seconds, so the same Saturday computed again,
			// for example 00:00:20 against 00:00:45, is not scheduled twice. Only a later Saturday
			// triggers a new notification.
			tempLastDate=tempLastDate.AddHours(1);
			Debug.Log("nextOnSaleOld :"+tempLastDate);
			if(tempLastDate<nextDate)
			{
				isPosalji= true;
			}
		}else
		{
			isPosalji=true;
		}

		
		if(isPosalji)
		{
			
			TimeSpan span =nextDate - DateTime.Now;
			// The cast truncates the fractional seconds.
			int totalseconds = (int)span.TotalSeconds;
			PlayerPrefs.SetString("LastNextTimeOnSale",nextDate.ToString());
			PlayerPrefs.Save();
			SendNotification("nextOnSale",totalseconds);
		}
	}

	void OnApplicationPause( bool pauseStatus ) {
		
		Debug.Log("!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!Usao sam u pause application");
		// Acts only on resume (pauseStatus false). The notification checks run only if Start has
		// already stored LastStartTime.
		if( pauseStatus == false ) { 

			
			if(PlayerPrefs.HasKey("LastStartTime"))
			{
				StartCoroutine(WaitToAllLoad());
			}
			CheckOnSale();
			
		}
	}

	IEnumerator WaitToAllLoad()
	{
		// Waits one second before reading state and possibly opening UI.
		yield return new WaitForSeconds(1);
		ChecklNotificationDailyRewards();
		CheckLocalNotification();
	}



	void CheckLocalNotification()
	{
		int secDuration=1;
		int dayNotification =  PlayerPrefs.GetInt("dayNotification");
		// Once every entry in dani has been used, nothing more is scheduled.
		if(dayNotification>=dani.Length)
		{
			return;
		}
		DateTime LastStartTime= DateTime.Parse(PlayerPrefs.GetString("LastStartTime"));
		// Due time is LastStartTime plus dani[dayNotification] days.
		DateTime tempDate = LastStartTime.AddSeconds(dani[dayNotification]*durationMultiPlicator);
		if(DateTime.Now > tempDate)
		{

			Debug.Log("Notifikacija Stigla ti je nova dreska!");
			// Advances the step and restarts the interval from now. After the last step no
			// notification is sent, but the categories are still refreshed.
			dayNotification++;
			PlayerPrefs.SetInt("dayNotification",dayNotification);
			PlayerPrefs.Save();

			if(dayNotification<dani.Length)
			{
				PlayerPrefs.SetString("LastStartTime",DateTime.Now.ToString());
				SendNotification("novaDreska",(dani[dayNotification])*durationMultiPlicator);
				Debug.Log("?????????????????????????????????????? Postavljamo Novu notifikaciju: "+dayNotification);
			}
			// Uses the step just saved, so only items whose dayNotification equals the new value
			// are added.
			Parser.LoadCurrentCategories();
			StartCoroutine(WaitInterfaceNewDreske());
			
			PlayerPrefs.Save();
		}else
		{
			// Not yet due, so an in-app check is set. The coroutine is named by string so
			// StopCoroutine can cancel an earlier one. The +1 covers the truncated fraction.
			secDuration= (int)(tempDate.Subtract(DateTime.Now)).TotalSeconds;
			StopCoroutine("ReciveNotification");
			StartCoroutine("ReciveNotification",(secDuration+1));
		}
		
	}

	IEnumerator WaitInterfaceNewDreske()
	{
		// Waits until no other UI flow holds the flag, then takes it.
		while(Parser.isInterfaceBusy)
		{
			yield return null;
			yield return null;
		}
		Parser.isInterfaceBusy=true;
		GameObject.Find("Main Camera").GetComponent<MainClass>().ResetCategory();

	}

	IEnumerator ReciveNotification(int secDuration)
	{
		yield return new WaitForSeconds(secDuration);
		CheckLocalNotification();
	}

	void ChecklNotificationDailyRewards()
	{
		int secDuration=1;

		DateTime LastDailyRewards= DateTime.Parse(PlayerPrefs.GetString("LastDailyRewards"));
		DateTime tempDate = LastDailyRewards.AddSeconds(durationMultiPlicator);
		if(DateTime.Now > tempDate)
		{
			Debug.Log("Notifikacija daily rewards!");
		
			PlayerPrefs.SetString("LastDailyRewards",DateTime.Now.ToString());
			PlayerPrefs.Save();

			SendNotification("dailyRewards",durationMultiPlicator);
			// Passes the old due time, not the current time.
			StartCoroutine("WaitInterfaceDailyRewards",tempDate);
			

		}else
		{
			secDuration= (int)(tempDate.Subtract(DateTime.Now)).TotalSeconds;
			StopCoroutine("ReciveNotificationDailyRewards");
			StartCoroutine("ReciveNotificationDailyRewards",(secDuration+1));
		}
		
	}
	IEnumerator WaitInterfaceDailyRewards(DateTime notifFireDate)
	{
		while(Parser.isInterfaceBusy)
		{
			yield return null;
			yield return null;
		}
		Parser.isInterfaceBusy=true;
		GameObject.Find("Claim money_2").GetComponent<DailyRewards>().ShowDailyRewards(notifFireDate);

	}
	
	IEnumerator ReciveNotificationDailyRewards(int secDuration)
	{
		yield return new WaitForSeconds(secDuration);
		ChecklNotificationDailyRewards();
	}

	void SendNotification(String text,int secDuration)
	{
		Debug.Log("SendNotification "+text+" : "+DateTime.Now.AddSeconds(secDuration));
		// Maps the key to its id and localized text, then calls SendNotification(text, seconds,
		// id) on the current Android activity. Any exception, including on platforms without that
		// Java class, is only logged.
		try{


			int id=getId(text);
			text=getText(text);
			using(AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
			{
				using(AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity"))
				{
					jo.Call("SendNotification",text,secDuration,id);
				}
			}
		}catch
		{
			Debug.Log("!!!!!!!!!!!!!!!!!!!!!!!!!!! ERROR Saljem notifikaciju: "+text+" - za period: "+secDuration+" s");
		}
	}

	int getId(String text)
	{
		// Built on first use. Unknown keys get 1112334.
		if(dicNotifikacijeID==null)
		{
		
			dicNotifikacijeID= new Dictionary<string, int>();
			dicNotifikacijeID.Add("backGame",1112330);
			dicNotifikacijeID.Add("novaDreska",1112331);
			dicNotifikacijeID.Add("nextOnSale",1112332);
			dicNotifikacijeID.Add("dailyRewards",1112333);

		}
		if(dicNotifikacijeID.ContainsKey(text))
		{
			return dicNotifikacijeID[text];
		}else
		{
			return 1112334;
		}

	}


	string getText(String text)
	{
		// Rebuilt on every call, so the current LanguageManager strings are read each time.
		// Unknown keys fall back to the "backGame" text.
		if(dicNotifikacijeText==null)
		{
			dicNotifikacijeText= new Dictionary<string, string>();
		}else
		{
			dicNotifikacijeText.Clear();
		}
		dicNotifikacijeText.Add("backGame","VRATI SE U IGRICU!");
		dicNotifikacijeText.Add("novaDreska",LanguageManager.newItemRecived);
		dicNotifikacijeText.Add("nextOnSale",LanguageManager.allItemsSake);
		dicNotifikacijeText.Add("dailyRewards",LanguageManager.dailyRewards);

		if(dicNotifikacijeText.ContainsKey(text))
		{
			return dicNotifikacijeText[text];
		}else
		{
			return dicNotifikacijeText["backGame"];
		}
	}

	DateTime Next(DayOfWeek dayOfWeek) {
		// DayOfWeek runs from Sunday = 0 to Saturday = 6. Friday (5) to Saturday (6) adds 1 day.
		// Saturday to Saturday gives 6 + 7 - 6 = 7 days.
		int start = (int)DateTime.Now.DayOfWeek;
		int target = (int)dayOfWeek;
		if (target <= start)
			target += 7;
		return DateTime.Now.AddDays(target - start);
	}
}
