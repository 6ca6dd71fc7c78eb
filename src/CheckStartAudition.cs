/*
 * Shows an audition prompt when the G2PlayingFlag in PlayerGameInfo is 1, and handles its buttons
 * through child popups found by name. Going in sets a PlayerPrefs return flag and loads the
 * Audition scene. Choosing to stop swaps to a sub popup, and confirming there calls the
 * audition-end API before closing it.
 */
using UnityEngine;
using System.Collections;

public class CheckStartAudition : MonoBehaviour {
	private Data.TotalDataTake TakeData;
	private string NewSceneName;
	private int G2PlayingFlag;
	public void ToStart(){
		TakeData = fentaNor.SingletonMonoBehaviour<Data.TotalDataManager>.Instance.TakeData;
		G2PlayingFlag = TakeData.TakeInt( "PlayerGameInfo", "G2PlayingFlag" );
		if(G2PlayingFlag == 1){
			PublicMethodStory.SetPopUpOpen( this.transform.Find("CheckAudition").gameObject );
		}
	}
	public void GoToAudition(){
		PlayerPrefs.SetInt("Audition_isReturn", 1);
		NewSceneName = "Audition";
		fentaNor.SingletonMonoBehaviour<Data.LoadSceneDataManager>.Instance.LoadScene(NewSceneName);
	}
	public void ReturnToAudition(){
		// The other popup is opened from the close callback, so the two swap in sequence.
		PublicMethodStory.SetPopUpClose(this.transform.Find("CheckAuditionSub").gameObject, () => {
			PublicMethodStory.SetPopUpOpen( this.transform.Find("CheckAudition").gameObject );
		} );
		
	}
	public void GoToStopAudition(){
		PublicMethodStory.SetPopUpClose(this.transform.Find("CheckAudition").gameObject, () => {
			PublicMethodStory.SetPopUpOpen(this.transform.Find("CheckAuditionSub").gameObject);
		} );
	}
	public void StopAudition(){
		StartCoroutine(test());
	}

		private IEnumerator test(){
			// The main popup is hidden at once; the sub popup is closed only after the API
			// coroutine finishes.
			this.transform.Find("CheckAudition").gameObject.SetActive(false);
			Data.APICall Caller = fentaNor.SingletonMonoBehaviour<Data.TotalDataManager>.Instance.CallAPI;
			yield return StartCoroutine( Caller.CallAuditionEndAPI( 0 ) );
			PublicMethodStory.SetPopUpClose(this.transform.Find("CheckAuditionSub").gameObject);
	}
}
