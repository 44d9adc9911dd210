using UnityEngine;
using ArabicSupport;

[ExecuteInEditMode]
public class FixGUITextCS : MonoBehaviour {
	public string text;
	public bool tashkeel = true;
	public bool hinduNumbers = true;

	// Use this for initialization
	void Start () {
		// Fixed once at Start; changing text later does not reshape the GUIText until restart.
		this.gameObject.GetComponent<GUIText>().text = ArabicFixer.Fix(text, tashkeel, hinduNumbers);
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
