/*
 * Opens and closes the option menu through MenuOptionManager. On open, it plays a voice line for a
 * randomly picked favorite-party member and an opening sound effect, both loaded through
 * V2ResourceManager callbacks.
 */
using UnityEngine;
using fentaNor;
using AudioSystem;
using V2Load;
using Data;

public class MenuOptionOpener : MonoBehaviour {

	public void Open()
	{
		MenuOptionManager.Instance.Open();

		
		// The int overload excludes the upper bound, so rnd is 0 to 4 and picks one of five member
		// slots.
		int rnd = UnityEngine.Random.Range(0 , 5);

		var takeData = TotalDataManager.Instance.TakeData;
		
		int cardkey = takeData.TakeInt("PartyStatusInfo" ,"MemberCardUID" , "Favorite" , "1" , rnd.ToString());
		int charaId = takeData.TakeInt("CardStatusInfo" ,"CharacterCardID" , cardkey.ToString());
		int obiTypeId = 1;
		int fileCharaId = takeData.TakeInt("CardTableData","CharaID" , charaId.ToString());
		
		string name = AudioManager.GetVoiceFileName(305 , fileCharaId , obiTypeId);

		V2ResourceManager.Instance.GetObject( name ,
			(UnityEngine.Object obj)=>{
				// Runs only once the resource loader delivers the clip; the cast assumes the
				// loaded object is an AudioClip.
				AudioManager.Instance.PlayVoice((AudioClip)obj);
			});

		V2ResourceManager.Instance.GetObject("menu_open_se" , 
			(UnityEngine.Object obj ) =>
			{
				AudioManager.Instance.PlaySe((AudioClip)obj);
			}); 
	}

	public void Close()
	{

		MenuOptionManager.Instance.Close();
	}

}
