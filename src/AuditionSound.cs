/*
 * Plays the clip named by mainName on this object's AudioSource, adding one with playOnAwake off
 * when absent; the clip loads asynchronously and plays only when the load returns an object.
 */
using fentaNor;
using UnityEngine;
using UnityEngine.UI;
using V2Load;

public class AuditionSound : MonoBehaviour
{
	#region Serialize
	
	[SerializeField] 
	private string mainName;
	[SerializeField] 
	private string subName;
	
	[SerializeField]
	private bool isLoop;
	
	#endregion

	public void PlaySound()
	{
		AudioSource se;
		if( GetComponent<AudioSource>() == null )
		{
			se = gameObject.AddComponent<AudioSource>();
			se.playOnAwake = false;
		}
		else
		{
			se = GetComponent<AudioSource>();
		}

		// Only turns looping on; an existing AudioSource already set to loop keeps looping when
		// isLoop is false.
		if( isLoop ) se.loop = true;

		Debug.Log( "mainName:" + mainName );
		Debug.Log( "subName:" + subName );

		SingletonMonoBehaviour<V2ResourceManager>.Instance.GetObject( mainName, obj => {

		            if ( ( bool ) obj )
		            {
			            se.clip = ( AudioClip ) obj;
			            se.Play();
		            }

	            }
		);
	}

}
