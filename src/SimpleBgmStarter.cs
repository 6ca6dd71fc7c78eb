/*
 * On Start, loads the clip named bgmName and plays it as BGM once the load callback fires.
 */
using AudioSystem;
using UnityEngine;
using V2Load;


public class SimpleBgmStarter : MonoBehaviour {

	[SerializeField]
	private string bgmName;
	
	private void Start () {
		V2ResourceManager.Instance.GetObject(
			filename:bgmName,
			callback:(obj)=>{
				Debug.Log("AudioClip したはず：" + bgmName);
				AudioManager.Instance.PlayBgm((AudioClip)obj, false);
			},
			loadPerm:true
		);
	}
	
}
