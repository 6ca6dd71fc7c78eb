/*
 * Works as a select-all toggle for a group of narrowing checkboxes. If every box is selected, it
 * unchecks them all and sets the listed tempNarrowCond entries to false; otherwise it checks them
 * all and sets those entries to true. ShowOffImage shows the off image only when every box is
 * selected.
 */
using UnityEngine;
using UnityEngine.UI;

public class NarrowAllButton : MonoBehaviour {

	public SortButtonDirector _sortButtonDirector;
	public NarrowCheckbox[] _narrowCheckBoxes;
	[SerializeField] int[] buttonIds;
	private bool allOn;
	public GameObject OffImage;

	public void OnClick () {
		// With an empty checkbox array allOn stays true, so the uncheck branch runs.
		allOn = true;
		foreach(NarrowCheckbox i in _narrowCheckBoxes) {
			if(!i.selected) {
				allOn = false;
				break;
			}
		}

		if(allOn) {
			foreach(NarrowCheckbox i in _narrowCheckBoxes) {
				i.UnCheck();
			}
			foreach(int i in buttonIds) {
				_sortButtonDirector.tempNarrowCond[i] = false;
			}
		}
		else {
			foreach(NarrowCheckbox i in _narrowCheckBoxes) {
				i.Check();
			}
			foreach(int i in buttonIds) {
				_sortButtonDirector.tempNarrowCond[i] = true;
			}
		}

		// SE.Play「tap_small_se」
		V2Load.V2ResourceManager.Instance.GetObject(
			"tap_small_se",
			(obj) => {
				AudioSystem.AudioManager.Instance.PlaySe(((AudioClip)obj));
			}
		);
	}

	public void ShowOffImage() {
		bool allSelected = true;
		foreach(NarrowCheckbox i in _narrowCheckBoxes) {
			if(!i.selected) {
				allSelected = false;
				break;
			}
		}

		OffImage.SetActive(allSelected);
	}
}
