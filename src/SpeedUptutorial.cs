/*
 * When enabled, checks a saved tutorial step and, if it is 2, waits briefly and gives the dialogue
 * controller two lines of character dialogue about the speed-up button. The callback passed with
 * them shows the SpeedUpTutorial object and saves step 3, so later enables skip the dialogue.
 */
using UnityEngine;
using UnityEngine.Events;
using System.Collections;
using System.Collections.Generic;
using fentaNor;

public class SpeedUptutorial : MonoBehaviour {

    public GameObject SpeedUpTutorial;

    void OnEnable()
    {
        StartCoroutine(WalkTutorial2_3());
    }

    public IEnumerator WalkTutorial2_3()
    {
        // GetInt gives 0 for a missing key, so without a saved step nothing is shown.
        if (PlayerPrefs.GetInt("Walking1_tutorial") == 2)
        {
            yield return new WaitForSeconds(0.1f);
            OpenSenseiHelp2_3();
        }
    }


    private void OpenSenseiHelp2_3()
    {
        List<KyaraDialogueInfo> DialogueList = new List<KyaraDialogueInfo>();

        KyaraDialogueInfo kdi;
        kdi = new KyaraDialogueInfo();
        kdi.kyara_serifu = "ん？　どーした、特待生" +
                           "\nスピードアップボタンを押すと" +
                           "\n散策をすぐ終わらせられる";
        kdi.kyara_img_name = "tutorial_chara_3";
        kdi.kyara_audio_name = "alt_voice_chara_30_4";
        DialogueList.Add(kdi);

        kdi.kyara_serifu = "俺が1回分プレゼントするから" +
                           "\n試しに今使ってみてほしい";
        kdi.kyara_img_name = "tutorial_chara_3";
        kdi.kyara_audio_name = "";
        DialogueList.Add(kdi);

        // The callback runs only when the dialogue controller invokes it; only then is step 3
        // saved.
        fentaNor.SingletonMonoBehaviour<KyaraOverSceneDialogueController>.Instance.Initialize(
            DialogueList,
            () =>
            {
                SetSpeedUpT();
                PlayerPrefs.SetInt("Walking1_tutorial", 3);
            }
        );
    }

    public void SetSpeedUpT()
    {
        SpeedUpTutorial.SetActive(true);
    }
}
