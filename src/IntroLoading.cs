/*
 * Three seconds after Start, sets the fake-loading flag, calls CMSLoadingHidden and loads the
 * "Soba" scene.
 */
using UnityEngine;

public class IntroLoading : MonoBehaviour {
	
	void Start () {

		Invoke ("LoadSpashScreen", 3);
	}

	public void LoadSpashScreen()
	{
		FakeLoading.showFakeLoading = true;
		ZenvirixCMS.Instance.CMSLoadingHidden();
		Application.LoadLevel("Soba");

	}
}
