/*
 * Plain data shapes for shop content: an item record with display, pricing and notification
 * fields, and a named category that holds a list of such items. DataClass itself has no members.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

public class DataClass
{


}
public class struct_Item
{
    public string name;/*Name any word that can define item*/
    public string type;
    public int typeIndex;
    public int layerIndex;
    public string texture;
    public string model;
    public string material;
    public List<string> listTypeToDisabled;
    public Color color;

    /* Decal texture and color of the decal*/
    public Color colorDecal;
    public int scaleTiling;
    public string thumbnail;
    public int price;
    public bool isFree;
    public bool isNew;
    public int dayNotification;

}

[Serializable]
public class Category
{
    public string name;
    public List<struct_Item> listItems;

    /// <summary>
    /// Starts with an empty name and an empty list, so items can be added without a null check.
    /// </summary>
    public Category()
    {
        name = string.Empty;
        listItems = new List<struct_Item>();
    }
}
