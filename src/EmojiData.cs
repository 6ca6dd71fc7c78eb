/*
 * Asset, creatable from the editor's Create menu, holding a list of EmojiSprites entries.
 */
using System.Collections.Generic;
using UnityEngine;

[CreateAssetMenu(fileName = "EmojiData", menuName = "CreateEmojiData", order = 100)]
public class EmojiData : ScriptableObject
{
    public List<EmojiSprites> datas = new List<EmojiSprites>();
}
