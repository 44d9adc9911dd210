/*
 * Reacts to the "Start" Animator integer at the start and end of the intro animation. With value
 * 1, the language button is hidden at the start; at the end the value becomes 3 after half a
 * second and the parent object is deactivated. With value 2, the button is shown again and the
 * value becomes 4. Any other value is written back unchanged after the delay.
 */
using UnityEngine;
using System.Collections;

public class IntroAnimation : MonoBehaviour {

	private GameObject buttonLanguage;

	public IntroAnimation () {}

	// Use this for initialization
	void Start () {


		buttonLanguage = GameObject.Find("ButtonLanguage");
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	public void StartAnimation()
	{
		Animator animator = gameObject.GetComponent<Animator> ();
		if (animator.GetInteger ("Start") == 1) 
		{
			buttonLanguage.SetActive(false);		
		}


	}

	public void EndAnimation()
	{
		Animator animator = gameObject.GetComponent<Animator> ();
		int state = animator.GetInteger ("Start");

		Debug.Log("public void EndAnimation()");
		if (animator.GetInteger ("Start") == 1) 
		{
			state = 3;
		}
		else if(animator.GetInteger ("Start") == 2)
		{
			buttonLanguage.SetActive(true);
			
			state = 4;
		}
		StartCoroutine(WaitToDisable(state));
	}

	IEnumerator WaitToDisable(int state)
	{
		yield return new WaitForSeconds(0.5f);
		Animator animator = gameObject.GetComponent<Animator> ();
		animator.SetInteger("Start", state);

		if (animator.GetInteger ("Start") == 3) 
		{
			gameObject.transform.parent.gameObject.SetActive(false);	
		}
	}

}
