/*
 * Runs the "Chat" story command, which shows a speaker's name plate and reveals a message in the
 * chat box one visible character at a time. Act routes on the command's first argument. The
 * "Default" and "Character" routes end in ShowMessageDefault. That method gets a voice clip name
 * from CheckVoiceLink, picks the name plate sprite with SetTitleColor, and cuts the message into
 * rows of at most 30 characters. TagLineTransfrom then turns each row into self-closed rich-text
 * tokens, which are appended with a short delay per token. Everything is coordinated through flags
 * on the shared master, mainly Flag_Story_Busy, Flag_Cannot_Use_Full,
 * Flag_User_Click_Message_Table and Flag_Waiting_User_Clicking_Message_Table.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Data;
using DG.Tweening;
using UnityEngine;
using Debug = UnityEngine.Debug;
using Random = UnityEngine.Random;
using UnityEngine.UI;
using System.Text.RegularExpressions;
using V2Data;

namespace Story
{
    /// <summary>
    /// Story actor for chat lines; all UI objects, tables, timing rate and flags it touches belong
    /// to the master passed in.
    /// </summary>
    public class V3Act_Chat : V3Actor
    {
        public V3Act_Chat(S3StoryV3Manager master)
            : base(master)
        {
            // The base actor keeps this Type string as the command name the actor handles.
            Type = "Chat";
        }

        /// <summary>
        /// Swaps the three self-name placeholders for the player's nickname, first name and last
        /// name. The placeholders are matched case-sensitively. ShowMessageDefault runs this before
        /// cutting rows, so the substituted name length counts toward the 30-character row limit.
        /// </summary>
        public string SelfNameTransForm(string Input)
        {
            string Replaced_string = Input.Replace("<SelfNickName>", fentaNor.SingletonMonoBehaviour<TotalDataManager>.Instance.playerdatamanager.GetNickName())
                                          .Replace("<SelfFirstName>", fentaNor.SingletonMonoBehaviour<TotalDataManager>.Instance.playerdatamanager.GetFirstName())
                                          .Replace("<SelfLastName>", fentaNor.SingletonMonoBehaviour<TotalDataManager>.Instance.playerdatamanager.GetLastName())
                                          ;

            return Replaced_string;
        }

        /// <summary>
        /// Fallback tokenizer that gives one string per UTF-16 char, with no tag handling. Tag text
        /// such as "&lt;b&gt;" comes out as three literal characters, and an empty input gives an
        /// empty list.
        /// </summary>
        public List<string> SimpleBreakInput(string Input)
        {
            List<string> token_list = new List<string>();

            for (int i = 0; i < Input.Length; i++)
            {
                string Token = (Input[(int)i]).ToString();

                token_list.Add(Token);
            }

            return token_list;
        }


        /// <summary>
        /// Splits a row into one token per visible character, each wrapped in every tag open at
        /// that point. For example, "&lt;b&gt;ab&lt;/b&gt;" gives "&lt;b&gt;a&lt;/b&gt;" and
        /// "&lt;b&gt;b&lt;/b&gt;". Because of this, appending any prefix of the tokens still forms
        /// balanced rich text. If the tags fail the checks below, the whole row falls back to
        /// SimpleBreakInput.
        /// </summary>
        public List<string> TagLineTransfrom(string Input)
        {
            int j;
            List<TagToken> tag_list = new List<TagToken>();
            TagToken temp_token;
            // Only tags made of letters, digits, '#', '/' and '=' are recognised. So
            // "<color=#ff0000>" is a tag, but a tag with quotes or spaces is not, and its
            // characters are emitted as visible text.
            var reg = new Regex("<[0-9a-zA-Z#/=]*>", RegexOptions.IgnoreCase);
            MatchCollection matches = reg.Matches(Input);

            foreach (Match match in matches)
            {
                temp_token = new TagToken(true);
                temp_token.Token = match.Value;
                temp_token.Start_Index = match.Index;
                temp_token.Length = match.Length;
                // A tag is opening when it contains no "</".
                temp_token.IsStart = ((match.Value.IndexOf("</") == -1) ? 1 : 0);
                temp_token.IsColor = ((match.Value.IndexOf("color") == -1) ? 0 : 1);
                temp_token.IsSize = ((match.Value.IndexOf("size") == -1) ? 0 : 1);
                // Colour and size tags are named by keyword alone, so "<color=#ff0000>" and
                // "</color>" both get the name "color" and pair up. Any other tag keeps its text
                // minus the brackets and slashes. For example, "<b>" becomes "b", but "<x=1>"
                // becomes "x=1", which never equals its closer "x".
                temp_token.TagName = (temp_token.IsColor == 1) ? "color" : ((temp_token.IsSize == 1) ? "size" : temp_token.Token.Replace("<", string.Empty).Replace(">", string.Empty).Replace("/", string.Empty));
                tag_list.Add(temp_token);
            }

            // The row falls back to plain characters when it has no tags, an odd tag count, or
            // starts with a closing tag.
            if (tag_list.Count == 0)
                return SimpleBreakInput(Input);

            if (tag_list.Count % 2 != 0)
                return SimpleBreakInput(Input);

            if (tag_list[0].IsStart != 1)
                return SimpleBreakInput(Input);

            // This stack check ensures every closing tag matches the most recently opened tag. For
            // example, "<b><i>x</b></i>" fails at "</b>" because "i" is on top. Openers still left
            // unclosed at the end pass this check.
            List<TagToken> check_pipeline = new List<TagToken>();
            check_pipeline.Add(tag_list[0]);

            for (j = 1; j < tag_list.Count; j++)
            {
                if (tag_list[j].IsStart == 1)
                {
                    check_pipeline.Add(tag_list[j]);
                    continue;
                }
                else
                {
                    // A closer arriving with nothing open is rejected. For example,
                    // "<b></b></i><i>" has an even count and starts with an opener, but the third
                    // tag finds the stack empty.
                    if (check_pipeline.Count == 0)
                        return SimpleBreakInput(Input);

                    // Uses an ordinal compare of tag names, so names differing only in case do not
                    // match.
                    if (string.Compare(tag_list[j].TagName, check_pipeline[check_pipeline.Count - 1].TagName) != 0)
                        return SimpleBreakInput(Input);

                    check_pipeline.RemoveAt(check_pipeline.Count - 1);
                }
            }

            List<string> token_list = new List<string>();

            int startPoint = 0;
            string Token;
            int flag_ignore;
            List<TagToken> temp_tag_list = new List<TagToken>();

            // Second pass: walks the row by character index, consuming tags when the index hits a
            // tag start and emitting each other character as one token.
            while (startPoint < Input.Length)
            {
                flag_ignore = 0;


                // Every index is checked against every tag start, so the cost grows with
                // characters times tags.
                for (j = 0; j < tag_list.Count; j++)
                {
                    if (startPoint == tag_list[j].Start_Index)
                    {
                        flag_ignore = 1;

                        if (tag_list[j].IsStart == 1)
                        {
                            // temp_tag_list holds the tags open at the current position, in
                            // opening order. These are the prefix for each emitted character.
                            temp_tag_list.Add(tag_list[j]);
                        }
                        else
                        {
                            if (temp_tag_list.Count == 0)
                                return SimpleBreakInput(Input);

                            temp_tag_list.RemoveAt(temp_tag_list.Count - 1);
                        }

                        // Jumps past the whole tag so none of its characters become visible
                        // tokens.
                        startPoint += tag_list[j].Length;

                        break;

                    }
                }

                // The while loop re-tests the new index, so adjacent tags such as "<b><i>" are
                // consumed one after another.
                if (flag_ignore == 1)
                    continue;

                Token = string.Empty;

                // Reopens every currently open tag before the character, outermost first.
                for (j = 0; j < temp_tag_list.Count; j++)
                {
                    Token += temp_tag_list[j].Token;
                }

                Token += Input[(int)startPoint];

                for (j = temp_tag_list.Count - 1; j >= 0; j--)
                {
                    // Closing tags are added in reverse of the order the tags were opened, and
                    // colour and size tags close by their bare name.
                    Token += (temp_tag_list[j].IsColor == 1) ? "</color>" : ((temp_tag_list[j].IsSize == 1) ? "</size>" : ("</" + temp_tag_list[j].TagName + ">"));
                }

                // Openers that were never closed are still closed inside each token, so each token
                // is balanced on its own.
                token_list.Add(Token);
                startPoint += 1;
            }

            return token_list;
        }

        /// <summary>
        /// Splits on the markers "&lt;&lt;color=[", "]&gt;&gt;" and "&lt;&lt;/color&gt;&gt;", then
        /// emits one string per character. Text inside a marker pair with a recognised colour name
        /// is wrapped in a colour tag. For example,
        /// "a&lt;&lt;color=[red]&gt;&gt;bc&lt;&lt;/color&gt;&gt;d" splits into "a", "red", "bc",
        /// "d" and yields "a", "&lt;color=\"red\"&gt;b&lt;/color&gt;",
        /// "&lt;color=\"red\"&gt;c&lt;/color&gt;", "d".
        /// </summary>
        public string[] ColorLineTransform(string Input)
        {
            int i, j;
            string[] tokens = Input.Split(new[]
            {
                "<<color=[", "]>>", "<</color>>"
            }, StringSplitOptions.None);
            // Each output entry comes from exactly one input character and marker text produces
            // none, so Input.Length is enough room.
            string[] para_list = new string[Input.Length];
            int para_counter = 0;

            for (i = 0; i < tokens.Length; i++)
            {
                // Empty pieces come from adjacent markers or a marker at either end, and they add
                // nothing.
                if (string.IsNullOrEmpty(tokens[i]))
                    continue;

                // A piece is treated as a colour name only if IsColor accepts it and a following
                // piece exists. A name it rejects, such as "blue", is emitted as plain letters.
                if (i < tokens.Length - 1 && IsColor(tokens[i]) == 1)
                {
                    for (j = 0; j < tokens[i + 1].Length; j++)
                    {
                        para_list[para_counter++] = "<color=\"" + tokens[i] + "\">" + tokens[i + 1][j] + "</color>";
                    }

                    // Skips the text piece just wrapped so it is not emitted a second time.
                    i++;
                }
                else
                {
                    for (j = 0; j < tokens[i].Length; j++)
                    {
                        para_list[para_counter++] = tokens[i][j].ToString();
                    }
                }
            }

            // Copies into an array sized to the entries actually filled.
            string[] ret = new string[para_counter];

            for (i = 0; i < para_counter; i++)
            {
                ret[i] = para_list[i];
            }

            return ret;

        }


        /// <summary>
        /// Returns 1 only for "Red", "red", "yellow" and "Yellow". The switch is case-sensitive, so
        /// "RED" gives 0.
        /// </summary>
        public int IsColor(string input)
        {
            switch (input)
            {
                case "Red":
                    return 1;
                case "red":
                    return 1;
                case "yellow":
                    return 1;
                case "Yellow":
                    return 1;
            }

            return 0;
        }

        /// <summary>
        /// Sets the name plate sprite and returns the ID it chose, which ShowMessageDefault stores
        /// in the log entry. The self flag wins first and returns 100. Next, a default line with an
        /// empty title returns 101. Otherwise, the character is looked up from the table entry,
        /// then the voice clip name, then the title, in that order.
        /// </summary>
        public int SetTitleColor(S3StoryV3TableDef_Characters CharacterTableData, string Title, string VoiceLink, int Flag_Self, int Flag_Default)
        {
            if (Flag_Self == 1)
            {
                master.Objects.ChatBox_Title_Back.SetImage(Resources.Load<Sprite>("Scenario/02_story_text/heroine_name_base"));
                return 100;
            }
            else if (Flag_Default == 1 && string.IsNullOrEmpty(Title))
            {
                master.Objects.ChatBox_Title_Back.SetImage(Resources.Load<Sprite>("Scenario/02_story_text/nocolor_name_base"));
                return 101;
            }

            CharaStableData stable_data = null;
            int ID = -1;

            if (CharacterTableData != null)
            {
                Debug.Log("SetTitleColor: Type1 " + CharacterTableData.CharaName);
                stable_data = fentaNor.SingletonMonoBehaviour<MemberDataManager>.Instance.GetCharacterStableData(CharacterTableData);
                // A failed lookup leaves ID at -1, which falls through to the mob plate below.
                ID = (stable_data == null) ? -1 : stable_data.UnitID;
            }
            else if (!string.IsNullOrEmpty(VoiceLink))
            {
                Debug.Log("SetTitleColor: Type2 " + VoiceLink);
                stable_data = fentaNor.SingletonMonoBehaviour<MemberDataManager>.Instance.Get_CharaStableData_By_Catching_String(VoiceLink);

                ID = (stable_data == null) ? -1 : stable_data.UnitID;
            }
            else if (!string.IsNullOrEmpty(Title))
            {
                Debug.Log("SetTitleColor: Type3 " + Title);
                stable_data = fentaNor.SingletonMonoBehaviour<MemberDataManager>.Instance.Get_CharaStableData_By_Catching_String(Title);
                ID = (stable_data == null) ? -1 : stable_data.UnitID;
            }
            else
            {
                ID = -1;
            }



            // UnitIDs 1 to 7 have their own plates. Any other value, including -1, uses the mob
            // plate. Cases 100 and 101 can only be reached if a looked-up UnitID has that value,
            // because the flag paths return early.
            switch (ID)
            {
                case 1:
                    master.Objects.ChatBox_Title_Back.SetImage(Resources.Load<Sprite>("Scenario/02_story_text/opal_name_base"));
                    break;
                case 2:
                    master.Objects.ChatBox_Title_Back.SetImage(Resources.Load<Sprite>("Scenario/02_story_text/ruby_name_base"));
                    break;
                case 3:
                    master.Objects.ChatBox_Title_Back.SetImage(Resources.Load<Sprite>("Scenario/02_story_text/diamond_name_base"));
                    break;
                case 4:
                    master.Objects.ChatBox_Title_Back.SetImage(Resources.Load<Sprite>("Scenario/02_story_text/sapphire_name_base"));
                    break;
                case 5:
                    master.Objects.ChatBox_Title_Back.SetImage(Resources.Load<Sprite>("Scenario/02_story_text/emerald_name_base"));
                    break;
                case 6:
                    master.Objects.ChatBox_Title_Back.SetImage(Resources.Load<Sprite>("Scenario/02_story_text/pearl_name_base"));
                    break;
                case 7:
                    master.Objects.ChatBox_Title_Back.SetImage(Resources.Load<Sprite>("Scenario/02_story_text/araki_name_base"));
                    break;
                case 100:
                    master.Objects.ChatBox_Title_Back.SetImage(Resources.Load<Sprite>("Scenario/02_story_text/heroine_name_base"));
                    break;
                case 101:
                    master.Objects.ChatBox_Title_Back.SetImage(Resources.Load<Sprite>("Scenario/02_story_text/nocolor_name_base"));
                    break;
                default:
                    master.Objects.ChatBox_Title_Back.SetImage(Resources.Load<Sprite>("Scenario/02_story_text/mob_name_base"));
                    break;
            }

            return ID;

        }
        /// <summary>
        /// Returns the lower-cased voice file name for this line, or null for no voice. An explicit
        /// sound name is used directly. Otherwise, recent executed commands are searched for an
        /// "OpenVO" music command whose clip belongs to the speaker.
        /// </summary>
        public string CheckVoiceLink(string Title = null, S3StoryV3TableDef_Characters CharacterTableData = null, string Argument = null, int FlagDefault = 0)
        {
            // The global no-scenario-sound flag disables every voice.
            if (TotalDataManager.Instance.Flag_No_Scenario_Sound == 1)
                return null;

            if (!string.IsNullOrEmpty(Argument))
            {
                S3StoryV3TableDef_Sounds sound = null;

                // The sound name must exist in the Sounds table; an unknown name means no voice
                // rather than a fallback search.
                if (!master.Tables.Sounds.TryGetValue(Argument, out sound))
                {
                    Debug.Log("<color=\"red\">CheckVoiceLink Error: Arg6  Sound Name:" + Argument + " Not in Sound Table</color>");
                    return null;
                }

                return sound.FileName.ToLower();
            }

            CharaStableData SourceChara;
            CharaStableData CheckChara = null;

            // The speaker comes from the character table entry when given, otherwise from matching
            // the title string.
            if (CharacterTableData == null)
            {
                if (string.IsNullOrEmpty(Title) && FlagDefault == 0)
                {
                    Debug.Log("<color=\"red\">CheckVoiceLink Error: Title NULL</color>");
                    return null;
                }

                SourceChara = fentaNor.SingletonMonoBehaviour<MemberDataManager>.Instance.Get_CharaStableData_By_Catching_String(Title);
            }
            else
            {
                SourceChara = fentaNor.SingletonMonoBehaviour<MemberDataManager>.Instance.GetCharacterStableData(CharacterTableData);
            }

            // A non-default line must resolve a speaker. From here on, SourceChara is non-null
            // whenever FlagDefault is 0.
            if (SourceChara == null && FlagDefault == 0)
            {
                Debug.Log("<color=\"red\">CheckVoiceLink Error: SourceChara NULL</color>");
                return null;
            }

            // Walks backwards from the newest executed command, looking at no more than 20 of
            // them.
            int i = master.ExcutedCommands.Count - 1;
            int counter = 0;

            while (i >= 0 && counter < 20)
            {
                // An empty command or a "Title" command ends the search.
                if (string.IsNullOrEmpty(master.ExcutedCommands[i].Command))
                    break;

                if (string.Compare(master.ExcutedCommands[i].Command, "Title") == 0)
                    break;

                if (string.Compare(master.ExcutedCommands[i].Command, "Chat") == 0)
                {
                    // A "Default" or "Character" chat command ends the search.
                    if (string.Compare(master.ExcutedCommands[i].Arg[0], "Default") == 0
                      || string.Compare(master.ExcutedCommands[i].Arg[0], "Character") == 0)
                        break;
                }

                if (string.Compare(master.ExcutedCommands[i].Command, "Music") == 0)
                {
                    if (string.IsNullOrEmpty(master.ExcutedCommands[i].Arg[0]))
                    {
                        i--;
                        counter++;
                        continue;
                    }

                    // Music commands other than "OpenVO" are skipped.
                    if (string.Compare(master.ExcutedCommands[i].Arg[0], "OpenVO") != 0)
                    {
                        i--;
                        counter++;
                        continue;
                    }

                    // An "OpenVO" with no clip name ends the search with no voice.
                    if (string.IsNullOrEmpty(master.ExcutedCommands[i].Arg[1]))
                        return null;


                    S3StoryV3TableDef_Sounds sound = null;

                    if (!master.Tables.Sounds.TryGetValue(master.ExcutedCommands[i].Arg[1], out sound))
                    {
                        if (Util.isDebug)
                        {
                            Debug.Log("<color=\"red\">CheckVoiceLink Error: Arg1  Sound Name:" + master.ExcutedCommands[i].Arg[1] + " Not in Sound Table</color>");
                        }

                        return null;
                    }

                    // Identifies whose voice the clip is from its file name.
                    CheckChara = fentaNor.SingletonMonoBehaviour<MemberDataManager>.Instance.Get_CharaStableData_By_Catching_String(sound.FileName);

                    // A default speaker with no resolved character accepts any found clip.
                    if (FlagDefault == 1 && SourceChara == null)
                    {
                        return sound.FileName.ToLower();
                    }
                    else if (CheckChara != null)
                    {
                        // When the clip maps to a character, it is used only if it is the
                        // speaker's own voice. Otherwise the line is silent. SourceChara is
                        // non-null here, as guaranteed by the check above.
                        return (CheckChara.CharaID == SourceChara.CharaID) ? sound.FileName.ToLower() : null;
                    }
                    else
                    {
                        // A clip that maps to no character is used as is.
                        return sound.FileName.ToLower();
                    }

                }

                i--;
                counter++;
            }

            return null;
        }

        /// <summary>
        /// Coroutine that fades in the box if needed, sets title, plate and voice state, reveals
        /// the message token by token, logs it, and then waits according to the auto and fast
        /// modes.
        /// </summary>
        public IEnumerator ShowMessageDefault(string Message, string Title,
                                            S3StoryV3TableDef_Characters CharacterTableData = null,
                                            int Flag_Self = 0, int Flag_Default = 0, string VoiceArgument = null, int Flag_DVD = 0)
        {
            // While the box is already open, the enter button is swapped for its back image during
            // the reveal.
            if (master.Objects.ChatBox.activeSelf)
            {
                master.Objects.ChatBox_EnterButton.SetInvisible();
                master.Objects.ChatBox_EnterButton_Back.SetVisible();
            }

            // The replay link is cleared first so the replay button never points at the previous
            // line's clip.
            master.Objects.ChatBox_Replay_VoiceLink = null;
            // Held at 1 for the whole reveal and cleared at the end of this method.
            master.Flag_Cannot_Use_Full = 1;
            float FadeTime = 0.08f;
            master.Objects.ChatBox_ReplayButton.SetInvisible();
            var VoiceLinkName = CheckVoiceLink(Title, CharacterTableData, VoiceArgument, Flag_Default);

            if (Util.isDebug)
            {
                Debug.Log("test VoiceLinkName=" + VoiceLinkName);
            }

            master.Objects.ChatBox_Replay_VoiceLink = VoiceLinkName;

            if (string.IsNullOrEmpty(VoiceLinkName))
            {
                // With no voice, the VO slot is faded to zero volume over zero seconds, stopped
                // and reset, so the previous line's voice does not keep playing.
                yield return master.StartCoroutine(master.Objects.Music_Slot_VO.ChangeVolume(0.01f * 0f, 0.01f * 0f, 0f, 1, null));
                master.Objects.Music_Slot_VO.source.Stop();
                master.Objects.Music_Slot_VO.ResetClip();
                if (master.Objects.ChatBox.activeSelf)
                    master.Objects.ChatBox_ReplayButton.SetInvisible();
            }
            else
            {
                if (master.Objects.ChatBox.activeSelf)
                    master.Objects.ChatBox_ReplayButton.SetTrans(master.GetChatTransparent());
            }

            int TargetUnitID = -1;

            // First line of a box: activate it, set the title and plate, clear the message, then
            // fade in the background and the title plate over 0.08 seconds. Only the plate fade is
            // awaited.
            if (!master.Objects.ChatBox.activeSelf)
            {
                master.Objects.ChatBox.SetActive(true);
                master.Objects.ChatBox_Title.SetText(Title);
                TargetUnitID = SetTitleColor(CharacterTableData, Title, VoiceLinkName, Flag_Self, Flag_Default);
                master.Objects.ChatBox_EnterButton.SetInvisible();
                master.Objects.ChatBox_EnterButton_Back.SetVisible();
                master.Objects.ChatBox_Message.SetText(string.Empty);
                master.StartCoroutine(master.FadeInPartly(master.Objects.ChatBox_Back.img, master.GetChatTransparent(), FadeTime));
                master.Objects.ChatBox_Title.SetTrans(1f);

                master.Objects.ChatBox_Message.SetTrans(1f);
                yield return master.StartCoroutine(master.FadeInPartly(master.Objects.ChatBox_Title_Back.img, master.GetChatTransparent(), FadeTime));

                if (!string.IsNullOrEmpty(VoiceLinkName))
                    master.Objects.ChatBox_ReplayButton.SetTrans(master.GetChatTransparent());

                if (master.Flag_Story_Fast_Mode == 1)
                {
                    master.Objects.ChatBox_Title_FastMode.SetTrans(master.GetChatTransparent(), true);
                }
                else
                {
                    master.Objects.ChatBox_Title_FastMode.SetInvisible(true);
                }

                if (master.Flag_Story_Auto_Mode == 1)
                {
                    master.Objects.ChatBox_Title_AutoMode.SetTrans(master.GetChatTransparent(), true);
                }
                else
                {
                    master.Objects.ChatBox_Title_AutoMode.SetInvisible(true);
                }
            }
            else
            {
                // Box already open: only the title and plate change, with no fade.
                master.Objects.ChatBox_Title.SetText(Title);
                TargetUnitID = SetTitleColor(CharacterTableData, Title, VoiceLinkName, Flag_Self, Flag_Default);

                if (master.Flag_Story_Fast_Mode == 1)
                {
                    master.Objects.ChatBox_Title_FastMode.SetTrans(master.GetChatTransparent(), true);
                }
                else
                {
                    master.Objects.ChatBox_Title_FastMode.SetInvisible(true);
                }

                if (master.Flag_Story_Auto_Mode == 1)
                {
                    master.Objects.ChatBox_Title_AutoMode.SetTrans(master.GetChatTransparent(), true);
                }
                else
                {
                    master.Objects.ChatBox_Title_AutoMode.SetInvisible(true);
                }

            }


            if (Flag_DVD == 1)
            {
                // DVD lines are drawn in a yellow tint; all others use the standard text colour.
                master.Objects.ChatBox_Message.SetColor(1f, 1f, 0.05f, 1f);
            }
            else
            {
                master.Objects.ChatBox_Message.SetS3Color();
            }

            // Reset here so that only a click made during this reveal skips to the end.
            master.Flag_User_Click_Message_Table = 0;

            // Base delay per token, scaled by StoryTimingRate.
            float TimeClip_Message = 0.025f;
            string Show = string.Empty;

            List<string> TokenList = new List<string>();
            TokenList.Clear();
            string Message_Debug = Message;

            if (Util.isDebug)
                Message_Debug = Message.Replace("<DebugLog>", master.CreateDebugMessage());

            // Both "<endl>" and "\n" break rows. Empty pieces are kept, so consecutive breaks
            // produce blank rows.
            string[] tokens_Pre = SelfNameTransForm(Message_Debug).Split(new[] { "<endl>", "\n" }, StringSplitOptions.None);

            for (int i = 0, setup_count = tokens_Pre.Length; i < setup_count; i++)
            {
                const int EXPECTED_LAST_CHAT_SIZE = 30;

                // Rows of at most 30 characters are kept whole. Longer rows are cut into
                // 30-character slices, so a 65-character row gives 30, 30 and 5. Tag text counts
                // toward the 30.
                if (EXPECTED_LAST_CHAT_SIZE >= tokens_Pre[i].Length)
                {
                    TokenList.Add(tokens_Pre[i]);
                    continue;
                }

                var startPoint = 0;
                while (startPoint < tokens_Pre[i].Length)
                {
                    var Size = tokens_Pre[i].Length - startPoint;
                    if (Size > EXPECTED_LAST_CHAT_SIZE)
                        Size = EXPECTED_LAST_CHAT_SIZE;

                    TokenList.Add(tokens_Pre[i].Substring(startPoint, Size));
                    startPoint += EXPECTED_LAST_CHAT_SIZE;
                }
            }

            TextController chatbox = master.Objects.ChatBox_Message;
            // When this is 1, the per-token wait is skipped, so the rest of the message appears at
            // once. It is set by fast mode or by a click during the reveal.
            int Flag_GotoEnd = 0;

            if (master.Flag_Story_Fast_Mode == 1)
            {
                Flag_GotoEnd = 1;
            }

            for (int i = 0; i < TokenList.Count; i++)
            {
                List<string> parsed_line_list = TagLineTransfrom(TokenList[i]);

                for (int j = 0; j < parsed_line_list.Count; j++)
                {
                    if (master.Flag_User_Click_Message_Table != 0)
                    {
                        Flag_GotoEnd = 1;
                    }

                    if (master.Flag_Story_Fast_Mode == 1)
                    {
                        master.Objects.ChatBox_Title_FastMode.SetTrans(master.GetChatTransparent(), true);
                        Flag_GotoEnd = 1;
                    }

                    // The full text so far is set on every token. Since TagLineTransfrom tokens
                    // are self-closed, each intermediate string is balanced rich text.
                    Show += parsed_line_list[j];

                    chatbox.SetText(Show);

                    if (Flag_GotoEnd == 0)
                        yield return new WaitForSeconds(master.StoryTimingRate * TimeClip_Message);
                }

                // A newline follows every row, including the last, so the logged text ends with
                // '\n'.
                Show += '\n';
            }

            master.Flag_Waiting_User_Clicking_Message_Table = 1;
            // The log keeps the title, final text, voice name and plate ID.
            master.Tables.Logs.Add(new S3StoryV3TableDef_Logs(Title, Show, VoiceLinkName, TargetUnitID));

            // Manual mode waits for a click. Fast mode never waits, even if auto mode is also on,
            // because its branch comes first.
            if (master.Flag_Story_Auto_Mode == 0 && master.Flag_Story_Fast_Mode == 0)
            {
                master.Flag_Waiting_User_Clicking_Message_Table = 1;
            }
            else if (master.Flag_Story_Fast_Mode == 1)
            {
                master.Flag_Waiting_User_Clicking_Message_Table = 0;
            }
            else
            {
                master.Flag_Waiting_User_Clicking_Message_Table = 1;

                // In auto mode, the VO slot is polled every 0.16 × rate seconds until it stops
                // playing, then a further 0.016 × rate seconds pass.
                if (master.Objects.Music_Slot_VO.source.isPlaying)
                {
                    while (master.Objects.Music_Slot_VO.source.isPlaying)
                        yield return new WaitForSeconds(master.StoryTimingRate * 0.16f);

                    yield return new WaitForSeconds(master.StoryTimingRate * 0.016f);
                }

                // Silent lines wait 0.5 + 3 = 3.5 × rate seconds in total before auto mode
                // continues.
                yield return new WaitForSeconds(master.StoryTimingRate * 0.5f);

                if (string.IsNullOrEmpty(VoiceLinkName))
                {
                    yield return new WaitForSeconds(master.StoryTimingRate * 3f);
                }
            }

            if (master.Flag_Story_Auto_Mode == 1)
            {
                master.Flag_Waiting_User_Clicking_Message_Table = 0;
            }

            if (master.Flag_Story_Fast_Mode == 1)
            {
                master.Flag_Waiting_User_Clicking_Message_Table = 0;
            }

            master.Flag_Story_Stop = 1;
            // Released here, at the end of the line.
            master.Flag_Cannot_Use_Full = 0;
        }

        /// <summary>
        /// Runs one chat command, routing on Arg[0]. Flag_Story_Busy is 1 while it runs and is
        /// cleared on every exit except a ShowMessageDefault that never ends.
        /// </summary>
        public override IEnumerator Act(S3StoryV3TableDef_Commands command, S3StoryV3TableDef_Commands next_command, S3StoryV3TableDef_Commands previous_command)
        {
            master.Flag_Story_Busy = 1;
            DebugPrint(command);
            S3StoryV3TableDef_Characters TableCharacter = null;
            S3StoryV3TableDef_Position TablePos = null;
            var Flag_Continue = 0;
            var Flag_DVD = 0;

            // A DVD line is counted only while the DVD box is active and Arg[4] is "DVD".
            if (master.Objects.GlobalEffect_DVD_Box.gameObject.activeSelf)
            {
                if (!string.IsNullOrEmpty(command.Arg[4]) && string.Compare(command.Arg[4], "DVD") == 0)
                {
                    Flag_DVD = 1;
                    master.Objects.CurrentDVDCount++;

                    // Progress is capped at 1. For example, 3 of 4 gives 0.75 and 5 of 4 gives 1.
                    // A total of 0 also gives 1, because the count is at least 1 after the
                    // increment, so no division by zero happens.
                    var ratio = (master.Objects.CurrentDVDCount >= master.Objects.TotalDVDCount) ? 1f : ((float)master.Objects.CurrentDVDCount / (float)master.Objects.TotalDVDCount);

                    master.Objects.DVDBox_Slider.value = ratio;

                    if (Util.isDebug)
                    {
                        Debug.Log("<color=\"yellow\">find DVD Chat!: Count[" + master.Objects.CurrentDVDCount + "/" + master.Objects.TotalDVDCount + "]= " + ratio + "  </color>");
                    }

                }
            }

            switch (command.Arg[0])
            {
                case "Default":
                    // The title "Self" is replaced by the player's first name and marks the line
                    // as self, which selects the heroine plate.
                    var DefTitle = (string.Compare(command.Arg[1], "Self") == 0) ? fentaNor.SingletonMonoBehaviour<TotalDataManager>.Instance.playerdatamanager.GetFirstName() : command.Arg[1];
                    int Flag_Self = (string.Compare(command.Arg[1], "Self") == 0) ? 1 : 0;

                    if (!string.IsNullOrEmpty(command.Arg[2]))
                    {
                        // Arg[2] is an optional character key; an unknown key leaves no character.
                        if (!master.Tables.Characters.TryGetValue(command.Arg[2], out TableCharacter))
                        {
                            TableCharacter = null;
                        }
                    }

                    var DefTitleLine = string.Empty;
                    // "<endl>" is removed from the title by joining its pieces, so "A<endl>B"
                    // shows as "AB".
                    var Tokens = DefTitle.Split(new[] { "<endl>" }, StringSplitOptions.None);

                    for (var i = 0; i < Tokens.Length; i++)
                    {
                        DefTitleLine += Tokens[i];
                    }
                    
                    // Default lines always pass Flag_Default 1, and they take Arg[5] as an
                    // explicit sound name.
                    yield return master.StartCoroutine(ShowMessageDefault(command.Text, DefTitleLine, TableCharacter, Flag_Self, 1, command.Arg[5], Flag_DVD));
                    break;
                case "ChatBoxOff":
                    // Hides the chat box over 0.09875 seconds if it is shown.
                    yield return master.StartCoroutine(HideMessageBoxIfShowed(0.09875f));
                    break;
                case "Character":
                    if (string.IsNullOrEmpty(command.Arg[2]))
                    {
                        S3StoryV3TableDef_Commands FakeCommand = command;
                        // Arg is an array, so this write also changes Arg[0] of the original
                        // command to "Default".
                        FakeCommand.Arg[0] = "Default";
                        yield return master.StartCoroutine(Act(FakeCommand, next_command, previous_command));
                    }

                    // An unknown character key or position key ends the command without showing
                    // the message.
                    if (!master.Tables.Characters.TryGetValue(command.Arg[2], out TableCharacter))
                    {
                        master.Flag_Story_Busy = 0;
                        yield break;

                    }

                    if (!master.Tables.Positions.TryGetValue(command.Arg[3], out TablePos))
                    {
                        master.Flag_Story_Busy = 0;
                        yield break;
                    }

                    // In this route, Arg[5] is a colour change time rather than a sound name; an
                    // empty value means 0.
                    float ColorChangeTime = string.IsNullOrEmpty(command.Arg[5]) ? 0f :
                                            Parse_Float_Parameter(command.Arg[5], 20f, 0.1f, 0.5f, "*");

                    float MoveTime = 0f;

                    // Places the character at the given position, with a move time of 0 and the
                    // parsed colour change time.
                    yield return
                        master.StartCoroutine(ShowCharacter(command.Arg[2], command.Arg[3], MoveTime, ColorChangeTime, 0, Flag_Continue, 0));

                    // A non-zero Flag_Status after ShowCharacter skips the message; the busy flag
                    // is still cleared after the switch.
                    if (Flag_Status != 0)
                    {
                        if (Util.isDebug)
                        {
                            Debug.Log("<color=\"red\">V3Act_Chat: Character Load Failed</color>");
                        }
                        break;
                    }

                    // Arg[1] overrides the character table's TextName as the title.
                    string Title = string.IsNullOrEmpty(command.Arg[1])
                                        ? TableCharacter.TextName
                                        : command.Arg[1];
                    // The speaker is emphasised and brought to the front before the text starts.
                    yield return
                        master.StartCoroutine(master.Objects.EmphaseCharacterUnitStartByName(TableCharacter.CharaName));

                    yield return master.StartCoroutine(ShowFrontCharacter(command.Arg[2]));

                    yield return
                        master.StartCoroutine(ShowMessageDefault(command.Text, Title, TableCharacter, 0, 0, null, Flag_DVD));
                    break;
                // "Special" does nothing beyond the DVD counting above.
                case "Special":

                    break;
                case "ChatLightOff":
                    // Ends the character emphasis started by the Character route.
                    yield return master.StartCoroutine(master.Objects.EmphasizeCharacterUnitEnd());
                    break;
                default:
                    if (Util.isDebug)
                    {
                        Debug.Log("<color=\"red\">V3Act_Chat: Arg1 no meaning</color>");
                    }
                    break;
            }

            // Reached by every route that does not end early, including ones that skip their
            // message.
            master.Flag_Story_Busy = 0;
            yield break;
        }
    }
}
