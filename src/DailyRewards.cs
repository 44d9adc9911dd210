/*
 * Runs a five-step daily reward streak. ShowDailyRewards picks the current step from a PlayerPrefs
 * counter, places the claim marker and coin label for that step, stores the next step and plays
 * the clip forward. GetDailyRewards later pays the coins for that step and plays the same clip
 * backward. The two methods share state only through the "DailyRewadsLevel" key, so
 * ShowDailyRewards must run first. The streak restarts after the fifth step, or when more than a
 * day has passed since the given date.
 */
using UnityEngine;
using System;

public class DailyRewards : MonoBehaviour
{
    /// <summary>
    /// Coin amounts and marker x positions for each step; both arrays are indexed by the same step,
    /// 0 to 4.
    /// </summary>
    int[] arrWinCoins = new int[5] { 100, 300, 500, 700, 900 };
    float[] arrPosition = new float[5] { -0.4683385f, -0.2527361f, -0.03229522f, 0.1912966f, 0.425765f };
    private int durationMultiPlicator = 86400;
    // Use this for initialization
    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {

    }

    public void ShowDailyRewards(System.DateTime notyfDate)
    {
        Debug.Log("??????????????????????????????????????  ShowDailyRewards");
        int counterDailyRewards = 0;
        if (PlayerPrefs.HasKey("DailyRewadsLevel"))
        {
            counterDailyRewards = PlayerPrefs.GetInt("DailyRewadsLevel");
        }

        if (counterDailyRewards != 0)
        {
            if (counterDailyRewards == 5)
            {
                counterDailyRewards = 0;
            }
            else
            {
                // Example: a stored 2 with notyfDate inside the last 86400 seconds keeps step 2,
                // shows 500 coins and stores 3.
                if (notyfDate.AddSeconds(durationMultiPlicator) < System.DateTime.Now)
                {
                    counterDailyRewards = 0;
                }
            }

        }


        GameObject obj_DailyRewards = GameObject.Find("Claim money_0");

        obj_DailyRewards.transform.localPosition = new Vector3(arrPosition[counterDailyRewards], obj_DailyRewards.transform.localPosition.y, obj_DailyRewards.transform.localPosition.z);
        obj_DailyRewards.transform.GetChild(0).gameObject.GetComponent<TextMesh>().text = arrWinCoins[counterDailyRewards].ToString();

        counterDailyRewards++;

        PlayerPrefs.SetInt("DailyRewadsLevel", counterDailyRewards);
        PlayerPrefs.Save();
        SoundManager.PlayPopout();
        gameObject.GetComponent<Animation>()["Colect coins sialzi"].normalizedTime = 0f;

        gameObject.GetComponent<Animation>()["Colect coins sialzi"].speed = 1;
        gameObject.GetComponent<Animation>().Play("Colect coins sialzi");
        GameObject.Find("Claim money_1").GetComponent<Collider>().enabled = true;
    }

    public void GetDailyRewards()
    {
        int level = PlayerPrefs.GetInt("DailyRewadsLevel");
        // The stored value is the shown step plus one, so level - 1 pays exactly the coins just
        // displayed.
        MyPlayer.AddMoney(arrWinCoins[level - 1]);
        SoundManager.PlayPoeni();
        // Starting near the end with speed -1 plays the show clip in reverse.
        gameObject.GetComponent<Animation>()["Colect coins sialzi"].normalizedTime = 0.9999f;

        gameObject.GetComponent<Animation>()["Colect coins sialzi"].speed = -1;
        gameObject.GetComponent<Animation>().Play("Colect coins sialzi");
        GameObject.Find("Claim money_1").GetComponent<Collider>().enabled = false;

        GameObject.Find("coins collected").GetComponent<ParticleSystem>().Emit(30);
        Parser.isInterfaceBusy = false;
    }
}
