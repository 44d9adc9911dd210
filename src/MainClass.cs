using UnityEngine;
using System.IO;

/// <summary>
/// The room's controller on "Main Camera": it loads the catalogue, the player and the outfit, opens
/// the categories tapped, dresses the doll and opens the coin shop and the gifts popup.
/// </summary>
public class MainClass : MonoBehaviour
{
	private string clickedItem;
	private HorizontalMultyScroll scroll;
	private GameObject devojka;

	void Start()
	{
		MyPlayer.SetPlayer();
		HidePartOfGirl.XmlModelsPart(Resources.Load("XML/ModelsPart").ToString());
		Parser.XmlCategories(Resources.Load("XML/Categories").ToString());

		// The outfit saved by Parser.SaveListItem; on a first start the shipped one.
		string filePath = Path.Combine(Application.persistentDataPath, "DressedItem.txt");
		if(File.Exists(filePath))
		{
			Parser.LoadListItem(File.ReadAllText(filePath));
		}
		else
		{
			Parser.LoadListItem(Resources.Load("XML/DressedItem").ToString());
		}

		devojka = GameObject.Find(HidePartOfGirl.imeObjektaDevojke);
		foreach(struct_ItemDressed dressed in Parser.listItemDressed)
		{
			if(dressed.itemName != string.Empty)
			{
				pokazi(nadjiPredmet(dressed.category, dressed.itemName));
			}
		}

		scroll = GameObject.Find("scroll_Camera").GetComponent<HorizontalMultyScroll>();
		HorizontalMultyScroll.OnClicked += itemClicked;

		// The item strip has built its items in its own Start, which the scene runs first; the
		// first category is open before an unlock due at start reopens it (ResetCategory).
		otvoriKategoriju(0);
	}

	void Update()
	{
		if(Input.GetMouseButtonDown(0))
		{
			clickedItem = RaycastFunction(Input.mousePosition);
		}
		else if(Input.GetMouseButtonUp(0))
		{
			// As in Intro, a tap counts only if press and release hit the same button.
			if(clickedItem == RaycastFunction(Input.mousePosition))
			{
				int kategorija = Parser.getListCategories().FindIndex(x => x.name == clickedItem);
				if(kategorija > -1)
				{
					otvoriKategoriju(kategorija);
				}
			}
		}
	}

	string RaycastFunction(Vector3 vector)
	{
		Ray ray = GetComponent<Camera>().ScreenPointToRay(vector);
		RaycastHit hit;
		if(Physics.Raycast(ray, out hit, 500))
		{
			return hit.collider.name;
		}
		return string.Empty;
	}

	void otvoriKategoriju(int kategorija)
	{
		Parser.currentCategory = kategorija;
		scroll.StartCoroutine("setScroll", Parser.getListCategories()[kategorija].listItems.Count);
		GetComponent<RotateGirl>().Target = Parser.getCameraVector(kategorija);
		SoundManager.PlayCategory();
	}

	/// <summary>
	/// A free or owned item goes on the doll; a priced one shows BUY on its place in the strip.
	/// </summary>
	void itemClicked(int index)
	{
		struct_Item item = Parser.getItem(index);
		if(item.isFree)
		{
			SoundManager.PlayThumbnail();
			itemClecked(index);
			return;
		}
		foreach(GameObject kolona in scroll.listScrollsGameObject)
		{
			for(int i = 0; i < kolona.transform.childCount; i++)
			{
				QuadItem quad = kolona.transform.GetChild(i).GetComponent<QuadItem>();
				if(quad.gameObject.activeSelf && quad.Index == index)
				{
					quad.showBuyButton(item);
				}
			}
		}
	}

	/// <summary>
	/// Puts the item on: what was worn in its category and in the categories it hides comes off,
	/// and the outfit is saved.
	/// </summary>
	public void itemClecked(int index)
	{
		struct_Item item = Parser.getItem(index);
		skini(item.typeIndex);
		pokazi(item);
		foreach(string tip in item.listTypeToDisabled)
		{
			skini(Parser.getListCategories().FindIndex(x => x.name == tip));
		}
		Parser.AddListItem(item.name, item.typeIndex, item.typeIndex);
	}

	struct_Item nadjiPredmet(int kategorija, string ime)
	{
		return Parser.getCategory(Parser.getListCategories()[kategorija].name).listItems.Find(x => x.name == ime);
	}

	void pokazi(struct_Item item)
	{
		GameObject model = devojka.transform.FindChild(item.model).gameObject;
		model.SetActive(true);
		model.GetComponent<Renderer>().material.color = item.color;
		HidePartOfGirl.Disable(item.model);
	}

	void skini(int kategorija)
	{
		string ime = Parser.listItemDressed[kategorija].itemName;
		if(ime == string.Empty)
		{
			return;
		}
		struct_Item item = nadjiPredmet(kategorija, ime);
		devojka.transform.FindChild(item.model).gameObject.SetActive(false);
		HidePartOfGirl.Enable(item.model);
		Parser.AddListItem(string.Empty, kategorija, kategorija);
	}

	/// <summary>
	/// Opens (true) or closes (false) the coin shop panel; its own events then allow or block taps.
	/// </summary>
	public void showInApp(bool otvori)
	{
		Animation animacija = ((InApp1)FindObjectOfType(typeof(InApp1))).GetComponent<Animation>();
		animacija["Inapp izlazi"].normalizedTime = otvori ? 0f : 0.9999f;
		animacija["Inapp izlazi"].speed = otvori ? 1 : -1;
		animacija.Play("Inapp izlazi");
	}

	/// <summary>
	/// Opens the current category again with the items just unlocked and shows them in the gifts
	/// popup.
	/// </summary>
	public void ResetCategory()
	{
		otvoriKategoriju(Parser.currentCategory);
		Pokloni pokloni = (Pokloni)FindObjectOfType(typeof(Pokloni));
		pokloni.setMaterials();
		pokloni.GetComponent<Animation>()["Inapp izlazi"].normalizedTime = 0f;
		pokloni.GetComponent<Animation>()["Inapp izlazi"].speed = 1;
		pokloni.GetComponent<Animation>().Play("Inapp izlazi");
	}
}
