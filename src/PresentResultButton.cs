/*
 * OK hides both hide groups, shows the OK group and restarts the BGM; Again reopens card info for
 * the stored base card and hides only the first group.
 */
using UnityEngine;
using UnityEngine.UI;


public class PresentResultButton : MonoBehaviour
{
	public PresentManager _presentManager;
	public GameObject[] disappears;
	public GameObject[] disappears_ok;
	public GameObject[] appears_ok;
	public void ClickOK()
	{
		foreach( GameObject gg in disappears)
			gg.SetActive(false);
		foreach( GameObject gg in disappears_ok)
			gg.SetActive(false);	
		foreach( GameObject gg in appears_ok)
			gg.SetActive(true);		
		DormBGMManager.Instance.PlayBGMFromStart();
	}
	public void ClickAgain()
	{
		_presentManager.ShowCardInfo(_presentManager.baseCID,_presentManager.baseThisCard);
		foreach( GameObject gg in disappears)
			gg.SetActive(false);
		DormBGMManager.Instance.PlayBGMFromStart();
	}
}
