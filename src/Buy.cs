/*
 * Relays two callbacks of the buy button: KliknutAnimacijaGotova goes straight to the parent's
 * QuadItem, and SklanjaSeAnimacijaGotova hides this object's renderer and its first child's after
 * 0.05 seconds.
 */
using UnityEngine;
using System.Collections;

public class Buy : MonoBehaviour {

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
	
	public void KliknutAnimacijaGotova(){
		gameObject.transform.parent.gameObject.GetComponent<QuadItem>().KliknutAnimacijaGotova();
	}
	
	public void SklanjaSeAnimacijaGotova(){
		StartCoroutine("WaitForEndOfFrameRenderDisable");
	}
	
	IEnumerator WaitForEndOfFrameRenderDisable() {
		yield return new WaitForSeconds(0.05f);
			gameObject.GetComponent<Renderer>().enabled = false;
			gameObject.transform.GetChild(0).GetComponent<Renderer>().enabled = false;
    }
}
