/*
 * Runs background commands for the story. Act reads the sub-command from Arg[0], the texture name
 * from Arg[1] and the fade time from Arg[5]. It checks the name against the texture table and its
 * type, then drives the shared ShowBackground routine on either the normal layers or the event
 * (CG) layers. master.Flag_Story_Busy stays 1 from entry until each return. Change and Close stop
 * the voice slot first, and those two plus ChangeEvent and CloseEvent hide the message box before
 * the swap.
 */
using UnityEngine;
using System.Collections;
using V2Load;
using fentaNor;
using System.Collections.Generic;
using System;

namespace Story
{
	public class V3Act_Background : V3Actor
		{
		public V3Act_Background (S3StoryV3Manager master) : base(master)
		{
			Type = "Background";
		}
		public override IEnumerator Act(S3StoryV3TableDef_Commands command, S3StoryV3TableDef_Commands next_command, S3StoryV3TableDef_Commands previous_command)
		{
			// Every exit path below sets this back to 0; a new early return must do the same, or
			// the story stays marked busy.
			master.Flag_Story_Busy = 1;
			DebugPrint(command);
			S3StoryV3TableDef_Textures TableTexture = null;
			switch(command.Arg[0])
				{
					case "Show":
						// Show requires the texture to exist and to be typed "bg"; on any failure
						// the command ends with nothing drawn.
						if (!master.Tables.Textures.TryGetValue(command.Arg[1], out TableTexture))
							{
								if(Util.isDebug)
									Debug.Log("<color=\"red\">V3Act_Background:Texture Name:" + command.Arg[1] + " Not in Texture Table</color>");
								master.Flag_Story_Busy = 0;
								yield break;
							}
						if (string.IsNullOrEmpty(TableTexture.Type))
							{
								if(Util.isDebug)
									Debug.Log("<color=\"red\">V3Act_Background:Texture Name:" + command.Arg[1] + " Type NULL</color>");
								master.Flag_Story_Busy = 0;
								yield break;
							}
						if (string.Compare(TableTexture.Type, "bg") != 0)
							{
								if(Util.isDebug)
									Debug.Log("<color=\"red\">V3Act_Background:Texture Name:" + command.Arg[1] + " Type {" + TableTexture.Type + "} != bg</color>");
								master.Flag_Story_Busy = 0;
								yield break;
							}
						// If the next command starts a long background or total effect, the fade
						// is launched without waiting so that the effect runs alongside it. This
						// reads next_command's fields, so Show needs a next command to be present.
						if (
							(string.Compare("BackgroundEffect", next_command.Command) == 0 && string.Compare("LongEffect", next_command.Arg[0]) == 0)
							|| (string.Compare("TotalEffect", next_command.Command) == 0 && string.Compare("LongEffect", next_command.Arg[0]) == 0)
						)
							{
								if (Util.isDebug)
									Debug.Log("<color=\"white\">V3Act_Background: Show Background at the same time</color>");
								master.StartCoroutine(ShowBackground(master.Objects.Background_Mid, master.Objects.Background_Front, command.Arg[1], command.Arg[5]));
							}
						else
							{
								yield return master.StartCoroutine(ShowBackground(master.Objects.Background_Mid, master.Objects.Background_Front, command.Arg[1], command.Arg[5]));
							}
						break;
					// Change validates like Show, then silences the voice slot and hides the chat
					// box before the crossfade, and it always waits for that crossfade.
					case "Change":
						if (!master.Tables.Textures.TryGetValue(command.Arg[1], out TableTexture))
							{
								if(Util.isDebug)
									Debug.Log("<color=\"red\">V3Act_Background:Texture Name:" + command.Arg[1] + " Not in Texture Table</color>");
								master.Flag_Story_Busy = 0;
								yield break;
							}
						if (string.IsNullOrEmpty(TableTexture.Type))
							{
								if(Util.isDebug)
									Debug.Log("<color=\"red\">V3Act_Background:Texture Name:" + command.Arg[1] + " Type NULL</color>");
								master.Flag_Story_Busy = 0;
								yield break;
							}
						if (string.Compare(TableTexture.Type, "bg") != 0)
							{
								if(Util.isDebug)
									Debug.Log("<color=\"red\">V3Act_Background:Texture Name:" + command.Arg[1] + " Type {" + TableTexture.Type + "} != bg</color>");
								master.Flag_Story_Busy = 0;
								yield break;
							}
						if (null != master.Objects.Music_Slot_VO.source)
							master.Objects.Music_Slot_VO.source.Stop();
						yield return master.StartCoroutine(HideMessageBoxIfShowed());
						yield return master.StartCoroutine(ShowBackground(master.Objects.Background_Mid, master.Objects.Background_Front, command.Arg[1], command.Arg[5]));
						// ShowBackground sets Flag_Status; a nonzero value here is only logged,
						// and the command still completes.
						if (Flag_Status != 0)
							{
								if(Util.isDebug)
									Debug.Log("<color=\"red\">V3Act_Background: Background Load Failed</color>");
							}
						break;
					// Close passes no texture, which makes ShowBackground fade the normal layer
					// out to transparent and reset it.
					case "Close":
						if (null != master.Objects.Music_Slot_VO.source)
							master.Objects.Music_Slot_VO.source.Stop();
						yield return master.StartCoroutine(HideMessageBoxIfShowed());
						yield return master.StartCoroutine(ShowBackground(master.Objects.Background_Mid, null, null, command.Arg[5]));
						if (Flag_Status != 0)
							{
								if(Util.isDebug)
									Debug.Log("<color=\"red\">V3Act_Background: Background Load Failed</color>");
							}
						break;
					// ShowEvent targets the CG layers in event mode, and the texture must be typed
					// "bgevent" rather than "bg".
					case "ShowEvent":
						if (!master.Tables.Textures.TryGetValue(command.Arg[1], out TableTexture))
							{
								if(Util.isDebug)
									Debug.Log("<color=\"red\">V3Act_Background:Texture Name:" + command.Arg[1] + " Not in Texture Table</color>");
								master.Flag_Story_Busy = 0;
								yield break;
							}
						if (string.IsNullOrEmpty(TableTexture.Type))
							{
								if(Util.isDebug)
									Debug.Log("<color=\"red\">V3Act_Background:Texture Name:" + command.Arg[1] + " Type NULL</color>");
								master.Flag_Story_Busy = 0;
								yield break;
							}
						if (string.Compare(TableTexture.Type, "bgevent") != 0)
							{
								if(Util.isDebug)
									Debug.Log("<color=\"red\">V3Act_Background:Texture Name:" + command.Arg[1] + " Type {" + TableTexture.Type + "} != bg</color>");
								master.Flag_Story_Busy = 0;
								yield break;
							}
						yield return master.StartCoroutine(ShowBackground(master.Objects.Background_CG, master.Objects.Background_CGFront, command.Arg[1], command.Arg[5], 1));
						if (Flag_Status != 0)
							{
								if(Util.isDebug)
									Debug.Log("<color=\"red\">V3Act_Background: Background Load Failed</color>");
							}
						break;
					// ChangeEvent is ShowEvent with the message box hidden first; unlike Change,
					// it does not stop the voice slot.
					case "ChangeEvent":
						if (!master.Tables.Textures.TryGetValue(command.Arg[1], out TableTexture))
							{
								if(Util.isDebug)
									Debug.Log("<color=\"red\">V3Act_Background:Texture Name:" + command.Arg[1] + " Not in Texture Table</color>");
								master.Flag_Story_Busy = 0;
								yield break;
							}
						if (string.IsNullOrEmpty(TableTexture.Type))
							{
								if(Util.isDebug)
									Debug.Log("<color=\"red\">V3Act_Background:Texture Name:" + command.Arg[1] + " Type NULL</color>");
								master.Flag_Story_Busy = 0;
								yield break;
							}
						if (string.Compare(TableTexture.Type, "bgevent") != 0)
							{
								if(Util.isDebug)
									Debug.Log("<color=\"red\">V3Act_Background:Texture Name:" + command.Arg[1] + " Type {" + TableTexture.Type + "} != bg</color>");
								master.Flag_Story_Busy = 0;
								yield break;
							}
						yield return master.StartCoroutine(HideMessageBoxIfShowed());
						yield return master.StartCoroutine(ShowBackground(master.Objects.Background_CG, master.Objects.Background_CGFront, command.Arg[1], command.Arg[5], 1));
						if (Flag_Status != 0)
							{
								if(Util.isDebug)
									Debug.Log("<color=\"red\">V3Act_Background: Background Load Failed</color>");
							}
						break;
					// CloseEvent skips the table checks because no texture is loaded; the CG
					// layers are faded out and deactivated.
					case "CloseEvent":
						yield return master.StartCoroutine(HideMessageBoxIfShowed());
						yield return master.StartCoroutine(ShowBackground(master.Objects.Background_CG, null, null, command.Arg[5], 1));
						if (Flag_Status != 0)
							{
								if(Util.isDebug)
									Debug.Log("<color=\"red\">V3Act_Background: Background Load Failed</color>");
							}
						break;
					// Unknown sub-commands are logged and ignored; the busy flag is still cleared
					// below.
					default:
						if(Util.isDebug)
							Debug.Log("<color=\"red\">V3Act_Background: Arg1 no meaning</color>");
						break;
				}
			master.Flag_Story_Busy = 0;
			yield break;
		}
	}
	}
