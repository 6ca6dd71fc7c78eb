/*
 * Shows one profile field's value and forwards clicks, with the field's input type, to the profile
 * manager.
 */
using UnityEngine;
using UnityEngine.UI;
using Data;

public class ProfileChange : MonoBehaviour {
    [SerializeField]
    ProfileManager _profileManager;

    [SerializeField] Text _text;    //表示テキスト

    [SerializeField] ProfileManager.InputType _type;    //タイプ

    public void OnClick(){
        _profileManager.OnClickInputButton(_type);
    }

    public void SetText(string tex){
        Debug.Log(tex);
        _text.text = tex;
        
        if((_type == ProfileManager.InputType.FamilyName) || (_type == ProfileManager.InputType.FirstName)){
            // Name fields show at most five characters plus "...", so a seven-character name shows
            // its first five.
            if(tex.Length > 5)
                _text.text = tex.Substring(0,5) + "...";
        }
    }
}
