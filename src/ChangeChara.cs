/*
 * Every re-enable after the first sets a random CardId from 0 to 4 and reloads the character.
 */
using UnityEngine;

public class ChangeChara : MonoBehaviour
{
	public SubCharacterController CharaController;

	private bool FirstFlg;

	private void OnEnable ()
	{
		if (FirstFlg){
			CharaController.CardId = Random.Range(0,5);
			StartCoroutine(CharaController.UpdateCharaData());
		}
	}

	void Start ()
	{
		FirstFlg = true;
	}
}
