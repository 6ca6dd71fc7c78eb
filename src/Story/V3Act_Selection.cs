/*
 * Shows a choice box with one option per button and leaves the story waiting for the player to
 * pick one. Act checks the option count from Arg[0] and stores the flag named by Arg[1] as
 * master.CurretSelectionFlag, or null if none. It then dims all characters and fills one button
 * per option from Arg[2] onward, applying line breaks and player-name placeholders. It sets
 * Flag_Waiting_User_Make_Decision and returns without waiting for the choice.
 */
using UnityEngine;
using System.Collections;

using DG.Tweening;
using System.Collections.Generic;
using Data;

namespace Story
{
    public class V3Act_Selection : V3Actor
    {

        public V3Act_Selection(S3StoryV3Manager master) : base(master)
        {
            this.Type = "Selection";
        }

        public override IEnumerator Act(S3StoryV3TableDef_Commands command, S3StoryV3TableDef_Commands next_command, S3StoryV3TableDef_Commands previous_command)
        {
            // Style Busy
            master.Flag_Story_Busy = 1;

            this.DebugPrint(command);

            if (string.IsNullOrEmpty(command.Arg[0]))
            {
                Debug.Log("<color=\"red\">V3Act_Selection ERROR: NULL SelectionNum! </color>");
            }
            else
            {
                int SelectionNum = 0;
                // The count must parse and lie between 1 and GetSelectionLimit. Otherwise no box
                // appears and the waiting flag is not set, so the story continues.
                if (false == int.TryParse(command.Arg[0], out SelectionNum))
                {
                    Debug.Log("<color=\"red\">V3Act_Selection ERROR: Unknown Format SelectionNum! </color>");
                }
                else if (SelectionNum < 1 || SelectionNum > master.Objects.GetSelectionLimit())
                {
                    Debug.Log("<color=\"red\">V3Act_Selection ERROR: TOO small/big SelectionNum! </color>");
                }
                else
                {
                    // Flag to receive Key
                    string Key = command.Arg[1];
                    if (string.IsNullOrEmpty(Key))
                    {
                        Debug.Log("<color=\"red\">V3Act_Selection Warning: Arg2 NULL!  </color>");
                        // A missing key, or a key absent from the flag table, leaves
                        // CurretSelectionFlag null, replacing any flag left by an earlier
                        // selection.
                        master.CurretSelectionFlag = null;
                    }
                    else
                    {
                        S3StoryV3TableDef_Flags Flag;
                        if(master.Tables.Flags.TryGetValue(Key, out Flag))
                        {
                            master.CurretSelectionFlag = Flag;
                        }
                        else
                        {
                            Debug.Log("<color=\"red\">V3Act_Selection Warning: Flag NOT FOUND  </color>");
                            master.CurretSelectionFlag = null;
                        }

                    }
                    // Let the selection box shows. Lock all charactrs
                    yield return master.StartCoroutine(master.Objects.DeEmphasizeAllCharacter());

                    master.Objects.SelectBox.SetActive(true);
                    master.Objects.RefreshSelectionBox();

                    // Option i reads its text from Arg[i + 2]. An empty argument still shows the
                    // button, with empty text. Blocks above the count are not touched here.
                    for (int i = 0; i < SelectionNum; i++)
                    {
                        master.Objects.Select_Block[i].SetActive(true);
                        master.Objects.Select_Button[i].SetVisible();
                        string SelectText = string.Empty;
                        if (false == string.IsNullOrEmpty(command.Arg[i + 2]))
                        {
                            // Each "<endl>" marker becomes a line break by splitting on it and joining the
                            // parts with a newline between them. For example, "Go<endl>home" becomes
                            // "Go" and "home" on two lines.
                            string[] TextList = command.Arg[i + 2].Split(new System.String[] { "<endl>" }, System.StringSplitOptions.None);
                            for (int j = 0; j < TextList.Length; j++)
                            {
                                SelectText = SelectText + (j > 0 ? "\n" : string.Empty) + TextList[j];
                            }
                        }
                        // The placeholders are replaced after the line breaks are applied, using
                        // the player's nickname, first name and last name.
                        string SelectText2 = SelectText.Replace("<SelfNickName>", Data.TotalDataManager.Instance.playerdatamanager.GetNickName())
                                                         .Replace("<SelfFirstName>", Data.TotalDataManager.Instance.playerdatamanager.GetFirstName())
                                                         .Replace("<SelfLastName>", Data.TotalDataManager.Instance.playerdatamanager.GetLastName());
				        master.Objects.Select_Text[i].SetText(SelectText2);
                    }
			        master.Flag_Waiting_User_Make_Decision = 1;
                }
            }

            // Style Not Busy
            master.Flag_Story_Busy = 0;

            yield break;
        }


        // Requirement
        // Command      = "Sel"
        // Arg[0]       = SelectionNum
        // Arg[1]       = Key word to save selection in "Story_Flag" ; Ex. "Flag_Reason" and Default NULL
        // Arg[2] ~= 'Select#' 
        // Return
        // NULL		
    }
}
