/*
 * Keeps the player's money in a static field, saved under the "myMoney" PlayerPrefs key and shown
 * in the TextMesh on the object named "Money". SetPlayer loads it, granting 1000 on a first start.
 */
using UnityEngine;

public static class MyPlayer
{
	public static int isFirstStart=0;
	public static bool isInPhotoMode=false;
	public static int myMoney;
	
	public static void SetPlayer()
	{
		isFirstStart = PlayerPrefs.GetInt("isFirstStart");
		
		if(isFirstStart==0)
		{
			myMoney=1000;
			PlayerPrefs.SetInt("isFirstStart",1);
			PlayerPrefs.Save();
		}
		else
		{
			myMoney=PlayerPrefs.GetInt("myMoney");
		}
		SetMyMoney();
	}
	
	private static void SetMyMoney()
	{
		PlayerPrefs.SetInt("myMoney",myMoney);
		PlayerPrefs.Save();
		(GameObject.Find("Money").GetComponent("TextMesh") as TextMesh).text=myMoney.ToString();
	}
	
	public static void AddMoney(int pare)
	{
		myMoney+=pare;
		SetMyMoney();
	}
	public static void SpentMoney(int pare)
	{
		myMoney-=pare;
		SetMyMoney();
	}
	
	public static bool isEnoughMoney(int pare)
	{
		// An exact match passes: with 1000 and a price of 1000 it returns true.
		if(myMoney-pare<0)
		{
			Debug.Log("Prikazi video");
			return false;
		}
		else
		{
			return true;
		}
	}
}
