/*
 * Plays and stops the three story audio slots (background music, voice and sound effect) for the
 * "Music" command. Act picks the action from Arg[0] and looks up Arg[1] in the manager's sound
 * table. It turns the file name into a resource name, loads it into the slot's AudioSource through
 * V2ResourceManager, then starts TurnOnMusic; stop and close actions run TurnOffMusic instead.
 * Fades mostly run as separate coroutines on the manager, so Act can return while a volume is
 * still changing. The background-music fade-out shares master.Flag_TurnOffBgm_Work with OpenBgm,
 * which clears the flag to cancel a fade that is still running.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using LitJson;

using fentaNor;
using Data;
using V2Load;

namespace Story
{
    public class V3Act_Music : V3Actor
    {
        /// <summary>
        /// Selects which of the three slots in master.Objects an on or off call works on.
        /// </summary>
        public enum MusicType
        {
            BGM,
            VO,
            SE
        }

        public V3Act_Music(S3StoryV3Manager master) : base(master)
        {
            this.Type = "Music";
        }

        /// <summary>
        /// Starts a volume ramp over FadeValue from 0 up to the player's configured volume for the
        /// slot, and calls Play at once, so the sound begins quiet and rises. It does not wait for
        /// the ramp to finish, and a slot without an AudioSource is left alone.
        /// </summary>
        public IEnumerator TurnOnMusic(V3Act_Music.MusicType Type, float FadeValue, int Flag_ChangeFromCurrent)
        {
            switch (Type)
            {
                case V3Act_Music.MusicType.BGM:
                    if (null == master.Objects.Music_Slot_BGM.source) break;
                    master.StartCoroutine(master.Objects.Music_Slot_BGM.ChangeVolume(0f, master.GetVolumeBgm(), FadeValue, Flag_ChangeFromCurrent, null));
                    master.Objects.Music_Slot_BGM.source.Play();
                    break;
                case V3Act_Music.MusicType.VO:
                    if (null == master.Objects.Music_Slot_VO.source) break;
                    master.StartCoroutine(master.Objects.Music_Slot_VO.ChangeVolume(0f, master.GetVolumeVO(), FadeValue, Flag_ChangeFromCurrent, null));
                    master.Objects.Music_Slot_VO.source.Play();
                    break;
                case V3Act_Music.MusicType.SE:
                    if (null == master.Objects.Music_Slot_SE.source) break;
                    master.StartCoroutine(master.Objects.Music_Slot_SE.ChangeVolume(0f, master.GetVolumeSE(), FadeValue, Flag_ChangeFromCurrent, null));
                    master.Objects.Music_Slot_SE.source.Play();
                    break;
            }
            yield break;
        }

        /// <summary>
        /// Fades the chosen slot out, then stops it and resets its clip; a slot without an
        /// AudioSource is skipped. Callers either wait on it or let it run in the background.
        /// </summary>
        public IEnumerator TurnOffMusic(V3Act_Music.MusicType Type, float FadeValue, int Flag_ChangeFromCurrent)
        {
            AudioSource Source = null;
            // The background-music fade-out lowers the volume in 20 equal steps. With FadeValue
            // 1.0 and volume 0.8, each step waits 0.95 × 1.0 / 20 = 0.0475 s and removes 0.04, so
            // the fade ends a little before FadeValue has passed.
            int NumOfClip = 20;
            switch (Type)
            {
                case V3Act_Music.MusicType.BGM:
                    if (null == master.Objects.Music_Slot_BGM.source) break;
                    Source = master.Objects.Music_Slot_BGM.source;
                    // A fade below 0.005 s, or a volume already below 0.005, gives a step of 0 and
                    // skips the loop, going straight to the stop.
                    float TimeOfClip = FadeValue < 0.005f ? 0 : 0.95f * FadeValue / (float)NumOfClip;
                    float VolumeClip = Source.volume < 0.005f ? 0 : Source.volume / (float)NumOfClip;

                    // This is 1 while the fade runs. OpenBgm resets it to 0, and each check below
                    // then exits without stopping or clearing the slot, so a newly loaded clip is
                    // not cut off.
                    master.Flag_TurnOffBgm_Work = 1;
                    if (TimeOfClip != 0 && VolumeClip != 0)
                    {
                        for (int i = 0; i < NumOfClip; i++)
                        {
                            if (0 == master.Flag_TurnOffBgm_Work)
                                yield break;

                            // Float rounding can leave the volume just under one step; the loop
                            // then ends early and the volume is forced to 0 below.
                            if (Source.volume >= VolumeClip) 
                                Source.volume -= VolumeClip;
                            else
                                break;
                            yield return new WaitForSeconds(TimeOfClip);

                            if (0 == master.Flag_TurnOffBgm_Work)
                                yield break;
                        }
                    }
                    if (0 == master.Flag_TurnOffBgm_Work)
                        yield break;
                    // Cleared here so that a later OpenBgm sees no fade in progress.
                    master.Flag_TurnOffBgm_Work = 0;

                    Source.volume = 0;
                    master.Objects.Music_Slot_BGM.source.Stop();
                    master.Objects.Music_Slot_BGM.ResetClip();
                    break;
                case V3Act_Music.MusicType.VO:
                    if (null == master.Objects.Music_Slot_VO.source) break;
                    // The voice and effect slots use the slot's own ChangeVolume down to 0 and
                    // wait for it to finish before stopping and resetting. They have no cancel
                    // flag.
                    yield return master.StartCoroutine(master.Objects.Music_Slot_VO.ChangeVolume(0f, 0f, FadeValue, Flag_ChangeFromCurrent, null));
                    master.Objects.Music_Slot_VO.source.Stop();
                    master.Objects.Music_Slot_VO.ResetClip();
                    break;
                case V3Act_Music.MusicType.SE:
                    if (null == master.Objects.Music_Slot_SE.source) break;
                    yield return master.StartCoroutine(master.Objects.Music_Slot_SE.ChangeVolume(0f, 0f, FadeValue, Flag_ChangeFromCurrent, null));
                    master.Objects.Music_Slot_SE.source.Stop();
                    master.Objects.Music_Slot_SE.ResetClip();
                    break;
            }
            yield break;
        }

        /// <summary>
        /// Sets Flag_Story_Busy for the command and clears it on every exit path, including the
        /// early exits. Fades started without waiting may still be running after the flag is
        /// cleared.
        /// </summary>
        public override IEnumerator Act(S3StoryV3TableDef_Commands command, S3StoryV3TableDef_Commands next_command, S3StoryV3TableDef_Commands previous_command)
        {
            // Style Busy
            master.Flag_Story_Busy = 1;

            this.DebugPrint(command);

            S3StoryV3TableDef_Sounds TableSound = null;
            // The fade time comes from Arg[5], scaled by master.StoryTimingRate. An empty Arg[5]
            // gives 0, which makes every ramp immediate.
            float FadeValue = string.IsNullOrEmpty(command.Arg[5]) ? 0 : (master.StoryTimingRate * this.Parse_Float_Parameter(command.Arg[5], 10, 0.1f, 0.5f, "*"));

            string Name = command.Arg[0];
            if (Name != null)
            {
                if ((Name == "OpenBgm"))
                {
                    // An unknown sound name ends the command at once, with the busy flag cleared
                    // first so the story is not left blocked.
                    if (false == master.Tables.Sounds.TryGetValue(command.Arg[1], out TableSound))
                    {
                        if (Util.isDebug) Debug.Log("<color=\"red\">V3Act_Music:Sound Name:" + command.Arg[1] + " Not in Sound Table</color>");
                        master.Flag_Story_Busy = 0;
                        yield break;
                    }

                    // inner bgm has name postfix "_bgm"
                    string Adjusted_Name = TableSound.FileName.ToLower();
                    // The name is lowercased and gets "_bgm" appended unless it already ends with
                    // it. For example, "Theme" becomes "theme_bgm", while "Field_BGM" stays
                    // "field_bgm".
                    if (Adjusted_Name.Length >= 4 && 0 == string.Compare(Adjusted_Name.Substring(Adjusted_Name.Length - 4), "_bgm"))
                    {
                    }
                    else
                    {
                        Adjusted_Name = (Adjusted_Name + "_bgm");
                    }

                    // Clearing this before the load makes a fade-out that is still running exit at
                    // its next check, instead of stopping the clip loaded next.
                    master.Flag_TurnOffBgm_Work = 0;
                    yield return new WaitForSeconds(0.005f);
                    // Awaited so the clip is in the source before TurnOnMusic calls Play.
                    yield return master.StartCoroutine(
						V2ResourceManager.Instance.LoadSoundToSound(
                            Adjusted_Name, master.Objects.Music_Slot_BGM.source, 1));

                    // Started without waiting, so Act finishes while the music fades in.
                    master.StartCoroutine(this.TurnOnMusic(V3Act_Music.MusicType.BGM, FadeValue, 0));

                }
                else
                {
                    if ((Name == "StopBgm"))
                    {
                        // This acts only when a clip is loaded. When the very next command is a
                        // Music OpenBgm, Act waits for the whole fade-out, so the stop and reset
                        // finish before the new clip goes into the same source. Otherwise the fade
                        // runs in the background and the story moves on.
                        if (null != master.Objects.Music_Slot_BGM.source.clip)
                        {
                            // Check next
                            if (null != next_command && 0 == string.Compare(next_command.Arg[0], "OpenBgm") && 0 == string.Compare(next_command.Command, "Music"))
                            {
                                // "Close and Load"; do Close with no wait time
                                Debug.Log("Continuous Close/Open Music!!");
                                yield return master.StartCoroutine(this.TurnOffMusic(V3Act_Music.MusicType.BGM, FadeValue, 1));
                            }
                            else
                            {
                                master.StartCoroutine(this.TurnOffMusic(V3Act_Music.MusicType.BGM, FadeValue, 1));
                            }

                        }
                    }
                    else
                    {
                        // CloseBgm behaves exactly like StopBgm, including its use of the fade
                        // time from Arg[5].
                        if ((Name == "CloseBgm"))
                        {
                            if (null != master.Objects.Music_Slot_BGM.source.clip)
                            {
                                // Check next
                                if (null != next_command && 0 == string.Compare(next_command.Arg[0], "OpenBgm") && 0 == string.Compare(next_command.Command, "Music"))
                                {
                                    // "Close and Load"; do Close with no wait time
                                    Debug.Log("Continuous Close/Open Music!!");
                                    yield return master.StartCoroutine(this.TurnOffMusic(V3Act_Music.MusicType.BGM, FadeValue, 1));
                                }
                                else
                                {
                                    master.StartCoroutine(this.TurnOffMusic(V3Act_Music.MusicType.BGM, FadeValue, 1));
                                }

                            }
                        }
                        else
                        {
                            if ((Name == "OpenVO"))
                            {
                                // Voice is skipped entirely in fast mode, or when the player's
                                // option turns off scenario sound. Background music and effects
                                // are not checked this way.
                                if (1 == master.Flag_Story_Fast_Mode)
                                {
                                    // Skip playing VO under fast mode                                    
                                    master.Flag_Story_Busy = 0;
                                    yield break;
                                }
                                else if (1 == Data.TotalDataManager.Instance.Flag_No_Scenario_Sound)
                                {
                                    // No VO/BGM/SE should play due to Option Setting
                                    master.Flag_Story_Busy = 0;
                                    yield break;
                                }

                                if (false == master.Tables.Sounds.TryGetValue(command.Arg[1], out TableSound))
                                {
                                    if (Util.isDebug) Debug.Log("<color=\"red\">V3Act_Music:Sound Name:" + command.Arg[1] + " Not in Sound Table</color>");
                                    master.Flag_Story_Busy = 0;
                                    yield break;
                                }

                                // inner VO has file name format "Voice/1000097","System/VoiceStory#" and "Voice_story/2001108_01_02")
                                string VOFileName = null;
                                // Only the part after the last '/' is used, lowercased. For
                                // example, "Voice/1000097" becomes "1000097", and a name with no
                                // '/' is just lowercased.
                                int SplitPos = TableSound.FileName.LastIndexOf('/');
                                if (0 > SplitPos) VOFileName = TableSound.FileName.ToLower();
                                else VOFileName = TableSound.FileName.ToLower().Substring(SplitPos+1);
                                if (Util.isDebug) Debug.Log("<color=\"yellow\">V Open VO with main =" + VOFileName + "</color>");

                                // Awaited so the voice clip is loaded before it is played.
                                yield return master.StartCoroutine(
									V2ResourceManager.Instance.LoadSoundToSound(
                                        VOFileName, master.Objects.Music_Slot_VO.source, 0));

                                master.StartCoroutine(this.TurnOnMusic(V3Act_Music.MusicType.VO, FadeValue, 0));

                            }
                            else
                            {
                                if ((Name == "StopVO"))
                                {
                                    // Follows the same rule as the background-music stop: Act
                                    // waits for the fade only when the next command is a Music
                                    // OpenVO.
                                    if (null != master.Objects.Music_Slot_VO.source.clip)
                                    {
                                        // Check next
                                        if (null != next_command && 0 == string.Compare(next_command.Arg[0], "OpenVO") && 0 == string.Compare(next_command.Command, "Music"))
                                        {
                                            // "Close and Load"; do Close with no wait time
                                            Debug.Log("Continuous Close/Open Music!!");
                                            yield return master.StartCoroutine(this.TurnOffMusic(V3Act_Music.MusicType.VO, FadeValue, 1));
                                        }
                                        else
                                        {
                                            master.StartCoroutine(this.TurnOffMusic(V3Act_Music.MusicType.VO, FadeValue, 1));
                                        }

                                    }
                                }
                                else
                                {
                                    if ((Name == "CloseVO"))
                                    {
                                        // Close differs from Stop only in ignoring Arg[5]. The
                                        // fade is forced to 0, so the voice cuts off at once.
                                        FadeValue = 0f;
                                        if (null != master.Objects.Music_Slot_VO.source.clip)
                                        {
                                            // Check next
                                            if (null != next_command && 0 == string.Compare(next_command.Arg[0], "OpenVO") && 0 == string.Compare(next_command.Command, "Music"))
                                            {
                                                // "Close and Load"; do Close with no wait time
                                                Debug.Log("Continuous Close/Open Music!!");
                                                yield return master.StartCoroutine(this.TurnOffMusic(V3Act_Music.MusicType.VO, FadeValue, 1));
                                            }
                                            else
                                            {
                                                master.StartCoroutine(this.TurnOffMusic(V3Act_Music.MusicType.VO, FadeValue, 1));
                                            }

                                        }
                                    }
                                    else
                                    {
                                        if ((Name == "OpenSE"))
                                        {
                                            // Unlike voice, effects are not skipped in fast mode
                                            // or by the sound option.
                                            if (false == master.Tables.Sounds.TryGetValue(command.Arg[1], out TableSound))
                                            {
                                                if (Util.isDebug) Debug.Log("<color=\"red\">V3Act_Music:Sound Name:" + command.Arg[1] + " Not in Sound Table</color>");
                                                master.Flag_Story_Busy = 0;
                                                yield break;
                                            }

                                            // inner SE has name postfix "_se"
                                            string Adjusted_Name = TableSound.FileName.ToLower();
                                            // Follows the same suffix rule with "_se"; for
                                            // example, "Door" becomes "door_se".
                                            if (Adjusted_Name.Length >= 3 && 0 == string.Compare(Adjusted_Name.Substring(Adjusted_Name.Length - 3), "_se"))
                                            {
                                            }
                                            else
                                            {
                                                Adjusted_Name = (Adjusted_Name + "_se");
                                            }
                                            yield return master.StartCoroutine(
												V2ResourceManager.Instance.LoadSoundToSound(
                                                    Adjusted_Name, master.Objects.Music_Slot_SE.source, 0));

                                            master.StartCoroutine(this.TurnOnMusic(V3Act_Music.MusicType.SE, FadeValue, 0));

                                        }
                                        else
                                        {
                                            if ((Name == "StopSE"))
                                            {
                                                if (null != master.Objects.Music_Slot_SE.source.clip)
                                                {
                                                    // Check next
                                                    if (null != next_command && 0 == string.Compare(next_command.Arg[0], "OpenSE") && 0 == string.Compare(next_command.Command, "Music"))
                                                    {
                                                        // "Close and Load"; do Close with no wait time
                                                        Debug.Log("Continuous Close/Open Music!!");
                                                        yield return master.StartCoroutine(this.TurnOffMusic(V3Act_Music.MusicType.SE, FadeValue, 1));
                                                    }
                                                    else
                                                    {
                                                        master.StartCoroutine(this.TurnOffMusic(V3Act_Music.MusicType.SE, FadeValue, 1));
                                                    }


                                                }
                                            }
                                            else
                                            {
                                                if ((Name == "CloseSE"))
                                                {
                                                    // As with CloseVO, the fade is forced to 0 so the
                                                    // effect stops at once.
                                                    FadeValue = 0f;
                                                    if (null != master.Objects.Music_Slot_SE.source.clip)
                                                    {
                                                        // Check next
                                                        if (null != next_command && 0 == string.Compare(next_command.Arg[0], "OpenSE") && 0 == string.Compare(next_command.Command, "Music"))
                                                        {
                                                            // "Close and Load"; do Close with no wait time
                                                            Debug.Log("Continuous Close/Open Music!!");
                                                            yield return master.StartCoroutine(this.TurnOffMusic(V3Act_Music.MusicType.SE, FadeValue, 1));
                                                        }
                                                        else
                                                        {
                                                            master.StartCoroutine(this.TurnOffMusic(V3Act_Music.MusicType.SE, FadeValue, 1));
                                                        }


                                                    }
                                                }
                                                else
                                                {
                                                    // An unrecognized Arg[0] only logs in debug builds,
                                                    // and the command does nothing.
                                                    if (Util.isDebug) Debug.Log("<color=\"red\">V3Act_Music: Arg1 no meaning</color>");
                                                }
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }
            else
            {
                if (Util.isDebug) Debug.Log("<color=\"red\">V3Act_Music: Arg1 no meaning</color>");
            }

            // Style Not Busy
            master.Flag_Story_Busy = 0;
        }


        // Requirement
        // MusicType
        // Command      = "Music"
        // Arg[0]       = "OpenBgm"/"StopBgm"/"CloseBgm"/"OpenVO"/"StopVO"/"CloseVO"/"OpenSE"/"StopSE"/"CloseSE"
        // Arg[1]       = Sound Name from Table Sound
        // Arg[5]       = Fade Time/ 0.1/0.5 sec; Default = 0
        // Return
        // NULL

    }
}
