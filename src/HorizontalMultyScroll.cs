/*
 * Drives a multi-column strip of recycled item tiles that is dragged and then coasts along one
 * axis. Start wraps each column object in a Scroll, which instantiates sizePoolOfScroll tiles, and
 * then sets NumberOfItem so the row count and bounds exist. Each Update turns pointer movement
 * into force, eases the strip back inside its bounds, applies the decaying force, and then moves
 * at most one row of tiles per frame from one end of each column's ring to the other with new
 * indices. A press and release on the same tile raises OnClicked with that tile's index.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
public class HorizontalMultyScroll : MonoBehaviour 
{
	public GameObject go_scrollHolder;
	public List<GameObject> listScrollsGameObject = new List<GameObject>();
	
	public GameObject prefabItem;
	public bool isVertical = false;
	
	public int sizePoolOfScroll = 30;
	public float sizeOfSpaceBetweenItem = 0.05f;
	public float sizeOfItem;
	
	private float minOffset;
	public float maxOffset;
	private float endOffset = 1.0f;
	
	private float StartY;
	private float EndY;
	private float StartHelp;
	
	public float aspectRatio;
	public float force;
	public float forcePower = 15f;
	public int sizeOfAllItems = 50;
	
	private int numberOfItem;
	public int NumberOfItem {
		get{return numberOfItem;}
		// Turns the item count into rows by rounding up over the columns, e.g. 50 items in 3
		// columns gives (50+2)/3 = 17 rows, and derives the far bound from that; minOffset is
		// always 0. It divides by the number of Scroll objects, so it must be set only after Start
		// has filled listScrollsData.
		set{numberOfItem = (value + listScrollsData.Count-1)/listScrollsData.Count; minOffset = 0;	if(isVertical) maxOffset = minOffset - numberOfItem * (sizeOfItem + sizeOfSpaceBetweenItem) - sizeOfSpaceBetweenItem / 2 + gameObject.GetComponent<Camera>().orthographicSize*2;
			else maxOffset = minOffset + numberOfItem * (sizeOfItem + sizeOfSpaceBetweenItem) + sizeOfSpaceBetweenItem / 2 -5.6f; }
	}
	
	private int currentIndex;

	private bool isClicked;
	private bool isClickedScroll;
	private bool isClickedUp;
	
	private Transform myTransform;
	private List<Scroll> listScrollsData = new List<Scroll>();
	
	public delegate void ClickAction(int index);
	public static event ClickAction OnClicked;
	
	private string clickedOn = "" ;
	// Use this for initialization
	void Start () 
	{
		sizeOfItem = isVertical? prefabItem.GetComponent<Collider>().bounds.size.y : prefabItem.GetComponent<Collider>().bounds.size.x;
		myTransform = transform;
		currentIndex =  (int) (-myTransform.localPosition.y / (sizeOfItem + sizeOfSpaceBetweenItem));
		// Screen pixels per world unit of the main camera, used to turn a pointer move in pixels
		// into force in world units.
		aspectRatio = Screen.height / (Camera.main.orthographicSize * 2);
		for(int i =0 ; i<listScrollsGameObject.Count; i++ )
		{
			GameObject helpGO = listScrollsGameObject[i];

			Scroll helpScroll = new Scroll(prefabItem, helpGO, isVertical, i, sizePoolOfScroll, sizeOfSpaceBetweenItem);
			listScrollsData.Add(helpScroll);
			helpGO.transform.position = new Vector3(Camera.main.ScreenToWorldPoint(new Vector3(Screen.width, 0, 0)).x-0.34f, helpGO.transform.position.y, helpGO.transform.position.z);
			Collider colliderHelp = helpGO.GetComponent<Collider>();

			if(i!=0)
			{
				if(isVertical)
				{
					helpGO.transform.localPosition = new Vector3(helpGO.transform.localPosition.x,Camera.main.WorldToScreenPoint(new Vector3(Screen.width/2,0,0)).y,helpGO.transform.localPosition.z);
				}
				else
				{
					helpGO.transform.localPosition = new Vector3(listScrollsGameObject[0].transform.localPosition.x,helpGO.transform.localPosition.y,helpGO.transform.localPosition.z);
				}
				colliderHelp.enabled = true;
			}
		}
		NumberOfItem = sizeOfAllItems;
	}

	public void resetBuyRendererInScrolls()
	{
		foreach(Scroll helpScroll in listScrollsData)
		{
        helpScroll.resetBuyRender();
   		}
	}
	
	public void setBuyFont(Font tempFont)
	{
		foreach(Scroll helpScroll in listScrollsData)
		{
        helpScroll.setBuyFont(tempFont);
   		}
	}
	// Update is called once per frame
	void Update () 
	{
		if(Input.GetMouseButtonDown(0))
		{

			isClickedUp = false;
			// StartHelp keeps the press position, so a fresh hold that has not moved yet sets
			// force to zero instead of keeping the old coasting force.
			StartHelp = StartY = EndY = (isVertical)?  Input.mousePosition.y : Input.mousePosition.x;
			clickedOn = RaycastFunct(Input.mousePosition);
			// Only a press on something the raycast hits sets isClickedScroll; otherwise the strip
			// neither follows the pointer nor coasts.
			if(clickedOn!="")
			{
				isClickedScroll = true;
				
				isClicked = true;
			}
		}
		else if(Input.GetMouseButtonUp(0))
		{
			StartY = EndY = 0 ;
			if(isClickedScroll)
			{
				isClickedUp = true;
				isClickedScroll = false;
			}
			string clicked = RaycastFunct(Input.mousePosition);
			// A tap counts only when the release hits the same object as the press; that object is
			// looked up by name to read its QuadItem index.
			if(clicked!="" && clicked == clickedOn)
			{
				OnClicked((((QuadItem)GameObject.Find(clickedOn).GetComponent("QuadItem"))).Index);
				isClicked =false;
			}
			
		}
		else if(Input.GetMouseButton(0))
		{
			string clicked = RaycastFunct(Input.mousePosition);
			if(clicked!="" && isClickedScroll)
			{
				RotateGirl.isRotateDoll=false;
			}
			EndY = (isVertical)? Input.mousePosition.y : Input.mousePosition.x;
			if(StartY != EndY || StartY == StartHelp)
			{
				// Force is the pointer move since the last frame in world units, e.g. 30 pixels at
				// 100 pixels per unit gives 0.3.
				force = -(StartY-EndY)/aspectRatio;
				StartY = EndY ;
			}
			if(clicked==clickedOn && clicked!="")
			{
				isClicked = true;
			}
			else
			{
				// Leaving the pressed tile cancels its tap for the rest of this press and hides
				// every buy button.
				isClicked = false;
				clickedOn = "";
				resetBuyRendererInScrolls();
			}
		}
		
		int overing = 5;
		// When not dragging, a strip past either bound moves back by five times the frame time of
		// the remaining distance each frame, and coasting force is dropped.
		if(isVertical)
		{
			if(myTransform.localPosition.y > minOffset && !isClickedScroll && -(minOffset) + myTransform.localPosition.y > 0.001f)
			{
				myTransform.Translate(0,(minOffset - myTransform.localPosition.y)*Time.deltaTime*overing,0);
				force = 0;
			}
			else if(myTransform.localPosition.y < maxOffset && !isClickedScroll)
			{
				myTransform.Translate(0,(maxOffset - myTransform.localPosition.y)*Time.deltaTime*overing,0);
				force= 0;
			}
			
			
		}
		else 
		{
			if(myTransform.localPosition.x < minOffset && !isClickedScroll)
			{
				myTransform.Translate((minOffset - myTransform.localPosition.x)*Time.deltaTime*overing ,0,0);
				force= 0;
			
			}
			else if(myTransform.localPosition.x > maxOffset && !isClickedScroll)
			{
				myTransform.Translate((maxOffset - myTransform.localPosition.x)*Time.deltaTime*overing,0,0);
				force= 0;
			
			}
		}
		
		// Nothing moves while force is near zero or while the pointer is still on the tile it
		// pressed, so a tap does not shift the strip.
		if((force < 0.00001f && force > -0.00001f) || isClicked)
			return;
		
		if(isClickedUp)
		{
			if(force < 0.00001f && force > -0.00001f)
			{
				isClickedUp = false;
				
			}
		}
		if(isClickedScroll || isClickedUp )
		{
			if(isVertical)
			{
				// A step is applied only if it lands inside the bounds widened by endOffset;
				// otherwise the strip stays and force is kept as is. Each applied step keeps 92
				// percent of the force, so 0.1 becomes 0.092, then about 0.085.
				if(( myTransform.localPosition.y - force * forcePower * Time.deltaTime) > maxOffset - endOffset  )
				{
					if(( myTransform.localPosition.y - force * forcePower * Time.deltaTime) < minOffset + endOffset )
					{
						myTransform.Translate(0,-force * forcePower * Time.deltaTime,0);
						force = force * 0.92f;
					}
				}
				
			}
			else
			{
				// The horizontal step is not scaled by frame time, so with forcePower 15 a force
				// of 0.1 moves 1.5 units in one frame.
				if((myTransform.localPosition.x - force *forcePower) > minOffset - endOffset)
				{
					if((myTransform.localPosition.x - force *forcePower) < maxOffset + endOffset)
					{
						myTransform.Translate(-force*forcePower,0,0);
						force = force * 0.92f;
					}
					
				}
			}
		}
		else
		{
			return;
		}
		
		int helpCurrentIndex = isVertical? (int) (-myTransform.localPosition.y / (sizeOfItem + sizeOfSpaceBetweenItem)) : (int) (myTransform.localPosition.x / (sizeOfItem + sizeOfSpaceBetweenItem));
		
		if(helpCurrentIndex == 0 || helpCurrentIndex == 1)
			{
				if(currentIndex <= helpCurrentIndex)
					return;
			}
			
		// currentIndex follows the position by one row per frame, so a long jump catches up over
		// later frames, but only while force keeps Update from returning early.
		if(currentIndex < helpCurrentIndex)
		{
			currentIndex++;
			helpCurrentIndex = currentIndex;
			
			// Ring slot to recycle, two behind the new row with wrap-around, e.g. with a pool of
			// 30, row 5 gives slot 3 and row 1 gives slot 29.
			int indexToChange =  helpCurrentIndex % sizePoolOfScroll -2;
			if(indexToChange < 0)
			{
				indexToChange = sizePoolOfScroll + indexToChange;
			}
			Debug.Log("indexToChange: "+indexToChange+" dataCount: "+listScrollsData.Count);
			if(helpCurrentIndex - 2 + sizePoolOfScroll < numberOfItem)
			{
				int n = 0;
				foreach(Scroll helpScroll in listScrollsData)
				{
					GameObject tempG1 = helpScroll.listScrollItems[indexToChange];
					Debug.Log("tempG1"+tempG1.name);
					// The slot before it in the ring holds the furthest-placed tile, so the
					// recycled tile goes one row step beyond it.
					int indexToGO = (indexToChange + helpScroll.listScrollItems.Count - 1) % helpScroll.listScrollItems.Count;
					Debug.Log("indexToGO: "+indexToGO);
					GameObject tempG2 = helpScroll.listScrollItems[indexToGO];
					if(isVertical)
					{
						tempG1.transform.localPosition = new Vector3(tempG1.transform.localPosition.x , tempG2.transform.localPosition.y - (sizeOfItem + sizeOfSpaceBetweenItem), tempG1.transform.localPosition.z);

					}
					else
					{
						tempG1.transform.localPosition = new Vector3(tempG2.transform.localPosition.x + (sizeOfItem + sizeOfSpaceBetweenItem)  , tempG1.transform.localPosition.y , tempG1.transform.localPosition.z);
					}

					((QuadItem) tempG1.GetComponent("QuadItem")).Index =(helpCurrentIndex - 2 + helpScroll.listScrollItems.Count ) * listScrollsData.Count + n;
					// Indices run row by row across columns, so with 3 columns row 31 holds 93, 94
					// and 95; a tile past the last item is hidden.
					if(((QuadItem) tempG1.GetComponent("QuadItem")).Index >= sizeOfAllItems)
					{
						tempG1.SetActive(false);
					}
					n++;
				}

			}
	
		}
		else if(currentIndex > helpCurrentIndex)
		{
			currentIndex --;
			helpCurrentIndex = currentIndex;
			
			// Moving back, the slot one behind the new row is placed one step before the tile in
			// slot currentIndex % pool and shows row currentIndex-1, e.g. row 4 takes slot 3 with
			// indices 9, 10 and 11 for 3 columns.
			int indexToChange =  helpCurrentIndex % sizePoolOfScroll -1;
			if(indexToChange < 0 )
			{
				indexToChange = sizePoolOfScroll + indexToChange;
			}
			
			if(helpCurrentIndex > 0 )
			{
				int n = 0;
				foreach(Scroll helpScroll in listScrollsData)
				{
					GameObject tempG1 = helpScroll.listScrollItems[indexToChange];
					 
					int indexToGo = helpCurrentIndex % helpScroll.listScrollItems.Count;
					GameObject tempG2 = helpScroll.listScrollItems[indexToGo]; 
					if(isVertical)
					{
						tempG1.transform.localPosition = new Vector3(tempG1.transform.localPosition.x , tempG2.transform.localPosition.y + (sizeOfItem + sizeOfSpaceBetweenItem), tempG1.transform.localPosition.z);
					}
					else
					{
						tempG1.transform.localPosition = new Vector3(tempG2.transform.localPosition.x - (sizeOfItem + sizeOfSpaceBetweenItem)  , tempG1.transform.localPosition.y , tempG1.transform.localPosition.z);
					}
					((QuadItem) tempG1.GetComponent("QuadItem")).Index = (helpCurrentIndex - 1) * listScrollsData.Count + n; 
					string tempLOl = "pants"+((QuadItem) tempG1.GetComponent("QuadItem")).Index;
					Debug.Log("Temp index: "+tempLOl);
					n++;
					tempG1.SetActive(true);
				}

			}
		}
		else
		{
			
		}
		
	}
	
	private string RaycastFunct(Vector3 v)
	{
		// Hits only layer 8, the layer Scroll gives each tile, through the camera named
		// scroll_Camera up to 500 units, and returns the hit object's name or an empty string.
		int layerMask = 1 << 8;

		Ray ray = GameObject.Find("scroll_Camera").GetComponent<Camera>().ScreenPointToRay( v + Vector3.forward * 10 );
		RaycastHit hit;
		if(Physics.Raycast(ray, out hit, 500, layerMask) ) 
		{

			return hit.transform.name;
		}
		
		return "";
		
	}
	
	/// <summary>
	/// Rewinds the strip for a new item count, then resets one column's tiles every two frames.
	/// </summary>
	IEnumerator setScroll(int sizeOfList)
	{
		currentIndex=0;
		myTransform.localPosition = Vector3.zero;
		NumberOfItem = sizeOfList;
		sizeOfAllItems = sizeOfList;
		yield return null;
		
		for(int i = 0 ; i < listScrollsGameObject.Count ; i++)
		{
			Scroll scrollData = listScrollsData[i];
			scrollData.resetPosition(sizeOfList);
			yield return null;
			yield return null;
		}
	}
	
	private void reset()
	{
		
	}
	

}
