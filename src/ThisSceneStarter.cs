// 新規作成したシーンにペーストしパーツをつけて使っていただけます。
// Scene変更時のアトリビュート付与忘れを防止するファイルです。
using System.Collections;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

using DG.Tweening;
using fentaNor;

using Data;
using Network;

using V2Load;

public class ThisSceneStarter : MonoBehaviour
{
	[SerializeField]
	bool doAPI_AuditionReady;

	[SerializeField]
	int auditionReady_LeagueId;	

	/// <summary>
	/// Returns at once when TotalDataManager already exists. Otherwise it instantiates the
	/// OverScenes prefab from Resources and waits six frames. It may then run the audition-ready
	/// API for the serialized league id, and waits one final frame.
	/// </summary>
	public IEnumerator StartCheck()
	{
		if(SingletonMonoBehaviour<TotalDataManager>.Instance != null)
		{
			yield break;
		}

		Instantiate((Resources.Load("OverScenes")) as GameObject);

		yield return null;

		yield return null;
		yield return null;
		yield return null;
		yield return null;
		yield return null;

		// API呼ぶときはここで
		if(doAPI_AuditionReady) {
			// Yielding the started coroutine makes StartCheck wait until the API call finishes.
			yield return StartCoroutine(SingletonMonoBehaviour<AuditionDataManager>.Instance.CallAuditionReadyAPI(
				auditionReady_LeagueId));
		}

		yield return null;
	}
}
