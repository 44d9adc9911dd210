using UnityEngine;

public class Blic : MonoBehaviour
{
    private Animator animator;

    // Use this for initialization
    void Start()
    {
        animator = gameObject.GetComponent<Animator>();
    }

    // Update is called once per frame
    void Update()
    {

    }

    public void opaliBlic()
    {
        // Setting "Start" to true triggers the flash; startBlic clears it again.
        animator.SetBool("Start", true);
        Debug.Log("animator.SetBool(\"Start\", true);");
    }

    public void startBlic()
    {
        animator.SetBool("Start", false);
    }
}
