/*
 * Deactivates its GameObject shortly after the reset-buttons clip has been played in reverse.
 * Start and Update are empty.
 */
using UnityEngine;


public class ResetDugmici : MonoBehaviour
{

      

    // Use this for initialization
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
       
    }
    public void DisableResetButton()
    {
        // Speed -1 marks the clip as played backward; any other speed leaves the object active.
        if (GetComponent<Animation>()["Reset idugmici izlaze"].speed == -1)
        {
            StartCoroutine("WaitToDisable");
        }
    }
    System.Collections.IEnumerator WaitToDisable()
    {
            // The 0.01 s wait lets the current frame finish before the object is deactivated.
            yield return new WaitForSeconds(0.01f);
            gameObject.SetActive(false);
        
    }
}
