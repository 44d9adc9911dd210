/*
 * EndAnimation starts, by name, a coroutine that waits a tenth of a second and then ends.
 */
using UnityEngine;
using System.Collections;

public class OkvirSlike : MonoBehaviour
{
    private float rotationAngle;
    private bool isFirstTime = true;

    public void EndAnimation()
    {
        StartCoroutine("WaitToFinish");
    }

    IEnumerator WaitToFinish()
    {
        yield return new WaitForSeconds(0.1f);
    }
}
