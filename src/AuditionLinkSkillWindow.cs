/*
 * Runs the link-skill window as a two-stage sequence. First our side opens, lists its link skills
 * one by one, shows the leader skill and portrait, and plays a voice. When that voice ends, our
 * side closes while the rival side opens the same way; when the rival voice ends, the rival side
 * closes and the window hides. The stages are chained by the isOurCloseRivalOpen and isRivalClose
 * flags, which voice-playback completion callbacks set and WindowFlow polls. Long lists are
 * scrolled by delayed tweens on each side's ScrollRect.
 */
using fentaNor;
using DG.Tweening;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public class AuditionLinkSkillWindow : MonoBehaviour
{
    S3UIChild uIChild;
    public bool isOurCloseRivalOpen { get; set; }

    #region SerializeFields
    [Header("〇Our")]
    [SerializeField] S3UIChild our_Parent;
    [SerializeField] S3UIChild our_bg;
    [SerializeField] S3UIChild our_chara;
    [SerializeField] S3UIChild our_leaderSkill;
    [SerializeField] Text our_leaderSkillName;
    [SerializeField] Text our_leaderSkillDesc;
    [SerializeField] AuditionLinkSkillIcon our_linkSkillIconPrefab;
    [SerializeField] ScrollRect ourScrollRect;
    [SerializeField] Image imgOurLinkActivate;
    AudioSource ourVoiceSource;

    [Header("〇Rival")]
    [SerializeField] S3UIChild rival_Parent;
    [SerializeField] S3UIChild rival_bg;

    [SerializeField] S3UIChild rival_chara;
    [SerializeField] S3UIChild rival_leaderSkill;
    [SerializeField] Text rival_leaderSkillName;
    [SerializeField] Text rival_leaderSkillDesc;
    [SerializeField] AuditionLinkSkillIcon rival_linkSkillIconPrefab;
    [SerializeField] ScrollRect rivalScrollRect;
    AudioSource rivalVoiceSource;
    [SerializeField] Image imgRivalLinkActivate;

    public bool isRivalClose { get; set; }
    [Header("〇スクロール")]
    [SerializeField] float scrollWait;
    [SerializeField] float scrollDura;
    #endregion

    /// <summary>
    /// Both flags must be false when this starts, because each wait ends as soon as its flag is
    /// true.
    /// </summary>
    public IEnumerator WindowFlow()
    {
        gameObject.SetActive(true);

        //まずは自分の
        StartCoroutine( LinkSkill_Our(true));
        yield return new WaitUntil(() => isOurCloseRivalOpen);

        //自分閉じて相手開く
        StartCoroutine(LinkSkill_Our(false));
        StartCoroutine(LinkSkill_Rival(true));
        yield return new WaitUntil(() => isRivalClose);

        //相手も閉じてウィンドウ終了
        yield return StartCoroutine(LinkSkill_Rival(false));

        gameObject.SetActive(false);
        yield return null;
    }

    /// <summary>
    /// With isOpen true, this returns once the voice has been requested, not when it ends; the end
    /// is signalled only through isOurCloseRivalOpen. With isOpen false, it stops the voice and
    /// waits for the panel's close coroutine.
    /// </summary>
    IEnumerator LinkSkill_Our(bool isOpen)
    {
        if (isOpen)
        {
            our_Parent.gameObject.SetActive(true);
            our_bg.Open();

            var manager = fentaNor.SingletonMonoBehaviour<AuditionSceneManager>.Instance;
            for (int i = 0; i < manager.ourLinkSkillList.Length; i++)
            {
                var prefab = Instantiate(our_linkSkillIconPrefab);
                prefab.Initialize(manager.ourLinkSkillList[i], true);
                prefab.transform.SetParent(our_linkSkillIconPrefab.transform.parent, false);

                // From the fourth icon on, each new icon starts its own delayed scroll. With five
                // skills, icons appear at 0, 0.15, 0.3, 0.45 and 0.6s, and scrolls start for the
                // last two.
                if (i > 2)
                {
                    StartCoroutine(ScrollMover(true));
                }
                yield return new WaitForSeconds(0.15f);
            }
            if (manager.ourLinkSkillList.Length == 0)
            {
                imgOurLinkActivate.enabled = false;
            }
            // ourMember must hold at least one entry, because the leader skill and the portrait
            // both come from member 0.
            our_leaderSkillName.text = fentaNor.SingletonMonoBehaviour<AuditionSceneManager>.Instance.ourMember[0].leaderSkillName;
            our_leaderSkillDesc.text = fentaNor.SingletonMonoBehaviour<AuditionSceneManager>.Instance.ourMember[0].leaderSkillDesc;
            our_leaderSkill.Open();

            string fileName = manager.ourMember[0].fileName_Sozai;
            // This overload of GetSprite returns the sprite directly, unlike the callback form
            // used for member portraits.
            our_chara.GetComponent<Image>().sprite = fentaNor.SingletonMonoBehaviour<V2Load.V2ResourceManager>.Instance.GetSprite(fileName);
            our_chara.Open();

            // #Sound
            string sefileName = "audition_leaderskill_se";
            fentaNor.SingletonMonoBehaviour<AuditionSceneManager>.Instance.PlaySe(sefileName);

            int charaId = fentaNor.SingletonMonoBehaviour<AuditionSceneManager>.Instance.ourMember[0].charaId;
            string ourFileName = AudioSystem.AudioManager.GetVoiceFileName(510, charaId, 1);
            fentaNor.SingletonMonoBehaviour<V2Load.V2ResourceManager>.Instance.GetObject(ourFileName, (obj) =>
            {
                // If the clip never loads or its playback never completes, the flag is never set
                // and WindowFlow waits at its first step indefinitely.
                ourVoiceSource = fentaNor.SingletonMonoBehaviour<AudioSystem.AudioManager>.Instance.PlayVoice((AudioClip)obj, () =>
                {
                    isOurCloseRivalOpen = true;
                });
            });
        }
        else
        {
            // WindowFlow only reaches this branch after the voice-finished callback has run, so
            // ourVoiceSource has been assigned by then.
            fentaNor.SingletonMonoBehaviour<AudioSystem.AudioManager>.Instance.StopVoice(ourVoiceSource);
            yield return StartCoroutine(our_Parent.CloseCoroutine());
        }
        yield return null;
    }

    IEnumerator LinkSkill_Rival(bool isOpen)
    {
        if (isOpen)
        {
            rival_Parent.gameObject.SetActive(true);
            rival_bg.Open();

            var manager = fentaNor.SingletonMonoBehaviour<AuditionSceneManager>.Instance;
            // Lists the skills the same way as our side, using the rival list and the rival scroll
            // view.
            for (int i = 0; i < manager.rivalLinkSkillList.Length; i++)
            {
                var prefab = Instantiate(rival_linkSkillIconPrefab);
                prefab.Initialize(manager.rivalLinkSkillList[i], false);
                prefab.transform.SetParent(rival_linkSkillIconPrefab.transform.parent, false);

                if (i > 2)
                {
                    StartCoroutine(ScrollMover(false));
                }
                yield return new WaitForSeconds(0.15f);
            }
            if (manager.rivalLinkSkillList.Length == 0)
            {
                imgRivalLinkActivate.enabled = false;
            }
            rival_leaderSkillName.text = fentaNor.SingletonMonoBehaviour<AuditionSceneManager>.Instance.rivalMember[0].leaderSkillName;
            rival_leaderSkillDesc.text = fentaNor.SingletonMonoBehaviour<AuditionSceneManager>.Instance.rivalMember[0].leaderSkillDesc;
            rival_leaderSkill.Open();

            string fileName = manager.rivalMember[0].fileName_Sozai;
            rival_chara.GetComponent<Image>().sprite = fentaNor.SingletonMonoBehaviour<V2Load.V2ResourceManager>.Instance.GetSprite(fileName);
            rival_chara.Open();

            // # Sound
            string sefileName = "audition_leaderskill_se";
            fentaNor.SingletonMonoBehaviour<AuditionSceneManager>.Instance.PlaySe(sefileName);

            int charaId = fentaNor.SingletonMonoBehaviour<AuditionSceneManager>.Instance.rivalMember[0].charaId;
            string rivFileName = AudioSystem.AudioManager.GetVoiceFileName(510, charaId, 1);
            fentaNor.SingletonMonoBehaviour<V2Load.V2ResourceManager>.Instance.GetObject(rivFileName, (obj) =>
            {
                rivalVoiceSource = fentaNor.SingletonMonoBehaviour<AudioSystem.AudioManager>.Instance.PlayVoice((AudioClip)obj, () =>
                {
                    // This flag ends the rival stage of WindowFlow, so the rival side also waits
                    // on its voice playback finishing.
                    isRivalClose = true;
                });
            });
        }
        else
        {
            fentaNor.SingletonMonoBehaviour<AudioSystem.AudioManager>.Instance.StopVoice(rivalVoiceSource);
            yield return StartCoroutine(rival_Parent.CloseCoroutine());
        }
        yield return null;
    }

    IEnumerator ScrollMover(bool isOur)
    {
        yield return new WaitForSeconds(scrollWait);
        ScrollBarToMax(isOur, scrollDura);
    }

    private void ScrollBarToMax(bool isOur, float duration)
    {
        ScrollRect scrollRect = isOur ? ourScrollRect : rivalScrollRect;

        // Tweens the vertical position from its current value to 0, the bottom of the content,
        // over the given duration.
        DOTween.To(() => scrollRect.verticalNormalizedPosition, it => scrollRect.verticalNormalizedPosition = it, 0, duration);
    }
}
