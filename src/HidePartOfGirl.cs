/*
 * Shows and hides named child parts of one body object by reference counting. XmlModelsPart maps
 * each model name to the parts it hides. Disable and Enable add or subtract one on the hide
 * counter of each of those parts, then checkAtiveSet activates a part only while its counter is
 * zero, so several models can hide the same part at once. The part cache and the body lookup are
 * built lazily on first use, and all of this state is static and shared.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Xml.Linq;

public class PartGirl
{
	public GameObject gameObject;
	public string name;
	public int numOfHide;

	public PartGirl()
	{
		name = string.Empty;
		numOfHide = 0;
	}
}

public class HidePartOfGirl : MonoBehaviour 
{
	public static Dictionary<string, List<string>> dicModelsPart = new Dictionary<string, List<string>>();
	public static string imeObjektaDevojke = "Devojka_Telo_Smooth_Renamed";
	public static GameObject bodyGirl;
	public static Dictionary<string, PartGirl> dicPartsGirl;

	static string[] arrPartsName = new string[]{"Glava",
		"Lakat_Levo",
		"Noga_Stopalo_Levo",
		"Podlaktica_Levo_C",
		"Podlaktica_Levo_B",
		"Podlaktica_Levo_A",
		"Saka_Levo",
		"Noga_Koleno_Levo",
		"Noga_List_Levo",
		"Noga_Clanak_Levo",
		"Rame_Vrat_Levo",
		"Rame_Grudi_Levo",
		"Rame_Levo",
		"Noga_Prepone_Levo",
		"Noga_Butina_Levo_Gore",
		"Noga_Butina_Levo_Dole",
		"Nadlaktica_Levo_B",
		"Nadlaktica_Levo_A",
		"Lakat_Desno",
		"Noga_Stopalo_Desno",
		"Podlaktica_Desno_C",
		"Podlaktica_Desno_B",
		"Podlaktica_Desno_A",
		"Saka_Desno",
		"Noga_Koleno_Desno",
		"Noga_List_Desno",
		"Noga_Clanak_Desno",
		"Rame_Vrat_Desno",
		"Rame_Grudi_Desno",
		"Rame_Desno",
		"Noga_Prepone_Desno",
		"Noga_Butina_Desno_Gore",
		"Noga_Butina_Desno_Dole",
		"Nadlaktica_Desno_B",
		"Nadlaktica_Desno_A",
		"Kukovi_Guza",
		"Stomak_Ledja_Dole",
		"Stomak_Ledja_Gore",
		"Grudi_Ledja_Dole",
		"Grudi_Ledja_Vrat",
		"Ledja",
		"Grudi_Gore",
		"Grudi_Ledja_Gore",
		"Pazuh_Levo",
		"Pazuh_Desno"
	};

	public static void Disable(string name)
	{
		setActivePartForModel(name, 1);
	}

	public static void Enable(string name)
	{
		setActivePartForModel(name, -1);
	}

	/// <summary>
	/// Example: Disable on models A and B that both list Glava gives Glava a count of 2. Enable on
	/// A leaves 1, so it stays hidden, and only Enable on B brings it to 0 and shows it. Unknown
	/// model names are logged and change nothing.
	/// </summary>
	static void setActivePartForModel(string name, int active)
	{
		List<string> list = getListOfModelsPart(name);
		if(list != null)
		{
			foreach(var item in list)
			{
				if(bodyGirl == null)
				{
					bodyGirl = GameObject.Find(imeObjektaDevojke).gameObject;
				}

				PartGirl partGirl = getPartGirl(item);
				partGirl.numOfHide += active;
			}
			checkAtiveSet();
		}
		else
		{
			Debug.Log("Ne postoji model sa ovim imenom " + name);
		}
	}

	/// <summary>
	/// Any nonzero count leaves the part inactive, including a negative one from an Enable without
	/// a matching Disable; names that didn't resolve are skipped.
	/// </summary>
	static void checkAtiveSet()
	{
		foreach(var item in arrPartsName)
		{
			PartGirl partGirl = getPartGirl(item);
			if(partGirl != null)
			{
				if(partGirl.numOfHide == 0)
				{
					partGirl.gameObject.SetActive(true);
				}
				else
				{
					partGirl.gameObject.SetActive(false);
				}
			}
		}
	}

	public static List<string> getListOfModelsPart(string model)
	{
		if(dicModelsPart.ContainsKey(model))
		{
			return dicModelsPart[model];
		}
		return null;
	}

	/// <summary>
	/// Reads model elements under the root, each with a name attribute and partToHide children
	/// whose name attributes become its list; a model named X with one partToHide named Glava maps
	/// X to a list holding Glava.
	/// </summary>
	public static void XmlModelsPart(string result)
	{
		XElement xmlModelis = XElement.Parse(result);
		IEnumerable<XElement> models = xmlModelis.Elements("model");
		foreach (XElement node in models)
		{
			string name = node.Attribute("name").Value;
			List<string> partsName = new List<string>();
			IEnumerable<XElement> parts = node.Elements("partToHide");
			foreach (XElement partNode in parts)
			{
				string nameParts = partNode.Attribute("name").Value;
				partsName.Add(nameParts);
			}
			// Dictionary.Add throws on a repeated model name, and that includes a second call with
			// the same XML.
			dicModelsPart.Add(name, partsName);
		}
		Debug.Log("Zavrsavamo XmlModelsPart");
	}

	static PartGirl getPartGirl(string name)
	{
		if(dicPartsGirl == null)
		{
			dicPartsGirl = new Dictionary<string, PartGirl>();
			foreach(var item in arrPartsName)
			{
				if(bodyGirl == null)
				{
					bodyGirl = GameObject.Find(imeObjektaDevojke);
				}

				// Only direct children named in arrPartsName are cached; missing ones are logged
				// and later resolve to null.
				Transform tempChild = bodyGirl.transform.FindChild(item);
				if(tempChild != null)
				{
					PartGirl partGirl = new PartGirl();
					partGirl.name = item;
					partGirl.gameObject = tempChild.gameObject;
					dicPartsGirl.Add(item, partGirl);
				}
				else
				{
					Debug.Log("Ne postoji tempChild ------ " + item);
				}
			}
		}

		if(dicPartsGirl.ContainsKey(name))
		{
			return dicPartsGirl[name];
		}
		return null;
	}
}
