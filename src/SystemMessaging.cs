/*
 * Shows text messages on a child text mesh by playing an animator state, and tests reachability of
 * a web address. Start must run before a failed check, since the failure path uses the static
 * instance Start sets.
 */
using System.Collections;
using UnityEngine;

public class SystemMessaging : MonoBehaviour 
{
	private TextMesh systemText;
	private Animator systemAnimator;
	public static SystemMessaging Show;
	/// <summary>
	/// The address the internet check opens; runs and tests point it at this machine.
	/// </summary>
	public static string internetCheckAddress = "http://www.google.com";

	private void Start()
	{
		Show = this;
		systemText = transform.GetChild(0).GetChild(0).TextMesh();
		systemAnimator = transform.GetChild(0).Animator();
	}

	public void RegularMessage(string msgText)
	{
		StartCoroutine("QueueMessage", msgText);
	}

	private IEnumerator QueueMessage(string msg)
	{
		// Polls every half second while the message state still plays, so a new message waits
		// instead of replacing the one on screen.
		while (systemAnimator.GetCurrentAnimatorStateInfo(0).IsName("SystemMesage"))
		{
			yield return new WaitForSeconds(0.5f);
		}

		systemAnimator.Play("SystemMesage");
		systemText.text = msg;
		systemText.AdjustFontSize(false, true);
		yield return null;
	}

	public static bool CheckForInternetConnection()
	{
		try
		{
			using (var client = new System.Net.WebClient())
			using (client.OpenRead(internetCheckAddress))
			{
				return true;
			}
		}
		catch
		{
			// Any exception from opening the address counts as no connection.
			Show.RegularMessage("No Connection!");
			return false;
		}
	}
}

public struct struct_ItemDressed
{
	public string itemName;
	public int category;
}
