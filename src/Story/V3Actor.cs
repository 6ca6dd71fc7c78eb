/*
 * Base for story command actors. Each subclass implements Act as a coroutine, and the helpers here
 * load, move, swap and close characters and backgrounds through the manager's tables and scene
 * objects. Because this class is not a MonoBehaviour, its helpers run as coroutines started on the
 * manager. Flag_Status is shared by several helpers, which set it to 1 on entry and to 0 on
 * success; callers read it right after waiting on a helper. Text parameters such as fade times go
 * through the clamping parsers, and most durations are then scaled by master.StoryTimingRate.
 */
using UnityEngine;
using System.Collections;
using fentaNor;
using V2Load;

using System.Collections.Generic;
using System;

namespace Story
{
	public abstract class V3Actor
		{
		/// <summary>
		/// Label shown in DebugPrint output; subclasses overwrite the "BaseAct" default in their
		/// constructors.
		/// </summary>
		public string Type;
		protected S3StoryV3Manager master;
		/// <summary>
		/// 0 after a helper has succeeded, 1 while it runs or after it has failed. Helpers that
		/// exit before setting it leave the previous value in place.
		/// </summary>
		public int Flag_Status;

		/// <summary>
		/// Runs one command. The neighbouring commands are passed so that an actor can adjust to
		/// what comes next, as the background actor does; either one may go unused.
		/// </summary>
		public abstract IEnumerator Act(S3StoryV3TableDef_Commands command
			, S3StoryV3TableDef_Commands next_command
			, S3StoryV3TableDef_Commands previous_command);

		public V3Actor (S3StoryV3Manager manager)
		{
			master = manager;
			Type = "BaseAct";
			Flag_Status = 0;
		}
		public void DebugPrint(S3StoryV3TableDef_Commands command)
		{
			if(Util.isDebug)
				Debug.Log("Current Act type[" + Type + "]with command: " + command.GetTotalCommand());
		}
		/// <summary>
		/// Returns Default when input equals the pattern (a bare "*" by default) or does not parse;
		/// otherwise it clamps the value into LowerBound..UpperBound. Example with bounds 20 and
		/// 0.1 and default 0.5: "30" gives 20, "0" gives 0.1, and "*" and "abc" give 0.5. A null
		/// input fails to parse and also yields Default.
		/// </summary>
		public float Parse_Float_Parameter(string input, float UpperBound, float LowerBound, float Default, string pattern = "*")
		{
			float Value;
			if (string.Compare(input, pattern) != 0)
				{
					if (float.TryParse(input, out Value))
						{
							if(Value > UpperBound)
								Value = UpperBound;
							if(Value < LowerBound)
								Value = LowerBound;
						}
					else
						Value = Default;
				}
			else
				Value = Default;
			
			return Value;
		}
		/// <summary>
		/// Integer twin of Parse_Float_Parameter, in the same order: pattern check, parse, then
		/// clamp with the upper bound first.
		/// </summary>
		public int Parse_Int_Parameter(string input, int UpperBound, int LowerBound, int Default, string pattern = "*")
		{
			int Value;
			if (string.Compare(input, pattern) != 0)
				{
					if (int.TryParse(input, out Value))
						{
							if(Value > UpperBound)
								Value = UpperBound;
							if(Value < LowerBound)
								Value = LowerBound;
						}
					else
						Value = Default;
				}
			else
				Value = Default;
			return Value;
		}
		/// <summary>
		/// Squared falloff scaled by cons: input 0 gives cons, input 1 gives 0, and input 0.5 with
		/// the default 4 gives 0.25 × 4 = 1.
		/// </summary>
		public float G2Transform(float input, float cons = 4.0f)
		{
			return (1.0f - input) * (1.0f - input) * cons;
		}
		public IEnumerator LoadCharacter()
		{
			Flag_Status = 1; 
			if (Util.isDebug) Debug.Log("NOW  LoadCharacter not Loaded YET");
			yield break;
		}
		/// <summary>
		/// Turns an on-scene character unit into another character in place. Both IDs must be in
		/// the character table, the target must not already be shown, and the source must be on a
		/// used unit.
		/// </summary>
		public IEnumerator ChangeExistingCharacter(string SourceCharacterNameID, string TargetCharacterNameID)
		{
			S3StoryV3TableDef_Characters SourceCharaTableData = null;
			S3StoryV3TableDef_Characters TargetCharaTableData = null;
			V3StoryCharacterUnit Character = null;

			if (!master.Tables.Characters.TryGetValue(TargetCharacterNameID, out TargetCharaTableData))
				{
					if(Util.isDebug)
						Debug.Log("<color=\"red\">ChangeExistingCharacter ERROR: Target Character Name:" + TargetCharacterNameID + " Not in Table</color>");
					yield break;
				}
			if (!master.Tables.Characters.TryGetValue(SourceCharacterNameID, out SourceCharaTableData))
				{
					if(Util.isDebug)
						Debug.Log("<color=\"red\">ChangeExistingCharacter ERROR: Source Character Name:" + SourceCharacterNameID + " Not in Table</color>");
					yield break;
				}
			// Scans used units in list order and stops at the first one named as the source.
			for (int i = 0; i < master.Objects.Characters.Count; i++)
				{
					if (master.Objects.Characters[i].Flag_Used == 0)
						continue;

					if (string.Compare(TargetCharacterNameID, master.Objects.Characters[i].CharaNameID) == 0)
						{
							if(Util.isDebug)
								Debug.Log("<color=\"red\">ChangeExistingCharacter ERROR: Target Character Name:" + TargetCharacterNameID + " Already On Scene</color>");
							yield break;
						}
					
					if (string.Compare(SourceCharacterNameID, master.Objects.Characters[i].CharaNameID) == 0)
						{
							Character = master.Objects.Characters[i];
							break;
						}
				}
			if (Character == null)
				{
					if(Util.isDebug)
						Debug.Log("<color=\"red\">ChangeExistingCharacter ERROR: Source Character Name:" + SourceCharacterNameID + " Not On Scene</color>");
					yield break;
				}

			// Marks the unit busy for the swap and renames it to the target's table name before
			// any picture changes.
			Character.Flag_Is_Character_Moving = 1;
			Character.CharaNameID = TargetCharaTableData.CharaName;
			// The new picture goes into the shadow image first and is raised above the body (index
			// 1 over 0), so it covers the body while the body fades out and reloads.
			yield return master.StartCoroutine(SingletonMonoBehaviour<V2ResourceManager>.Instance.LoadImageToImage(TargetCharaTableData.FileName.ToLower(), Character.Chara_Image_Body_Shadow.img));

			Character.Chara_Image_Body_Shadow.SetVisible(true);
			yield return master.StartCoroutine(master.FadeOut(Character.Chara_Image_Body.img, 0.0001f));
			Character.Chara_Image_Body_Shadow.transform.SetSiblingIndex(1);
			Character.Chara_Image_Body.transform.SetSiblingIndex(0);
			// Once the body holds the same picture, the shadow is hidden and reset and the
			// original order is restored, leaving only the body drawn.
			yield return master.StartCoroutine(SingletonMonoBehaviour<V2ResourceManager>.Instance.LoadImageToImage(TargetCharaTableData.FileName.ToLower(), Character.Chara_Image_Body.img));
			Character.Chara_Image_Body.SetVisible(false);
			Character.Chara_Image_Body_Shadow.SetInvisible(true);
			Character.Chara_Image_Body_Shadow.ResetImage();
			Character.Chara_Image_Body_Shadow.transform.SetSiblingIndex(0);
			Character.Chara_Image_Body.transform.SetSiblingIndex(1);

			if (Util.isDebug) Debug.Log("<color=\"white\">Flag_Is_Character_Moving -> 0</color>");
			Character.Flag_Is_Character_Moving = 0;

			yield break;
		}
		/// <summary>
		/// Moves a shown character off one screen edge, then closes it. "Left" or "Right" becomes a
		/// position ID built from the unit number; for example, unit 3 and "Left" give
		/// "Position_Leftest_Possible_3", which must exist in the position table.
		/// </summary>
		public IEnumerator MoveAwayCharacter(string CharacterNameID, string PositionIDInput, string MoveTimeInput, float ColorChangeTime, int FlagContinue = 0)
		{
			V3StoryCharacterUnit Unit_Name = null;
			int CharaUnitID = -1;

			Unit_Name = master.Objects.SearchExistingCharacterUnitByName(CharacterNameID);
			if (Unit_Name == null)
				{
					if(Util.isDebug)
						Debug.Log("<color=\"red\">MoveAwayCharacter Error:" + CharacterNameID + " Not Effective</color>");
					yield break;
				}
			CharaUnitID = Unit_Name.UnitID;

			string FakePositionID = null;
			switch (PositionIDInput)
				{
					case "Left":
						FakePositionID = "Position_Leftest_Possible_" + CharaUnitID;
						break;
					case "Right":
						FakePositionID = "Position_Rightest_Possible_" + CharaUnitID;
						break;
					default:
						if(Util.isDebug)
							Debug.Log("<color=\"red\">MoveAwayCharacter Error:" + PositionIDInput + " Not Effective</color>");
						master.Flag_Story_Busy = 0;
						yield break;
				}

			// An empty move time means an instant move; otherwise the text is clamped to 0.1..20
			// seconds, with 0.5 for "*" or bad input.
			float MoveTime = string.IsNullOrEmpty(MoveTimeInput)? 0.0f : Parse_Float_Parameter(MoveTimeInput, 20.0f, 0.1f, 0.5f);
			// FlagMoveTimeControl is passed as 1 for this move. A failed move leaves Flag_Status
			// at 1 and skips the close.
			yield return master.StartCoroutine(ShowCharacter(CharacterNameID, FakePositionID, MoveTime, ColorChangeTime, 1, FlagContinue));
			if (Flag_Status != 0)
				{
					if(Util.isDebug)
						Debug.Log("<color=\"red\">ShowCharacter Move: Character Load Failed</color>");
					yield break;
				}
			// "0" parses to 0 and is clamped to 0.01, so the close takes 0.01 × StoryTimingRate.
			// At a rate of 1 that is not below the 0.01 cutoff, so a very short fade runs; at
			// lower rates the character hides at once.
			yield return master.StartCoroutine(CloseCharacter(CharacterNameID, "0"));
			if (Flag_Status != 0)
				{
					if(Util.isDebug)
						Debug.Log("<color=\"red\">V3Act_Character: Character Close Failed</color>");
					yield break;
				}
		}
		public IEnumerator RebuildCharacterLayoutByName(string CharacterNameID)
		{
			for (int i = 0; i < master.Objects.Characters.Count; i++)
				{
					var Chara = master.Objects.Characters[i];
					if(Chara.Flag_Used == 0)
						continue;
					if(string.Compare(CharacterNameID, Chara.CharaNameID) != 0)
						continue;
				}
			yield break;
		}
		public IEnumerator RebuildAllCharacterLayout()
		{
			for (int i = 0; i < master.Objects.Characters.Count; i++)
				{
					var Chara = master.Objects.Characters[i];
				}
			yield break;
		}
		/// <summary>
		/// Looks up the character and the position in their tables and hands their names to the
		/// scene objects; Flag_Status stays 1 if either lookup fails. Move and colour times are
		/// multiplied by StoryTimingRate here, so callers pass unscaled seconds.
		/// </summary>
		public IEnumerator ShowCharacter(string CharacterNameID, string PositionID, float MoveTime, float ColorChangeTime, int FlagMoveTimeControl = 0, int FlagContinue = 0, int Direction = 0)
		{
			Flag_Status = 1;
			S3StoryV3TableDef_Characters TableCharacter;
			if (!master.Tables.Characters.TryGetValue(CharacterNameID, out TableCharacter))
				{
					if(Util.isDebug)
						Debug.Log("<color=\"red\">ShowCharacter:Character Name:" + CharacterNameID + " Not in Chara Table</color>");
					yield break;
				}
			S3StoryV3TableDef_Position TablePos;
			if (!master.Tables.Positions.TryGetValue(PositionID, out TablePos))
				{
					if(Util.isDebug)
						Debug.Log("<color=\"red\">ShowCharacter:Position Name:" + PositionID + " Not in Position Table</color>");
					yield break;
				}
			yield return master.StartCoroutine(RebuildAllCharacterLayout());
			yield return master.StartCoroutine(master.Objects.ShowCharacterUnitByNameAndPosition(TableCharacter.CharaName, TablePos.PositionName, Direction, master.StoryTimingRate * MoveTime, master.StoryTimingRate * ColorChangeTime, FlagContinue, FlagMoveTimeControl));
			Flag_Status = 0;
		}
		/// <summary>
		/// Draws, swaps or clears the picture on one background layer. EffectTime is the fade text
		/// clamped to 0.01..100 (0.5 for "*" or bad input) times StoryTimingRate, and empty text
		/// means no fade. A front layer is needed to crossfade over a layer that is already in use.
		/// </summary>
		public IEnumerator ShowBackground(V3StoryBackgroundUnit Background, V3StoryBackgroundUnit Background_Front = null, string LabelNameID = null, string FadeTime = null, int Flag_IsEvent = 0)
		{
			S3StoryV3TableDef_Textures TableTexture = null;
			float DeRate = 0.4f;
			float EffectTime = string.IsNullOrEmpty(FadeTime)? 0.0f : master.StoryTimingRate * Parse_Float_Parameter(FadeTime, 100.0f, 0.01f, 0.5f);

			// Event mode turns the CG layer on, and turns its front layer on only when one is
			// given; otherwise the front is cleared and kept off.
			if (Flag_IsEvent == 1)
				{
					Background.Object_Total.SetActive(true);
					if (Background_Front != null)
						{
							master.Objects.Background_CGFront.Object_Total.SetActive(true);
							master.Objects.Background_CGFront.Refresh();
						}
					else
						{
							master.Objects.Background_CGFront.Refresh();
							master.Objects.Background_CGFront.Object_Total.SetActive(false);
						}
				}
			// With no label the layer is cleared: it fades to transparent over 40% of EffectTime,
			// then resets, and event layers are switched off. For example, a 2-second fade gives
			// 0.8 seconds.
			if (LabelNameID == null)
				{
					if (EffectTime == 0.0f) {
					}else{
						yield return master.StartCoroutine(master.Effect_ReColor(Background.Background_Image.img, new Color(1.0f, 1.0f, 1.0f, 0.0f), EffectTime * DeRate));
						}
					Background.Refresh();
					if (Flag_IsEvent == 1)
						{
							Background.Object_Total.SetActive(false);
							master.Objects.Background_CGFront.Refresh();
							master.Objects.Background_CGFront.Object_Total.SetActive(false);
						}
					yield break;
				}
			if (!master.Tables.Textures.TryGetValue(LabelNameID, out TableTexture))
				{
					if(Util.isDebug)
						Debug.Log("<color=\"red\">ShowBackground:Texture Name:" + LabelNameID + " Not in Texture Table</color>");
					if (Flag_IsEvent == 1)
						{
							Background.Refresh();
							Background.Object_Total.SetActive(false);
							master.Objects.Background_CGFront.Refresh();
							master.Objects.Background_CGFront.Object_Total.SetActive(false);
						}
					yield break;
				}
			// Set to 1 here and cleared to 0 once the new picture is in place, so callers that
			// check it after a successful load see zero.
			Flag_Status = 1;
			// An unused layer simply loads the picture and fades to white, over EffectTime or at
			// once when EffectTime is 0.
			if (Background.Flag_Used == 0)
				{
					Background.Flag_Used = 1;
					yield return SingletonMonoBehaviour<V2ResourceManager>.Instance.LoadImageToImage(TableTexture.FileName.ToLower(), Background.Background_Image.img);
					if (EffectTime != 0.0f)
						yield return master.StartCoroutine(master.Effect_ReColor(Background.Background_Image.img, Color.white, EffectTime));
					else
						yield return master.StartCoroutine(master.Effect_ReColor(Background.Background_Image.img, Color.white, 0.0f));
				}
			else
				{
					// For a layer in use, its current picture is copied onto the front layer and
					// the new picture loads underneath. The front then fades to transparent to
					// reveal it and is reset; with no fade time, the front is reset without a
					// fade.
					if(Util.isDebug)
						Debug.Log("<color=\"red\">ShowBackground: go into Change BG Mechanism</color>");
					Background_Front.Flag_Used = 1;
					Background_Front.Background_Image.SetImage(Background.Background_Image.GetImage());
					Background_Front.Background_Image.SetVisible(false);

					yield return SingletonMonoBehaviour<V2ResourceManager>.Instance.LoadImageToImage(TableTexture.FileName.ToLower(), Background.Background_Image.img);
					if (EffectTime != 0.0f)
						yield return master.StartCoroutine(master.Effect_ReColor(Background_Front.Background_Image.img, new Color(1.0f, 1.0f, 1.0f, 0.0f), EffectTime));
					Background_Front.Refresh();

					if (Flag_IsEvent == 1)
						{
							master.Objects.Background_CGFront.Refresh();
							master.Objects.Background_CGFront.Object_Total.SetActive(false);
						}
				}
			Flag_Status = 0;
			yield break;
		}
		/// <summary>
		/// Raises a shown character above the others by giving it the running top sibling index and
		/// then increasing that index, so each later call lands on top of the previous one.
		/// Flag_Status ends at 0 whenever the unit is found, even if the unit is unused.
		/// </summary>
		public IEnumerator ShowFrontCharacter(string CharacterNameID)
		{
			V3StoryCharacterUnit Character = null;
			S3StoryV3TableDef_Characters TableCharacter;
			if (!master.Tables.Characters.TryGetValue(CharacterNameID, out TableCharacter))
				{
					if(Util.isDebug)
						Debug.Log("<color=\"red\">ShowFrontCharacter:Character Name:" + CharacterNameID + " Not in Chara Table</color>");
					yield break;
				}
			Flag_Status = 1;
			Character = master.Objects.SearchExistingCharacterUnitByName(TableCharacter.CharaName);
			if (Character != null)
				{
					if (Character.Flag_Used == 1)
						{
							Character.Object_Total.transform.SetSiblingIndex( master.CharaMaxSiblingIndex );
							master.CharaMaxSiblingIndex ++;
						}
						Flag_Status = 0;
				}
			else	Flag_Status = 1;
			
			if (Flag_Status != 0)
				{
					if(Util.isDebug)
						Debug.Log("<color=\"red\">ShowFrontCharacter:  Failed</color>");
					yield break;
				}
		}
		/// <summary>
		/// Fades one unit out, or hides it at once when EffectTime is below 0.01, then resets it
		/// through RefreshDelayed. The moving flag is held at 1 the whole time, and for unused
		/// units only that flag is toggled.
		/// </summary>
		public IEnumerator CloseCharacterUnit(V3StoryCharacterUnit Character, float EffectTime)
		{
			if(Util.isDebug)
				Debug.Log("CloseCharacterUnit Check Character=" + Character.CharaNameID + ", EffectTime=" + EffectTime);
			Character.Flag_Is_Character_Moving = 1;
			if (Character.Flag_Used == 1)
				{
					if (EffectTime < 0.01f)
						{
							Character.Chara_Image_Body.SetInvisible(false);
						}
					else
						{
							yield return master.StartCoroutine(master.Effect_ReColor(Character.Chara_Image_Body.img, new Color(1.0f, 1.0f, 1.0f, 0.0f), EffectTime));
						}
					yield return master.StartCoroutine(Character.RefreshDelayed());
				}
			if (Util.isDebug)
				Debug.Log("<color=\"white\">Flag_Is_Character_Moving -> 0</color>");
			Character.Flag_Is_Character_Moving = 0;
			yield break;
		}
		/// <summary>
		/// Closes one character by table name. The fade text is clamped to 0.01..10, with 0.5 for
		/// "*" or bad input, and is scaled by StoryTimingRate only when passed to
		/// CloseCharacterUnit.
		/// </summary>
		public IEnumerator CloseCharacter(string CharacterNameID, string FadeTime)
		{
			V3StoryCharacterUnit Character = null;
			float EffectTime = string.IsNullOrEmpty(FadeTime)? 0.0f : Parse_Float_Parameter(FadeTime, 10.0f, 0.01f, 0.5f);
			
			S3StoryV3TableDef_Characters TableCharacter;
			if (!master.Tables.Characters.TryGetValue(CharacterNameID, out TableCharacter))
				{
					if(Util.isDebug)
						Debug.Log("<color=\"red\">CloseCharacter:Character Name:" + CharacterNameID + " Not in Chara Table</color>");
					yield break;
				}
			Flag_Status = 1;
			Character = master.Objects.SearchExistingCharacterUnitByName(TableCharacter.CharaName);
			if (Character != null)
				{
					if (Util.isDebug)
						Debug.Log("<color=\"red\">CloseCharacter: Check" + TableCharacter.CharaName + ",Time=" + EffectTime +" </color>");
					yield return master.StartCoroutine(CloseCharacterUnit(Character, master.StoryTimingRate * EffectTime));
					Flag_Status = 0;
				}
			else	Flag_Status = 1;
			if (Flag_Status != 0)
				{
					if(Util.isDebug)
						Debug.Log("<color=\"red\">CloseCharacter: Loading Character Failed</color>");
					yield break;
				}
		}
		/// <summary>
		/// Closes every used unit whose CharaNameID differs from the given ID, all at the same
		/// time.
		/// </summary>
		public IEnumerator CloseCharacterExcept(string CharacterNameID, string FadeTime)
		{
			float EffectTime = string.IsNullOrEmpty(FadeTime)? 0.0f : Parse_Float_Parameter(FadeTime, 10.0f, 0.01f, 0.5f);
			S3StoryV3TableDef_Characters TableCharacter;
			if (!master.Tables.Characters.TryGetValue(CharacterNameID, out TableCharacter))
				{
					if(Util.isDebug)
						Debug.Log("<color=\"red\">CloseCharacter:Character Name:" + CharacterNameID + " Not in Chara Table</color>");
					yield break;
				}
			foreach (V3StoryCharacterUnit Character in master.Objects.Characters)
				{
					if (Character.Flag_Used == 0)
						continue;
					if (string.Compare(CharacterNameID, Character.CharaNameID) != 0)
						{
							// Started without waiting so that all fades run in parallel; the wait
							// below covers them.
							master.StartCoroutine(CloseCharacterUnit(Character, master.StoryTimingRate * EffectTime));
						}
				}
			// Waits for the fade plus a small margin: at a rate of 1 and a fade of "1", this is 1
			// + 0.05 = 1.05 seconds.
			yield return new WaitForSeconds(master.StoryTimingRate * EffectTime + master.StoryTimingRate * 0.05f);

			foreach (V3StoryCharacterUnit Chara in master.Objects.Characters)
				{
					if (Chara.Flag_Used == 0)
						continue;
					if (string.Compare(CharacterNameID, Chara.CharaNameID) != 0)
						{
							// Each of the other units is then reset in turn, waiting on each one.
							yield return master.StartCoroutine(Chara.RefreshDelayed());
						}
				}
			yield return new WaitForSeconds(master.StoryTimingRate * 0.01f);
		}
		
		/// <summary>
		/// Fades the chat box and its parts out together and then deactivates it.
		/// Flag_Cannot_Use_Full is 1 for the whole call, and Flag_Forcing_ChatBox_Vanish is 1
		/// during the fade. If the box is already inactive, both flags end back at 0 straight away.
		/// </summary>
		public IEnumerator HideMessageBoxIfShowed(float FadeTime = 0.09875f)
		{
			master.Flag_Cannot_Use_Full = 1;
			if (master.Objects.ChatBox.activeSelf)
				{
					master.Flag_Forcing_ChatBox_Vanish = 1;
					master.StartCoroutine(master.FadeOutFromCurrent(master.Objects.ChatBox_Back.img, FadeTime));
					master.StartCoroutine(master.FadeOutFromCurrent(master.Objects.ChatBox_Title_Back.img, FadeTime));
					master.StartCoroutine(master.Objects.ChatBox_ReplayButton.FadeOutFromCurrent(FadeTime));
					master.StartCoroutine(master.Objects.ChatBox_Title.FadeOutFromCurrent(FadeTime));
					master.StartCoroutine(master.Objects.ChatBox_Message.FadeOutFromCurrent(FadeTime));
					master.StartCoroutine(master.Objects.ChatBox_EnterButton_Back.FadeOutFromCurrent(FadeTime));
					master.StartCoroutine(master.Objects.ChatBox_EnterButton.FadeOutFromCurrent(FadeTime));
					// The part fades were started without waiting, so this single wait of FadeTime
					// lets them all finish before the box is switched off.
					yield return new WaitForSeconds(FadeTime);
					master.Flag_Forcing_ChatBox_Vanish = 0;
					master.Objects.ChatBox.SetActive(false);
				}
			master.Flag_Cannot_Use_Full = 0;
			}
		}
	}
