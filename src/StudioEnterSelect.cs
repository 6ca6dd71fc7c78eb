/*
 * Sets the unit editor's current unit type, then reloads the unit name for that type.
 */
using Data;
using UnityEngine;

public class StudioEnterSelect : MonoBehaviour
{
    public UnitNameInput _unitNameInput;
    public UnitEditor _unitEditor;

    public void ResetInputText(int currentType)
    {
        _unitEditor.currentUnitType = currentType;
        _unitNameInput.GetUnitName();
    }
    
}
