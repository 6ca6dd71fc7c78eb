using System;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

/// <summary>
/// A text whose parts that match a pattern are links: they take the link colour, and a tap on the
/// text opens the first link it holds (there are no glyph positions here to tell the links apart).
/// </summary>
[RequireComponent(typeof(Text))]
public class ClickableText : MonoBehaviour, IPointerUpHandler
{
    private readonly List<KeyValuePair<Regex, Action<string>>> links = new List<KeyValuePair<Regex, Action<string>>>();

    public void SetClickableByRegex(string pattern, Color color, Action<string> onClick)
    {
        var regex = new Regex(pattern);
        links.Add(new KeyValuePair<Regex, Action<string>>(regex, onClick));
        Text text = GetComponent<Text>();
        string hex = ((int)(color.r * 255)).ToString("X2") + ((int)(color.g * 255)).ToString("X2") + ((int)(color.b * 255)).ToString("X2");
        text.text = regex.Replace(text.text, m => "<color=#" + hex + ">" + m.Value + "</color>");
    }

    public void OnPointerUp(PointerEventData eventData)
    {
        string text = GetComponent<Text>().text;
        foreach (var link in links)
        {
            Match m = link.Key.Match(text);
            if (m.Success)
            {
                link.Value(m.Value);
                return;
            }
        }
    }
}
