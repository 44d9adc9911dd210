using UnityEngine;

public class InApp3 : MonoBehaviour {


	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	/// <summary>
	/// Animation event target; kept so the event finds a receiver.
	/// </summary>
	public void OpenEvent()
	{
	}

	/// <summary>
	/// Animation event target; kept so the event finds a receiver.
	/// </summary>
	public void CloseEvent()
	{

	}


}
