/*
 * Scrolls its own object vertically by drag, with coasting. A press resets tracking; a hold
 * updates force from the pointer's vertical move and arms scrolling once the ray hits a collider
 * whose name starts with Item; once armed and moved, each frame applies MoveScroll3.
 */
using UnityEngine;

public class SkrolujPredmete : MonoBehaviour {

	
	private MainClass obj;
	
	private float startY;
	private float endY;
	private float force;
	private bool moved;
	
	private bool clicked;
	
	public float upperLimit = 28f;
	public float lowerLimit = 26f;
	
	
	private int aap;
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
		if(Input.GetMouseButtonDown(0))
		{
			//Start
			startY = endY = Input.mousePosition.y;
			moved = false ;
			aap = 0;
			
			clicked = true;
			
		}
		else if(Input.GetMouseButton(0))
		{
			//show
			string str = RaycastFunction(Input.mousePosition);
			if(clicked)
			{
				// aap stays 1 until the next press, so the object keeps coasting after the pointer
				// leaves the items.
				if(str.StartsWith("Item"))
				{
					aap = 1;
					
				}
				endY = Input.mousePosition.y;
				// Force is a fifth of the pixel move, e.g. 50 pixels gives 10.
				force = (endY-startY)/(5f); /// podeno sa 5

				startY = endY;
				if(force!=0)
				{
					moved = true;
				}
			}
		}
		else if(Input.GetMouseButtonUp(0))
		{
			startY = endY = 0 ;
		}
		
		if(moved && aap==1)
		{
			MoveScroll3(gameObject);
		}
	}
	
	private void MoveScroll(GameObject name)
	{
		// Bounces back with a fixed force of 0.15 when the object passes 31 at the top or its last
		// child drops to 26.5, and ends drag tracking.
		if(name.transform.position.y + force * 0.5 < 31)
		{
			if(name.transform.GetChild(name.transform.childCount-1).position.y + force * 0.5f > 26.5f)
			{
				if(Mathf.Abs(force) < 0.06f)
				{
					name.transform.Translate(0, force * 0.01f, 0);
				}
				else
				{
					name.transform.Translate(0, force * 0.5f, 0);
				}
				force = force * 0.92f;
			}
			else
			{
				clicked = false;
				force = -0.15f;
				name.transform.Translate(0, force * 0.5f, 0);
				force = force * 0.95f;
			}
		}
		else
		{
			clicked = false;
			force = 0.15f;
			name.transform.Translate(0, force * 0.5f, 0);
			force = force * 0.95f;
		}
	}
	
	private void MoveScroll2(GameObject name)
	{
		if(name.transform.position.y > lowerLimit )
		{
			if(name.transform.position.y < upperLimit)
			{
				name.transform.position= new Vector3(name.transform.position.x, name.transform.position.y + force * 0.01f, name.transform.position.z);
				force = force * 0.92f;
			}
			else
			{
				name.transform.position = new Vector3(name.transform.position.x,30.9f, name.transform.position.z);
			}
		}
		else
		{
			name.transform.position = new Vector3(name.transform.position.x,27.9f, name.transform.position.z);
		}
	
	}
	
	private void MoveScroll3(GameObject name)
	{
		// Moves by one hundredth of force and keeps 92 percent of it, so force 10 moves 0.1 and
		// then 0.092.
		name.transform.Translate(0, force * 0.01f, 0);
		force = force * 0.92f;
	}
	
	private string RaycastFunction(Vector3 vector)
	{
		Ray ray = Camera.main.ScreenPointToRay(vector);
		RaycastHit hit;
		
		if (Physics.Raycast(ray, out hit)) {
			return hit.collider.name;
		}
		
		return "";
	}
	
}
