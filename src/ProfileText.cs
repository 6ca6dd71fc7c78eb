/*
 * Registers the same clickable patterns and colour as PostText on profile text. Its click handler
 * is empty, so matches are coloured but clicking them does nothing.
 */
using System.Collections.Generic;

using UnityEngine;
using UnityEngine.UI;

public class ProfileText : MonoBehaviour
{
    public ClickableText _ctext;
    public List<string> FixedRegexTwiineID = new List<string>();
    Color tagColor = new Color(139 / 255f, 196 / 255f, 189 / 255f);

    void Start()
    {

        // "New" is appended after any entries set in the inspector.
        FixedRegexTwiineID.Add("New");

        for (int i = 0; i < FixedRegexTwiineID.Count; i++)
        {
            _ctext.SetClickableByRegex(FixedRegexTwiineID[i], tagColor, id => CreateLink(id));
        }
    }

    /// <summary>
    /// Receives each click on a matched string and discards it.
    /// </summary>
    void CreateLink(string id)
    {
    }
}
