using UnityEngine;
using ArabicSupport;

[ExecuteInEditMode]
public class Fix3dTextCS : MonoBehaviour {
	public string text;
	public bool tashkeel = true;
	public bool hinduNumbers = true;

	// Use this for initialization
	void Start () {
		// Runs once at Start, so later edits to text or the flags are not shown until the
		// component starts again.
		this.gameObject.GetComponent<TextMesh>().text = ArabicFixer.Fix(text, tashkeel, hinduNumbers);
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
