/*
 * Holds one column's pool of tile instances for HorizontalMultyScroll, which treats
 * listScrollItems as a ring and repositions entries itself. The pool is built once in the
 * constructor; resetPosition lays it out again for a new item count, and the font and buy-button
 * calls go to each tile's QuadItem.
 */
using UnityEngine;
using System.Collections.Generic;

public class Scroll {
	public GameObject item;
	public GameObject go_scroll;
	
	private int sizeOfPool;
	private bool isVertical;
	private float sizeOfSpaceBetweenItem;
	private float sizeOfItem;
	private int column;
	
	public List<GameObject> listScrollItems = new List<GameObject>();
	
	public Scroll(){
		sizeOfPool = 10;
		isVertical = true;
		sizeOfSpaceBetweenItem = 0.2f;
		if(isVertical){
			sizeOfItem = item.transform.localScale.y;
		} else {
			sizeOfItem = item.transform.localScale.x;
		}
		setPositionInScroll();
	}

	public Scroll(GameObject prefab, GameObject scrollGO , bool vertical , int col  , int pool , float beetween){
		column=col;
		item = prefab;
		go_scroll=scrollGO;
		sizeOfPool = pool;
		isVertical = vertical;
		sizeOfSpaceBetweenItem = beetween;
		// Item size along the axis comes from the prefab's collider bounds; one step is this size
		// plus the spacing.
		if(isVertical) sizeOfItem = item.GetComponent<Collider>().bounds.size.y; 
		else sizeOfItem = item.GetComponent<Collider>().bounds.size.x; 
		setPositionInScroll();
	}

	private void setPositionInScroll()
	{
		float currentOffset = 0;
		for(int i = 0 ; i < sizeOfPool ; i++)
		{
			GameObject helpGO = GameObject.Instantiate(item, new Vector3(0,0,0)  , item.transform.localRotation) as GameObject;
			listScrollItems.Add(helpGO);
			// Layer 8 is the only layer the scroll's raycast hits.
			helpGO.layer = 8;
			helpGO.transform.parent = go_scroll.transform;
			setItem(helpGO, i, currentOffset);
			if(isVertical) currentOffset -= sizeOfSpaceBetweenItem + sizeOfItem; 
			else currentOffset += sizeOfSpaceBetweenItem + sizeOfItem; 
			helpGO.SetActive(false);
		}
	}

	private void setItem(GameObject go, int i, float currentOffset)
	{
		// Names are unique per column and slot, such as item2_3, so a raycast name finds the tile
		// again; the first index is slot plus column, 5 for that tile.
		go.name = "item"+column+"_"+i;
		((QuadItem) go.GetComponent("QuadItem")).Index = i + column;
	
		if(isVertical)
			go.transform.localPosition = new Vector3(0, currentOffset, 0);
		else 
			go.transform.localPosition = new Vector3(currentOffset, 0 , 0);
	}

	public void resetPosition( int sizeOfAllItems)
	{
		float currentOffset = 0;
		for(int i = 0 ; i < sizeOfPool ; i++)
		{
			GameObject helpGO = listScrollItems[i];
		
			// Only the first slots up to the item count are shown, e.g. a pool of 30 with 12 items
			// shows slots 0 to 11.
			if(i < sizeOfAllItems)
			{
				setItem(helpGO, i, currentOffset);
				if(isVertical) currentOffset -= sizeOfSpaceBetweenItem + sizeOfItem; 
				else currentOffset += sizeOfSpaceBetweenItem + sizeOfItem; 
				helpGO.SetActive(true);
				helpGO.GetComponent<QuadItem>().setFontSize();
			}
			else
			{
				helpGO.SetActive(false);
			}
		}		
	}
	
	
	public void setBuyFont(Font font)
	{
		foreach(GameObject helpGO in listScrollItems)
		{
			helpGO.GetComponent<QuadItem>().setFont(font);
		}
	}

	
	public void resetBuyRender()
	{
		foreach(GameObject helpGO in listScrollItems)
		{
			helpGO.GetComponent<QuadItem>().resetBuy();
		}
	}
}
