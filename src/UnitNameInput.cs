/*
 * Edits the names of eleven units in an InputField and writes accepted names to UnitEditor, then
 * calls SaveUnitChange. GetUnitName must run first, since it loads the names and is the only place
 * the InputField is fetched.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Text.RegularExpressions;

public class UnitNameInput : MonoBehaviour {

	public UnitEditor _UnitEditor;

	private InputField inputfield;
	private Text text;
	private int unitNo;
	private string[] unitName = new string[11];
	
	// Use this for initialization
	private void Start () 
	{
		unitNo = 0;
	}

	public void EndEdit()
	{
		string temp; 

        // Input of 11 or more characters is cut to its first 10.
        temp = inputfield.text.Length < 11 ? inputfield.text : inputfield.text.Substring(0, 10);
        string str = Regex.Match(temp, @"\s+").Value;

        // An empty or all-whitespace name brings back the stored one. The first whitespace run
        // only equals the whole text when nothing else is there.
        if (temp.Length == str.Length || temp.Length == 0)
		{
            inputfield.text = unitName[unitNo];
		}
		else
		{
            inputfield.text = temp;
            unitName[unitNo] = temp;
            _UnitEditor.unitName[unitNo] = unitName[unitNo];
            _UnitEditor.SaveUnitChange();
		}
   inputfield.enabled = false;
    }

   public void ChangeInputText()
    {
        if(_UnitEditor.currentUnitType == 2)
        {
            unitNo = 10;
        }
        else
        {
            // Types 0 and 1 hold five units each, so type 1, unit 3 maps to slot 8. Type 2 has
            // only slot 10.
            unitNo = _UnitEditor.currentUnitType * 5 + _UnitEditor.currentUnitNo;
        } 

        if (unitName[unitNo] == string.Empty || unitName[unitNo] == null)
            inputfield.text = string.Empty;
        else
            inputfield.text = unitName[unitNo];
    }

    public void GetUnitName()
    {
        if (inputfield == null)
        {
            inputfield = GetComponent<InputField>();
        }
        _UnitEditor.GetUnitNames();
        for (int i = 0; i < 11; i++)
        {
            unitName[i] = _UnitEditor.unitName[i];
            ChangeInputText();
        }
    }
}
