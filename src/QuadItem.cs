/*
 * Shows one shop tile: setting Index loads that item's thumbnail material, price labels and new
 * badge, and a two-tap flow buys it. The first tap shows this tile's buy button after hiding the
 * buy button on every tile; a tap while it is shown tries the purchase.
 */
using UnityEngine;

public class QuadItem : MonoBehaviour {
	private int index;
	
	private struct_Item myItem;
	
	private GameObject cenaSpustena;
	private GameObject cena;
	private GameObject buy;
	private GameObject buyPartikli;
	private GameObject newBedz;
	
	private struct_Item currentItem;
	
	public int Index{
		get { return index; } 
		set { index = value;
			myItem = Parser.getItem(index);
			if(myItem.thumbnail != null) {
				// The material is loaded by thumbnail name minus its last four characters, e.g.
				// "shirt.png" gives "ThumbMaterial/shirt"; with a null thumbnail nothing else on
				// the tile changes.
				Material helpMaterial =  Resources.Load<Material>("ThumbMaterial/" + myItem.thumbnail.Substring(0, myItem.thumbnail.Length-4));
				gameObject.GetComponent<Renderer>().material =helpMaterial;	
				
				cena.SetActive(false);
				cenaSpustena.SetActive(false);

				buy.GetComponent<Renderer>().enabled=false;
				buy.transform.GetChild(0).GetComponent<Renderer>().enabled=false;
				if(!myItem.isFree)
				{
					int helpCena = myItem.price;
					cenaSpustena.SetActive(true);
					((TextMesh) cena.GetComponent("TextMesh")).text = helpCena.ToString();
					// The struck label shows the full price only during a sale; the other shows
					// the price cut by integer percent, e.g. 200 at 25 percent off gives 150.
					if(Parser.onSalePercent != 0)
					{
						helpCena=(helpCena*(100-Parser.onSalePercent)/100);
						cena.SetActive(true);
					}
					((TextMesh) cenaSpustena.GetComponent("TextMesh")).text = helpCena.ToString();
				}
				
				if(myItem.isNew) 
				{
					newBedz.SetActive(true);
				}
				else 
				{
					newBedz.SetActive(false); 
				}
			} 
		}
	}

	void Awake () 
	{
		// Children are cached by name here and the Index setter uses all of them, so Index works
		// only after Awake.
		cenaSpustena = gameObject.transform.FindChild("Cena spustena").gameObject;
		cena = gameObject.transform.FindChild("Cena").gameObject;
		buy = gameObject.transform.FindChild("BUY").gameObject;
		buyPartikli = gameObject.transform.FindChild("coins buy").gameObject;
		newBedz = gameObject.transform.FindChild("Kartica pokloni_1").gameObject;
	}


	// Use this for initialization
	void Start () 
	{
	}
	
	// Update is called once per frame
	void Update () {
	
	}
	
	public void showBuyButton(struct_Item tempItem)
	{
		
		if(tempItem.isNew) 
		{
			tempItem.isNew = false;
			newBedz.SetActive(false); 
			// Seeing the item clears its new flag for good by deleting its saved key.
			PlayerPrefs.DeleteKey("new"+tempItem.thumbnail);
			PlayerPrefs.Save();
		}
		
		currentItem = tempItem;
		// A tap while the button is already shown is taken as the purchase.
		if(buy.GetComponent<Renderer>().enabled)
		{
			KliknutAnimacijaGotova();
		}
		else
		{
			GameObject.Find("scroll_Camera").GetComponent<HorizontalMultyScroll>().resetBuyRendererInScrolls();

			buy.GetComponent<Renderer>().enabled=true;

			buy.GetComponent<Animation>().Play("BUY izlazi");
			//Sound	
			SoundManager.PlayClick();
		}
	}

	public void KliknutAnimacijaGotova(){
		// On success MainClass gets the index, prices hide and the button's hide animation plays;
		// on failure the in-app screen opens.
		if(Parser.buyItem(currentItem)){
			Debug.Log("Kupio si !!!!");
			GameObject.Find("Main Camera").GetComponent<MainClass>().itemClecked(index);
		
			cena.SetActive(false);
			cenaSpustena.SetActive(false);

			buy.GetComponent<Animation>().Play("Buy se sklanja");
			buyPartikli.GetComponent<ParticleSystem>().Emit(30);
			// Sound
			SoundManager.PlayBuy();
		} else {
			GameObject.Find("Main Camera").GetComponent<MainClass>().showInApp(true);
			SoundManager.PlayClick();
		}
	}
	
	public void resetBuy()
	{
		if(buy.GetComponent<Renderer>().enabled)
		{
			buy.GetComponent<Animation>().Play("Buy se sklanja");
		}
	}
	
	public void setFont(Font font)
	{
		buy.transform.GetChild(0).GetComponent<TextMesh>().font = font;
		buy.transform.GetChild(0).GetComponent<Renderer>().material =font.material;
		buy.transform.GetChild(0).GetComponent<TextMesh>().text = LanguageManager.buy;
		buy.transform.GetChild(0).GetComponent<TextMesh>().characterSize = 0.01f;
		setFontSize();
	}
	
	public void setFontSize()
	{
		// The size is fitted only while the tile is active.
		if(buy.transform.parent.gameObject.activeSelf)
		{
			buy.transform.GetChild(0).GetComponent<TextMesh>().AdjustFontSize(true,true);
		}
	}
}
