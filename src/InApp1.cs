/*
 * Enables the BoxCollider and plays the popout sound when OpenEvent fires as "Inapp izlazi" plays
 * forward, and disables the collider when CloseEvent fires during reverse play.
 */
using UnityEngine;

public class InApp1 : MonoBehaviour {


	void Start () {

		GetComponent<BoxCollider> ().enabled = false;	
	}
	

	void Update () {

	}

	public void OpenEvent()
	{
		if (GetComponent<Animation> () ["Inapp izlazi"].speed == 1) {
			SoundManager.PlayPopout();
			GetComponent<BoxCollider> ().enabled = true;
		
		}
	}

	public void CloseEvent()
	{
		if (GetComponent<Animation> () ["Inapp izlazi"].speed == -1) {		

			GetComponent<BoxCollider> ().enabled = false;

		}
	}


}
