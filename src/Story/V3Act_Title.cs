/*
 * Shows a chapter title card for the "Ti" command and decides how the story waits on it. Act hides
 * the chat box and puts command.Text into the title box, along with an info line built from the
 * current scenario's type and story number. It fades the parts in together and then shows the
 * enter button. In normal mode it sets Flag_Waiting_User_Click_ChapterTitle. In auto mode it also
 * plays any remaining voice and then hides the card, and in fast mode it hides the card at once.
 */
using UnityEngine;
using System.Collections;

using DG.Tweening;
using Data;

namespace Story
{
    public class V3Act_Title : V3Actor
    {

        public V3Act_Title(S3StoryV3Manager master) : base(master)
        {
            this.Type = "Title";
        }

        public override IEnumerator Act(S3StoryV3TableDef_Commands command, S3StoryV3TableDef_Commands next_command, S3StoryV3TableDef_Commands previous_command)
        {
            // Style Busy
            master.Flag_Story_Busy = 1;

            this.DebugPrint(command);

            // Without text, nothing is shown and no waiting flag is set.
            if (string.IsNullOrEmpty(command.Text))
            {
                Debug.Log("<color=\"red\">V3Act_Title: NULL Text! </color>");
            }
            else
            {
                string Type = command.Arg[0];
                if (string.IsNullOrEmpty(Type))
                    Type = "Title";

                float TimeFadeIn = 0.2f;
                // Any Arg[0] other than "Title" only logs, but the mode handling below still runs.
                if (Type == "Title")
                {
                    // Hide the chat box and show the chapter title
                    // Clear the voice replay

                    master.Objects.ChatBox_Replay_VoiceLink = null;
                    // The replay button is hidden only if the chat box was visible, and this
                    // happens before the box itself is hidden.
                    if (master.Objects.ChatBox.activeSelf)
                        master.Objects.ChatBox_ReplayButton.SetInvisible();
                    master.Objects.ChatBox.SetActive(false);

                    master.Objects.ChatTitleBox.SetActive(true);
                    master.Objects.ChatTitleBox_ChapterTitle.gameObject.SetActive(true);
                    master.Objects.ChatTitleBox_ChapterTitleText.gameObject.SetActive(true);
                    master.Objects.ChatTitleBox_ChapterTitleText.SetText(command.Text);

                    master.Objects.ChatTitleBox_ChapterTitleInfo.gameObject.SetActive(true);

                    string TitleInfo = string.Empty;
                    // Type code 1 shows the side-story or main-story label, and the episode number
                    // is the last story number minus one. For example, number 4 gives episode 3,
                    // while number 1 shows the label alone. Code 2 shows the unit-story label, the
                    // group name and the unit story number unchanged. Codes 3, 4, 9 and any other
                    // code leave the info empty.
                    switch (Data.ScenarioDataManager.Instance.GetScenarioTypeCode())
                    {
                        case 1: // Main & Side
                            if (1 == Data.ScenarioDataManager.Instance.GetLastMainStoryIfSide())
                            {
                                if (1 == Data.ScenarioDataManager.Instance.GetLastMainStoryNo())
                                    TitleInfo = TitleInfo + "サイドストーリー ";
                                else
                                    TitleInfo = TitleInfo + "サイドストーリー 第" + (Data.ScenarioDataManager.Instance.GetLastMainStoryNo() - 1).ToString() + "話";
                            }
                            else
                            {
                                if (1 == Data.ScenarioDataManager.Instance.GetLastMainStoryNo())
                                    TitleInfo = TitleInfo + "メインストーリー ";
                                else
                                    TitleInfo = TitleInfo + "メインストーリー 第" + (Data.ScenarioDataManager.Instance.GetLastMainStoryNo() - 1).ToString() + "話";
                            }
                            break;
                        case 2: // Unit
                            TitleInfo = TitleInfo + "ユニットストーリー " + Data.ScenarioDataManager.Instance.GetOriginGroupName(Data.ScenarioDataManager.Instance.GetLastUnitStoryGroupCode()) + " 第" + Data.ScenarioDataManager.Instance.GetLastUnitStoryNo().ToString() + "話";
                            break;
                        case 3:
                            break;
                        case 4:
                            break;
                        case 9:
                            break;
                    }
                    master.Objects.ChatTitleBox_ChapterTitleInfo.SetText(TitleInfo);

                    // The three fades start together. The wait scales the same 0.2 s by
                    // StoryTimingRate before the enter button appears.
                    master.StartCoroutine(master.Objects.ChatTitleBox_ChapterTitleText.FadeIn(TimeFadeIn));
                    master.StartCoroutine(master.Objects.ChatTitleBox_ChapterTitleInfo.FadeIn(TimeFadeIn));
                    master.StartCoroutine(master.FadeIn(master.Objects.ChatTitleBox_ChapterTitle.img, TimeFadeIn));
                    yield return new WaitForSeconds(master.StoryTimingRate * TimeFadeIn);
                    master.Objects.GlobalTitleEnterButton.gameObject.SetActive(true);
                }
                else
                {
                    Debug.Log("<color=\"red\">V3Act_Title: Wrong Arg1! </color>");
                }

                // In normal mode the card stays up until the player clicks.
                if (0 == master.Flag_Story_Auto_Mode && 0 == master.Flag_Story_Fast_Mode)
                {
                    // Waiting for user always
                    master.Flag_Waiting_User_Click_ChapterTitle = 1;
                }
                else
                {
                    // Auto mode still sets the click flag, and it waits for the remaining voice
                    // only while the title image is active; fast mode skips both. In both modes
                    // the card parts are hidden right after.
                    if (0 == master.Flag_Story_Fast_Mode)
                    {
                        // Auto-Mode; Need Wait all TITLE voice play over
                        master.Flag_Waiting_User_Click_ChapterTitle = 1;

                        Debug.Log("<color=\"red\">V3Act_Title: Auto Mode 1 </color>");

                        if (master.Objects.ChatTitleBox_ChapterTitle.gameObject.activeSelf)
                        {
                            Debug.Log("<color=\"red\">V3Act_Title: Auto Mode 2 </color>");
                            yield return master.StartCoroutine(master.AutoPlayRemainingVoice());
                        }
                    }

                    master.Objects.ChatTitleBox_ChapterTitleInfo.gameObject.SetActive(false);
                    master.Objects.ChatTitleBox_ChapterTitleText.gameObject.SetActive(false);
                    master.Objects.ChatTitleBox_ChapterTitle.gameObject.SetActive(false);
                }
            }

            // Style Not Busy
            master.Flag_Story_Busy = 0;
        }

        // Requirement
        // Command 		= "Ti" ;
        // Text            = Title ; must have 
        // Arg[0] 	        = "Title" ; Default "Title"
    }
}
