/*
 * Swaps door and button images to show pressed and released states, and enlarges the button
 * slightly when the pointer re-enters. On click, it hides one set of objects and shows another. j
 * records whether the button is held down, so that re-entering shows the pressed look again.
 */
using UnityEngine;
using DG.Tweening;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class DoorButton : MonoBehaviour
{
    public GameObject DoorClosed;
    public GameObject DoorOpen;
    public GameObject ButtonUnselected;
    public GameObject ButtonSelected;
    public GameObject[] disappear;
    public GameObject[] appear;
    public int disappearMax;
    public int appearMax;
    public Button button;
    int i;
    int j;
    Vector3 largeScale;
    Vector3 initScale;
    Sequence seq;

    // Start is called before the first frame update
    void Start()
    {
        // Gets the first Button on the assigned button's GameObject and wires its click to
        // OnClick.
        Button btn = button.GetComponent<Button> ();
        btn.onClick.AddListener(() => OnClick());
        j = 0;
        largeScale = new Vector3(1.02f, 1.02f, 1);
        initScale = new Vector3(1f, 1f, 1);

    }

    private void OnClick()
        {
            i = 0;
            // Only the first disappearMax entries are hidden, and likewise only the first
            // appearMax entries are shown below. Each count must not exceed its array length, and
            // zero does nothing.
            while (i <= disappearMax - 1){
                disappear[i].SetActive(false);
                i += 1;
            }
            i = 0;
            while (i <= appearMax - 1){
                appear[i].SetActive(true);
                i += 1;
            }
            Debug.Log("b");
            // Clearing the held state after a click keeps a later ReEnter from showing the pressed
            // images.
            j = 0;
        }

    public void PressDown(){
        DoorClosed.SetActive(false);
        DoorOpen.SetActive(true);
        ButtonUnselected.SetActive(false);
        ButtonSelected.SetActive(true);
        j = 1;

        
    }

    public void ResetImage(){
        DoorClosed.SetActive(true);
        DoorOpen.SetActive(false);
        ButtonUnselected.SetActive(true);
        ButtonSelected.SetActive(false);
        button.transform.DOScale(initScale, 0.15f);
    }

    public void PointerUp(){
        DoorClosed.SetActive(true);
        DoorOpen.SetActive(false);
        ButtonUnselected.SetActive(true);
        ButtonSelected.SetActive(false);
        j = 0;
        

    }

    public void ReEnter(){
        // The pressed images return only while the press is still held. The 1.02 enlargement
        // happens on every re-entry and is undone by ResetImage over 0.15 s.
        if (j == 1){
            DoorClosed.SetActive(false);
            DoorOpen.SetActive(true);
            ButtonUnselected.SetActive(false);
            ButtonSelected.SetActive(true);
        }
        seq = DOTween.Sequence();
        seq.Append(button.transform.DOScale(largeScale, 0.07f));

    }

    public void Deselect(){
        j = 0;
    }
}
