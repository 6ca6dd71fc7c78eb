/*
 * ChangeImage copies sprites from the three Deck image arrays onto the card images found under
 * Deck at DeckSnap/Containt/DeckN/CardM. It then sets each DeckName text from
 * DormUnitEditor.unitName at the same index.
 */
using UnityEngine;
using UnityEngine.UI;

public class StudioUnitSelect : MonoBehaviour
{
    public GameObject Deck;

    public UnityEngine.UI.Image[] Deck1 = new UnityEngine.UI.Image[5];
    public UnityEngine.UI.Image[] Deck2 = new UnityEngine.UI.Image[5];
    public UnityEngine.UI.Image[] Deck3 = new UnityEngine.UI.Image[5];
    public UnityEngine.UI.Text[] DeckName = new UnityEngine.UI.Text[5];

    public UnitEditor DormUnitEditor;
    public void ChangeImage()
    {
        for (int i = 0; i < Deck1.Length; i++)
        {
            // i + 1 gives Card1 to Card5. The loop is bounded by Deck1.Length, so Deck2 and Deck3
            // need at least as many entries. A missing path makes Find return null and
            // GetComponent throw.
            Deck.transform.Find("DeckSnap/Containt/Deck1/Card"+ (i+1).ToString()).GetComponent<UnityEngine.UI.Image>().sprite = Deck1[i].sprite;
            Deck.transform.Find("DeckSnap/Containt/Deck2/Card"+ (i+1).ToString()).GetComponent<UnityEngine.UI.Image>().sprite = Deck2[i].sprite;
            Deck.transform.Find("DeckSnap/Containt/Deck3/Card"+ (i+1).ToString()).GetComponent<UnityEngine.UI.Image>().sprite = Deck3[i].sprite;
        }
        for(int i = 0; i < DeckName.Length; i++)
        {
            // unitName must have at least as many entries as DeckName.
            DeckName[i].text = DormUnitEditor.unitName[i];
        }
    }
}
