/*
 * Opens unit card selection: it shows the listed objects, disables the confirm button, prepares
 * the editor's selection, sets bonus visibility and refreshes the list with mode 5.
 */
using UnityEngine;
using UnityEngine.UI;

public class StudioUnitSelectButton : MonoBehaviour
{
    public CardListDirector _CardListDirector;
    public UnitEditor _UnitEditor;
    public GameObject[] appear;
    public Button SelectAllOKButton;
    
    public void onClick(){
        foreach (GameObject a in appear) {
                a.SetActive(true);
        }
        SelectAllOKButton.interactable = false;
        // For unit type 1, the temporary CID and UID lists are emptied before
        // PreUnitCardSelectAll, so the selection starts blank.
        if (_UnitEditor.currentUnitType == 1) {
            _UnitEditor.TempSelectedCIDs.Clear();
            _UnitEditor.TempSelectedUIDs.Clear(); 
        }
        _UnitEditor.PreUnitCardSelectAll();
        if (_UnitEditor.eventHeld)
        {
            if (_UnitEditor.inRegularStudio)
            {
                _CardListDirector.HideBonus();
            }
            else
            {
                _CardListDirector.ShowBonusAgain();
            }
        }
        _CardListDirector.CardListUpdate(5);
    }
}
