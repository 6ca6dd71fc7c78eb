/*
 * Makes text that matches fixed patterns clickable and colours it. A click on a match opens the
 * profile for that string through TwiineManager.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using fentaNor;

public class PostText : MonoBehaviour
{
    public ClickableText _ctext;
    public List<string> FixedRegexTwiineID = new List<string>();
    Color tagColor = new Color(139 / 255f, 196 / 255f, 189 / 255f);

    private void Start()
    {

        // Start appends "New" after any entries set in the inspector, and every entry in the list
        // is then registered.
        FixedRegexTwiineID.Add("New");

        for (int i = 0; i < FixedRegexTwiineID.Count; i++)
        {
            // The lambda passes the string that ClickableText reports for the click on to
            // CreateLink.
            _ctext.SetClickableByRegex(FixedRegexTwiineID[i], tagColor, id => CreateLink(id));
        }
    }

    void CreateLink(string id)
    {
        SingletonMonoBehaviour<TwiineManager>.Instance.ShowProfileByAccountID(id);
    }

}
