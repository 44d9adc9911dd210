/*
 * Holds game data in static fields. XmlCategories parses category and item XML into a full list
 * and a name lookup, then LoadCurrentCategories derives the visible lists, containing only items
 * unlocked up to the stored dayNotification. The visible and full lists share indices, so category
 * i in one matches category i in the other. It also keeps the list of dressed items, saved to
 * DressedItem.txt, and handles purchases, applying onSalePercent and charging through MyPlayer.
 * isInterfaceBusy and onSalePercent are written by Notifikacije.
 */
using System;
using System.Text;
using System.IO;
using System.Xml.Linq;
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;

public class Parser
{
	/// <summary>
	/// A flag that the Notifikacije coroutines wait on and then set before opening UI.
	/// </summary>
	public static bool isInterfaceBusy=false;

	public static int onSalePercent=0;

	/// <summary>
	/// Index into listCategories used by getItem. -1 means no category is selected.
	/// </summary>
	public static int currentCategory=-1;
	
	
	private static List<Category> listCategories= new List<Category>();
	private static List<Category> listFullCategories= new List<Category>();
	private static Dictionary<string,Category> dicCategories = new Dictionary<string, Category>();

	private static int showAd=0;
	public static int ShowAd{
		get{return showAd;}
		// Setting 1 asks the Android activity to show an ad once and resets the value to 0. Other
		// values are kept. Call failures are only logged.
		set{showAd=value;
			Debug.Log("+++++++++++++++++++++++++++++++ SHOW_AD = "+showAd);
			if(showAd==1)
			{
				showAd=0;

				try{
					Debug.Log("+++++++++++++++++++++++++++++++ Saljem notifikaciju: SHOW_AD");
					using(AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
					{
						using(AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity"))
						{
							jo.Call("ShowAd");
						}
					}
				}catch
				{
					Debug.Log("!!!!!!!!!!!!!!!!!!!!!!!!!!! ERROR Saljem notifikaciju: SHOW_AD");
				}
			}
		}
	}



	/// <summary>
	/// Thumbnails of items just unlocked or unlocking at the next step, refilled by
	/// LoadCurrentCategories and SetNextMaterials.
	/// </summary>
	public static List<struct_ItemDressed> listItemDressed= new List<struct_ItemDressed>();
	public static List<string> materials= new List<string>();

	private static List<Color> listColorSkin;

	private static List<Vector3> listCameraMove;

	public static void LoadListItem(string result)
	{
		// Each non-empty line is "name###category". The list is appended to, not cleared, and a
		// line without a valid integer after "###" throws.
		string[] lines = result.Split(new string[]{"\n"},StringSplitOptions.RemoveEmptyEntries);


		foreach(var  item in lines)
		{
			string[] array = item.Split(new string[]{"###"},StringSplitOptions.None);
			int cat= int.Parse(array[1]);
			struct_ItemDressed tempItem;
			tempItem.itemName=array[0];
			tempItem.category=cat;
			listItemDressed.Add(tempItem);
		}
	
	}

	public static void AddListItem(string name, int cat,int index)
	{
		Debug.Log("---------- AddListItem name = "+name+" cat = "+cat+" index = "+index+"listItemDressed = "+listItemDressed.Count);

			struct_ItemDressed tempItem;
			tempItem.itemName=name;
			tempItem.category=cat;
		
		// Replaces the entry in place, so index must already exist in the list.
		listItemDressed.RemoveAt(index);
		listItemDressed.Insert(index, tempItem);
		SaveListItem();
	}
	
	private static void SaveListItem()
	{
		string filePath= Path.Combine(Application.persistentDataPath, "DressedItem.txt");

		string[] lines = new string[listItemDressed.Count];

		// The whole file is built as one string, and the lines array is only used in the log call.
		string textToSave=string.Empty;

		int i=0;
		foreach(var  item in listItemDressed)
		{
			lines[i]=item.itemName+"###"+item.category;
			textToSave+=item.itemName+"###"+item.category+"\n";
			i++;

		}
		Debug.Log("SaveListItem: "+lines+" at "+filePath);
		
		using (FileStream fs = File.Create(filePath)) 
		{
			// GetBytes emits no byte-order mark even though the encoding enables one. File.Create
			// overwrites any existing file.
			byte[] info = new UTF8Encoding(true).GetBytes(textToSave);
			fs.Write(info, 0, info.Length);
		}
		
	}

	public static Vector3 getCameraVector(int index)
	{
		Debug.Log("getCameraVector:"+index);
		// Nine fixed camera positions, built on first use. Each is returned with y lowered by 0.1,
		// so index 3 (0, 0.1, 0) gives (0, 0, 0). An out-of-range index also gives Vector3.zero.
		if(listCameraMove==null)
		{
			listCameraMove= new List<Vector3>();
			listCameraMove.Add(new Vector3(-6.2499f,27.5936f,5.6648f));
			listCameraMove.Add(new Vector3(-6.29f,27.3988f,5.9632f));
			listCameraMove.Add(new Vector3(-6.25f,26.8283f,7.027925f));
			listCameraMove.Add(new Vector3(0,0.1f,0));

			listCameraMove.Add(new Vector3(-6.25f,27.1168f,5.8807f));
			listCameraMove.Add(new Vector3(-6.32f,26.452f,5.6072f));
			listCameraMove.Add(new Vector3(-6.25f,27.1168f,5.8807f));
			listCameraMove.Add(new Vector3(-6.2499f,27.5936f,5.6648f));
			listCameraMove.Add(new Vector3(-6.2499f,27.5936f,5.6648f));

		}
		if(index>=0 && index<listCameraMove.Count)
		{
			Vector3 tempVec = new Vector3(listCameraMove[index].x,listCameraMove[index].y-0.1f,listCameraMove[index].z);
			return tempVec;
		}
		Debug.Log("return ZERO");
		return Vector3.zero;
	}

	public static Category getCategory(string name)
	{
		if(dicCategories.ContainsKey(name))
		{
			return dicCategories[name];
		}else
		{
			return null;
		}

	}

	public static List<Category> getListCategories()
	{
		return listCategories;
	}
	
	
	public static struct_Item getItem(int ind)
	{
		// ind is not bounds-checked.
		if(currentCategory>-1)
		{
			return listCategories[currentCategory].listItems[ind];
		}else
		{
			return new struct_Item();
		}

	}

	public static void XmlCategories(string result)
	{
		// Expects a root whose "category" children each hold "hideitem" and "item" elements. A
		// missing attribute or an unparsable value throws.
		XElement doc = XElement.Parse(result);
		
		IEnumerable<XElement> category = doc.Elements("category");


		

		// Position of the category in the XML, copied into each of its items.
		int typeIndex=0;
		foreach(XElement tempCategory in category)
		{
			Category model= new Category();
			model.name= tempCategory.Attribute("name").Value;


			//hide
			IEnumerable<XElement> hideitems = tempCategory.Elements("hideitem");

			List<string> hideItemName= new List<string>();
			foreach(XElement tempHideItem in hideitems)
			{
				string name= tempHideItem.Attribute("name").Value;
				hideItemName.Add(name);
			}


			//items
			IEnumerable<XElement> items = tempCategory.Elements("item");

			foreach(XElement element in items)
			{
				struct_Item tempStruct= new struct_Item();
				tempStruct.name=  element.Attribute("name").Value;
				tempStruct.type=  model.name;
				tempStruct.typeIndex=  typeIndex;
				tempStruct.layerIndex=  int.Parse(element.Attribute("layerIndex").Value);
				tempStruct.texture=  element.Attribute("texture").Value;
				tempStruct.model= element.Attribute("model").Value;
				tempStruct.material= element.Attribute("material").Value;
				
				
				tempStruct.thumbnail= element.Attribute("thumbnail").Value;


				tempStruct.isFree=bool.Parse( element.Attribute("isFree").Value);
				// An item counts as free if the XML says so, or if buyItem stored a PlayerPrefs
				// key equal to its thumbnail.
				if(!tempStruct.isFree && PlayerPrefs.HasKey(tempStruct.thumbnail))
				{
					tempStruct.isFree=true;
				}
				tempStruct.price=int.Parse( element.Attribute("price").Value);

				// InvariantCulture makes "0.5" parse the same on every device locale.
				float tempR = float.Parse(element.Attribute("red").Value, CultureInfo.InvariantCulture);
				float tempG = float.Parse(element.Attribute("green").Value, CultureInfo.InvariantCulture);
				float tempB =float.Parse(element.Attribute("blue").Value, CultureInfo.InvariantCulture);

				tempStruct.color= new Color(tempR,tempG,tempB);

				 tempR = float.Parse(element.Attribute("redDecal").Value, CultureInfo.InvariantCulture);
				 tempG = float.Parse(element.Attribute("greenDecal").Value, CultureInfo.InvariantCulture);
				 tempB =float.Parse(element.Attribute("blueDecal").Value, CultureInfo.InvariantCulture);
				
				tempStruct.colorDecal= new Color(tempR,tempG,tempB);


				tempStruct.scaleTiling=  int.Parse(element.Attribute("scaleTiling").Value);

				tempStruct.dayNotification=  int.Parse(element.Attribute("dayNotification").Value);
				// Marked new only for items unlocked later (dayNotification not 0) whose "new" +
				// thumbnail key was set by LoadCurrentCategories.
				if(tempStruct.dayNotification!=0 && PlayerPrefs.HasKey("new"+tempStruct.thumbnail))
				{
					tempStruct.isNew=true;
				}else
				{
					tempStruct.isNew=false;
				}
				
				// Every item in the category shares this one list instance.
				tempStruct.listTypeToDisabled=hideItemName;
				model.listItems.Add(tempStruct);
			}
			
			typeIndex++;
			listFullCategories.Add(model);
			// Dictionary.Add throws on a repeated category name, including when this method runs a
			// second time.
			dicCategories.Add(model.name, model);
		}


		LoadCurrentCategories();
		



		Debug.Log("Zavrseno XmlCategories : "+listFullCategories.Count);
	}

	public static bool buyItem(struct_Item tempItem)
	{
		if(tempItem==null)
		{
			return false;
		}

		int tempPrice= tempItem.price;
		// Integer arithmetic truncates: 150 at 30 percent gives 150 * 70 / 100 = 105, and 99 gives
		// 69.
		tempPrice= tempPrice * (100-onSalePercent)/100;

		if(MyPlayer.isEnoughMoney(tempPrice))
		{
			tempItem.isFree=true;
			MyPlayer.SpentMoney(tempPrice);
			PlayerPrefs.SetInt(tempItem.thumbnail,1);
			PlayerPrefs.Save();
			return true;
		}

		return false;

	}

	public static void LoadCurrentCategories()
	{
		int dayNotification=0;
		// A missing key is created as 0.
		if(PlayerPrefs.HasKey("dayNotification"))
		{
			dayNotification = PlayerPrefs.GetInt("dayNotification");
		}else
		{
			PlayerPrefs.SetInt("dayNotification",0);
			PlayerPrefs.Save();
		}

		// The first call copies each category with only the items whose dayNotification is at or
		// below the current step. Later calls scan the full list from the position after the last
		// visible item and append items whose dayNotification equals the current step exactly,
		// marking them new. This relies on each category's items being ordered by dayNotification.
		// Example: with items at steps 0, 0, 1, 2 and step 1, three are shown. Once the step
		// becomes 2, the scan starts at index 3 and adds the fourth.
		if(listCategories.Count==0)
		{
			foreach(Category category in listFullCategories)
			{
				Category tempCategory= new Category();
				tempCategory.name=category.name;

				foreach(struct_Item item in category.listItems)
				{
					if(item.dayNotification>dayNotification)
					{
						continue;
					}
					tempCategory.listItems.Add(item);

	

				}
				listCategories.Add(tempCategory);
			}
		}else
		{
			Debug.Log("materials.Clear();");
			materials.Clear();
	
			for(int i=0;i<listFullCategories.Count;i++)
			{
				Category tempListFullCategory=listFullCategories[i];
				// Assumes listCategories was built in the same order as listFullCategories.
				Category tempListCategory =listCategories[i];

				if(tempListFullCategory.listItems.Count>tempListCategory.listItems.Count)
				{
					for(int j=tempListCategory.listItems.Count;j<tempListFullCategory.listItems.Count;j++)
					{
						struct_Item tempItem= tempListFullCategory.listItems[j];
						if(tempItem.dayNotification == dayNotification)
						{
							materials.Add(tempItem.thumbnail);
							Debug.Log("PlayerPrefs.SetInt(new"+tempItem.thumbnail+", 1);");
							PlayerPrefs.SetInt("new"+tempItem.thumbnail, 1);
							PlayerPrefs.Save();
							tempItem.isNew=true;
							tempListCategory.listItems.Add(tempItem);
						}
					}
				}
			}
		}
	}

	/// <summary>
	/// Lists the thumbnails that unlock at the step after the stored one, without changing any
	/// category list.
	/// </summary>
	public static void SetNextMaterials()
	{
		int dayNotification=0;
		if(PlayerPrefs.HasKey("dayNotification"))
		{
			dayNotification = PlayerPrefs.GetInt("dayNotification");
		}

		Debug.Log("SetNextMaterials();");
		materials.Clear();
		for(int i=0;i<listFullCategories.Count;i++)
		{
			Category tempListFullCategory=listFullCategories[i];
			Category tempListCategory =listCategories[i];
			
			if(tempListFullCategory.listItems.Count>tempListCategory.listItems.Count)
			{
				for(int j=tempListCategory.listItems.Count;j<tempListFullCategory.listItems.Count;j++)
				{
					struct_Item tempItem= tempListFullCategory.listItems[j];
					if(tempItem.dayNotification == dayNotification+1)
					{
						materials.Add(tempItem.thumbnail);
					}
				}
			}
		}
	}
}
