/*
 * Runs the pre-battle friend sequence for the manager's current match member as a coroutine. For
 * each friend it loads the sprite and waits, sets the name, and opens the base panel then the
 * character panel. It plays a sound effect and the friend's voice, waits for the voice, closes
 * both panels in reverse order and passes that friend's total to the battle window's UpdateTotal.
 * The member's friend arrays are all read with the same index.
 */
using fentaNor;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

//5'（バトル開始前）のフレンド
public class AuditionFriendWindow : MonoBehaviour
{
    [SerializeField] private S3UIChild friendBase;
    [SerializeField] private Image ourChara;
    [SerializeField] private S3UIChild friendChara;
    [SerializeField] private Text txtCardName;

    public IEnumerator WindowFlow()
    {
        gameObject.SetActive(true);

        var manager = SingletonMonoBehaviour<AuditionSceneManager>.Instance;
        // Every array read in the loop must hold at least this many entries; with zero the window
        // only opens, requests the own sprite and closes.
        var friendCount = manager.ourMember[manager.matchNum].friendShipCount;

        var myfileName = manager.ourMember[manager.matchNum].fileName_Sozai;
        // Not waited on, so the own sprite can appear after the first friend's panels start
        // opening.
        SingletonMonoBehaviour<V2Load.V2ResourceManager>.Instance.GetSprite(myfileName, (obj) =>
        {
            this.ourChara.sprite = obj;
        }, false);

        for (int i = 0; i < friendCount; i++)
        {
            bool dlFinish = false;
            var friendUid = manager.ourMember[manager.matchNum].friendCardUids[i];
            var friendFile = manager.GetMemberFromUid(friendUid, true).fileName_Sozai;
            Debug.LogError("friendUid" + friendUid + ", friendFile:" + friendFile + ", friendFile:" + friendFile);
            SingletonMonoBehaviour<V2Load.V2ResourceManager>.Instance.GetSprite(friendFile, (obj) =>
            {
                this.friendChara.GetComponent<Image>().sprite = obj;
                dlFinish = true;
            }, false);
            yield return new WaitUntil(() => dlFinish);

            txtCardName.text = manager.ourMember[manager.matchNum].friendShipCharaNames[i];

            // The base panel is awaited but the character panel is not, so the sound effect starts
            // while the character is still opening.
            yield return StartCoroutine(this.friendBase.OpenCoroutine());
            StartCoroutine(this.friendChara.OpenCoroutine());

            string fileName = "audition_friend_se";
            manager.PlaySe(fileName);

            //5'SE＋フレンドキャラSE
            bool isFinish = false;
            var friendId = manager.ourMember[manager.matchNum].friendShipCharaIds[i];
            string ourFileName = AudioSystem.AudioManager.GetVoiceFileName((int)ButtleVoiceList.friend, friendId, 1);
            SingletonMonoBehaviour<V2Load.V2ResourceManager>.Instance.GetObject(ourFileName, (obj) =>
            {//SE
                SingletonMonoBehaviour<AudioSystem.AudioManager>.Instance.PlayVoice((AudioClip)obj, () =>
                {
                    isFinish = true;
                });
            }, false);
            // Only PlayVoice's completion callback sets the flag, so the loop holds here until the
            // voice ends.
            yield return new WaitUntil(() => isFinish);

            yield return StartCoroutine(this.friendChara.CloseCoroutine());
            yield return StartCoroutine(this.friendBase.CloseCoroutine());
            yield return StartCoroutine(manager.buttleWindow.UpdateTotal(manager.ourMember[manager.matchNum].param_friend_total[i]));
        }

        gameObject.SetActive(false);
        yield return null;

    }
}
