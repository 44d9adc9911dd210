/*
 * OpenEvent and CloseEvent, like Start and Update, have empty bodies.
 */
using UnityEngine;

public class InApp5 : MonoBehaviour {


	void Start () {
	
	}

	void Update () {
	
	}

	public void OpenEvent()
	{
	}

	public void CloseEvent()
	{


	}


}
