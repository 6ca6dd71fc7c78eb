/*
 * Drives one row of the story log: it shows a speaker title and message and can replay that line's
 * voice clip. ConnectObject must run first. It binds the manager and the child controls, found by
 * the names ReplayButton, MainMessage, Title and TitleBack, and it clears the voice link and the
 * unit ID. A replay loads the clip through the resource manager and plays it on the manager's
 * voice slot after a volume change. SetLogTitleColor picks the title backing sprite from
 * TargetUnitID.
 */
using fentaNor;
using UnityEngine;
using UnityEngine.UI;
using System;
using V2Load;
using DG.Tweening;
using UnityEngine.SceneManagement;

namespace Story
{
    public class S3StoryV3LogRow : MonoBehaviour
    {
        public S3StoryV3Manager Manager;

        public int row_number;
        public ButtonController ReplayButton;
        public TextController MainMessage;
        public TextController Title;
        public ImageController TitleBack;

        public string VoiceLink;
        public int TargetUnitID;

        public void ConnectObject(S3StoryV3Manager Manage)
        {
            this.Manager = Manage;
            VoiceLink = null;
            TargetUnitID = -1;
            // Transform.Find returns null when no child has that name, so a prefab without these
            // children makes this line throw.
            this.ReplayButton = this.transform.Find("ReplayButton").gameObject.GetComponent<ButtonController>();
            this.MainMessage = this.transform.Find("MainMessage").gameObject.GetComponent<TextController>();
            this.Title = this.transform.Find("Title").gameObject.GetComponent<TextController>();
            this.TitleBack = this.transform.Find("TitleBack").gameObject.GetComponent<ImageController>();
        }

        public void Click_Replay()
        {
            // Rows without a voice link, including any row just connected, where the link is null,
            // ignore the click.
            if (string.IsNullOrEmpty(VoiceLink))
            {
                return;
            }
            ReplayVoice();
        }

        private void ReplayVoice()
        {
            V2ResourceManager.Instance.GetObject(VoiceLink, (UnityEngine.Object obj) =>
            {
                // The loaded object is assigned only when it exists. Otherwise the slot keeps
                // whatever clip it already held, and the playback below still runs.
                if (obj)
        {
            this.Manager.Objects.Music_Slot_VO.source.clip = ((AudioClip)obj);
                }
        // Volume goes from 0 to the manager's voice volume. The callback starts playback, so the
        // clip begins only once ChangeVolume invokes it.
        this.StartCoroutine(this.Manager.Objects.Music_Slot_VO.ChangeVolume(0f, this.Manager.GetVolumeVO(), 0f, 0, delegate
        {
            this.Manager.Objects.Music_Slot_VO.source.Play();
                }));
            }, false);
        }

        public void SetLogTitleColor()
        {
            // IDs 1 to 7, 100 and 101 each get their own name plate. Any other value, including
            // the -1 set by ConnectObject, falls to the default plate. The sprite is loaded from
            // Resources on every call.
            switch (TargetUnitID)
            {
                case 1: TitleBack.SetImage(Resources.Load<Sprite>("Scenario/02_story_text/opal_name_base")); break;
                case 2: TitleBack.SetImage(Resources.Load<Sprite>("Scenario/02_story_text/ruby_name_base")); break;
                case 3: TitleBack.SetImage(Resources.Load<Sprite>("Scenario/02_story_text/diamond_name_base")); break;
                case 4: TitleBack.SetImage(Resources.Load<Sprite>("Scenario/02_story_text/sapphire_name_base")); break;
                case 5: TitleBack.SetImage(Resources.Load<Sprite>("Scenario/02_story_text/emerald_name_base")); break;
                case 6: TitleBack.SetImage(Resources.Load<Sprite>("Scenario/02_story_text/pearl_name_base")); break;
                case 7: TitleBack.SetImage(Resources.Load<Sprite>("Scenario/02_story_text/araki_name_base")); break;
                case 100: TitleBack.SetImage(Resources.Load<Sprite>("Scenario/02_story_text/heroine_name_base")); break;
                case 101: TitleBack.SetImage(Resources.Load<Sprite>("Scenario/02_story_text/nocolor_name_base")); break;
                default: TitleBack.SetImage(Resources.Load<Sprite>("Scenario/02_story_text/mob_name_base")); break;
            }
        }

        private void Awake() { }
        private void Update() { }

    }
}
