/*
 * Drives a popup with three item thumbnails and two text lines, opened and closed by playing one
 * animation clip forward or backward. Start finds the child objects and fills the static listItem
 * with the three items in order. OpenEvent acts only after the clip was played in reverse: it asks
 * Parser for the next batch of material names and, if there is one, loads three thumbnails from
 * Resources and plays the clip forward. Once a batch is shown the sat renderer stays enabled, and
 * later OpenEvent calls after a close only clear Parser.isInterfaceBusy.
 */
using UnityEngine;
using System.Collections.Generic;

public class Pokloni : MonoBehaviour
{

    void Start()
    {
        // Each child must exist under its exact name; a missing one makes FindChild return null
        // and the .gameObject access throw.
        item1 = gameObject.transform.FindChild("Item1").gameObject;
        item2 = gameObject.transform.FindChild("Item2").gameObject;
        item3 = gameObject.transform.FindChild("Item3").gameObject;

        sat = gameObject.transform.FindChild("Kartica pokloni_0").gameObject;
        textGore = gameObject.transform.FindChild("textGore").gameObject;
        textDole = gameObject.transform.FindChild("textDole").gameObject;

        // setMaterials fills indices 0–2, so the items must be added in this order. The list is
        // static, so a popup started again drops the items of the one before.
        listItem.Clear();
        listItem.Add(item1);
        listItem.Add(item2);
        listItem.Add(item3);
    }
    // Ovde se stavlja popup koji sadrzi 3 itema, svaki item moze open i close.
    public void OpenEvent()
    {
        // Zbog resetovanja animacije sve animacije se prvo stope i aktiviraju se sa time 
        if (gameObject.GetComponent<Animation>()["Inapp izlazi"].speed == -1 && !sat.GetComponent<Renderer>().enabled)
        {
            // Speed -1 means the last play was the reverse close from ClosePokloni; while the clip
            // still has its default speed of 1, neither branch runs. The clip is stopped and
            // rewound to 0 before playing forward so it starts from the beginning.
            if (setNextMaterials())
            {
                SoundManager.PlayPopout();
                gameObject.GetComponent<Animation>().Stop("Inapp izlazi");
                gameObject.GetComponent<Animation>()["Inapp izlazi"].normalizedTime = 0.0f;
                gameObject.GetComponent<Animation>()["Inapp izlazi"].speed = 1;
                gameObject.GetComponent<Animation>().Play("Inapp izlazi");
            }
        }
        else if (gameObject.GetComponent<Animation>()["Inapp izlazi"].speed == -1 && sat.GetComponent<Renderer>().enabled)
        {
            // A batch is already on show, so opening is skipped and only the shared busy flag is
            // released.
            Parser.isInterfaceBusy = false;
        }
    }
    public void CloseEvent()
    {
    }
    public void ClosePokloni()
    {
        SoundManager.PlayClick();
        // Starting at 0.99999 with speed -1 plays the clip backward from its end; OpenEvent later
        // checks for that negative speed.
        gameObject.GetComponent<Animation>()["Inapp izlazi"].normalizedTime = 0.99999f;
        gameObject.GetComponent<Animation>()["Inapp izlazi"].speed = -1;
        gameObject.GetComponent<Animation>().Play("Inapp izlazi");
    }
    public void setFont(Font font)
    {
        // A text mesh renders with its font's material, so the renderer material is swapped
        // together with the font.
        textGore.TextMesh().font = font;
        textGore.GetComponent<Renderer>().material = font.material;
        textDole.TextMesh().font = font;
        textDole.GetComponent<Renderer>().material = font.material;
    }
    public void setMaterials()
    {
        sat.GetComponent<Renderer>().enabled = false;
        textGore.GetComponent<TextMesh>().text = LanguageManager.greatNewItems;
        textDole.GetComponent<TextMesh>().text = string.Empty;

        textGore.TextMesh().characterSize = 0.01f;
        textGore.TextMesh().AdjustFontSize(true, true);
        textDole.TextMesh().characterSize = 0.01f;
        textDole.TextMesh().AdjustFontSize(true, true);
        // OObrada za trenutne 3 tipa dodavanja datog interfejsa /////////////////////////////////////////////
        Debug.Log("setMaterials()    : " + Parser.materials.Count);
        // Reads exactly indices 0–2 of Parser.materials and listItem, so both need at least three
        // entries. Each name loses its last four characters before loading, e.g. "ring.png" loads
        // ThumbMaterial/ring; a failed load yields null through the as cast.
        for (int i = 0; i < 3; i++)
        {
            string ime = Parser.materials[i];
            Material na=Resources.Load("ThumbMaterial/" + ime.Substring(0, ime.Length - 4), typeof(Material)) as Material;
            listItem[i].GetComponent<Renderer>().material =na;
        }
    }
    public bool setNextMaterials()
    {
        // Advances Parser to its next batch first; an empty list returns false, so OpenEvent plays
        // nothing.
        Parser.SetNextMaterials();

        if (Parser.materials.Count > 0)
        {
            setMaterials();

        }
        else
        {
            Debug.Log("11111111111111111111111   if(Parser.materials.Count = " + Parser.materials.Count);
            return false;
        }
        // Runs after setMaterials, so its placeholder texts are replaced at once and sat is
        // enabled again; that enabled renderer makes later OpenEvent calls skip.
        sat.GetComponent<Renderer>().enabled = true;
        textGore.GetComponent<TextMesh>().text = LanguageManager.moreItems;
        textDole.GetComponent<TextMesh>().text = LanguageManager.coming + " ....";
        textGore.TextMesh().characterSize = 0.01f;

        textGore.TextMesh().AdjustFontSize(true, true);
        textDole.TextMesh().characterSize = 0.01f;
        textDole.TextMesh().AdjustFontSize(true, true);
        return true;
    }


    #region Variables
    GameObject item1;
    GameObject item2;
    GameObject item3;
    GameObject sat;
    GameObject textGore;
    GameObject textDole;
    /// <summary>
    /// Static, so every instance shares one list, and each Start clears it.
    /// </summary>
    static public List<GameObject> listItem = new List<GameObject>();
    #endregion
}
