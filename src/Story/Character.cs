/*
 * Two story-script actors that run character commands as Unity coroutines on the story manager
 * (`master`). V3Act_Character reads an operation from Arg[0]: On, Off, OffAway, OffExcept,
 * MultiOff, Move, ShowFront, HightLight or Change. It gathers the characters that operation will
 * touch and waits until none of them is mid-movement. Then it hands the work to show, close, move,
 * highlight or swap routines inherited from its base. V3Act_CharacterEffect plays a body effect
 * (TimeEffect) or head effect (HeadEffect) on a character already on stage, and reads the
 * neighbouring commands so the two effects can run back to back on one character. Both set
 * master.Flag_Story_Busy to 1 while running and clear it when they finish.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;


namespace Story
{
	/// <summary>
	/// V3 Act_ Character, for character show & close
	/// </summary>
	public class V3Act_Character : V3Actor
	{
		public V3Act_Character (S3StoryV3Manager master) : base(master)
		{
			this.Type = "Character";
		}
		
		/// <summary>
		/// Runs in three phases: collect the affected character names, wait for each of them to
		/// stop moving, then perform the operation. next_command is read to decide whether this
		/// command may return before its animation finishes, so the next command can overlap it.
		/// </summary>
		public override IEnumerator Act (S3StoryV3TableDef_Commands command, S3StoryV3TableDef_Commands next_command, S3StoryV3TableDef_Commands previous_command)
		{
			//Block Action Before Print
			master.Flag_Story_Busy = 1;

			DebugPrint (command);
			
			S3StoryV3TableDef_Characters TableCharacter = null;
			S3StoryV3TableDef_Position TablePos = null;
			// Flag_Continue of 1 means the animation is started without being awaited. It comes
			// from Arg[4] or, when Arg[4] is not an integer, from whether the next command is also
			// a Character command.
			int Flag_Continue = 0;
			float MoveTime = 0f;
			float ColorChangeTime = 0f;
			List<string> CharaNameList = new List<string>();
			CharaNameList.Clear ();
			
			// Change takes its source character from Arg[1], while the other single-character
			// operations use Arg[2].
			if (string.Compare("Change",command.Arg[0])==0)
			{
				if (!master.Tables.Characters.TryGetValue(command.Arg[1], out TableCharacter))
				{
					Debug.Log("<color=\"red\">V3Act_Chat:Character Name:"+command.Arg[2]+" Not in Chara Table</color>");
					master.Flag_Story_Busy = 0;
					yield break;
				}
				CharaNameList.Add (TableCharacter.CharaName);
			}
			else if (string.Compare("HightLight",command.Arg[0])==0)
			{
				// HightLight may name up to five characters in Arg[1] to Arg[5]. Names missing
				// from the character table are skipped without error.
				for (int i = 1; i < 6 ; i++)
				{
					if (master.Tables.Characters.TryGetValue(command.Arg[i], out TableCharacter))
					{
						CharaNameList.Add (TableCharacter.CharaName);
					}
				}
			}
			else if (string.Compare("Off",command.Arg[0])!=0 && string.Compare("MultiOff",command.Arg[0])!=0 && string.Compare("OffExcept",command.Arg[0])!=0)
			{
				if (!master.Tables.Characters.TryGetValue(command.Arg[2], out TableCharacter))
				{
					if (Util.isDebug)
					{
						Debug.Log("<color=\"red\">V3Act_Chat:Character Name:"+command.Arg[2]+" Not in Chara Table</color>");
					}
					master.Flag_Story_Busy = 0;
					yield break;
				}
				CharaNameList.Add (TableCharacter.CharaName);
			}

			// The Off variants add the raw argument strings, not table names. Off with an empty
			// Arg[2] collects every character whose Flag_Used is 1.
			if (string.Compare("Off",command.Arg[0])==0)
			{
				if (!string.IsNullOrEmpty (command.Arg [2])) {
					CharaNameList.Add (command.Arg [2]);
				} else {
					for (int i = 0; i < master.Objects.Characters.Count; i++) {
						if (master.Objects.Characters [i].Flag_Used == 1) {
							CharaNameList.Add (master.Objects.Characters [i].CharaNameID);									
						}
					}
				}


			}
			else if (string.Compare("MultiOff",command.Arg[0])==0)
			{
				// MultiOff reads only Arg[2] and Arg[3], skipping empty ones.
				for (int i = 2; i < 4 ; i++)
				{
					if (!string.IsNullOrEmpty(command.Arg[i]))
					{
						CharaNameList.Add (command.Arg[i]);
					}
					
				}
			}
			else if (string.Compare("OffExcept",command.Arg[0])==0)
			{
				// OffExcept collects every used character except the one named in Arg[2]. An empty
				// Arg[2] collects nothing, so nothing is waited on.
				if (!string.IsNullOrEmpty (command.Arg [2])) {					
					for (int i = 0; i < master.Objects.Characters.Count; i++) {
						if ((master.Objects.Characters [i].Flag_Used == 1) && (string.Compare(command.Arg[2],master.Objects.Characters[i].CharaNameID)!=0)) {
							CharaNameList.Add (master.Objects.Characters [i].CharaNameID);
						}
					}
				}
			}
			
			V3StoryCharacterUnit CharaUnit = null;
			// Waits for each collected character already on stage to finish moving, polling every
			// StoryTimingRate × 0.025 seconds; a rate of 1 gives a 25 ms poll. Names with no
			// existing unit are ignored.
			for (int i = 0; i < CharaNameList.Count; i++) {
				CharaUnit = master.Objects.SearchExistingCharacterUnitByName (CharaNameList [i]);
				if (CharaUnit != null) {
					if (Util.isDebug) {
						Debug.Log ("Commeand Check:" + CharaUnit.CharaNameID + ", command=" + command.Command + "; Flag=" + CharaUnit.Flag_Is_Character_Moving);
					}
					if (CharaUnit.Flag_Is_Character_Moving == 1) {
						while (CharaUnit.Flag_Is_Character_Moving == 1) {
							yield return new WaitForSeconds (master.StoryTimingRate * 0.025f);
						}
					}
				}
			}
			
			switch (command.Arg[0])
			{
			case "On":
				if (!master.Tables.Characters.TryGetValue(command.Arg[2], out TableCharacter))
				{
					if (Util.isDebug)
					{
						Debug.Log("<color=\"red\">V3Act_Chat:Character Name:"+command.Arg[2]+" Not in Chara Table</color>");
					}
					master.Flag_Story_Busy = 0;
					yield break;
				}
				
				if (!master.Tables.Positions.TryGetValue(command.Arg[3], out TablePos))
				{
					if (Util.isDebug)
					{
						Debug.Log("<color=\"red\">ShowCharacter:Position Name:"+command.Arg[3]+" Not in Position Table</color>");
					}
					master.Flag_Story_Busy = 0;
					yield break;
				}

				// An explicit integer in Arg[4] wins. Only when it fails to parse is continuation
				// inferred from the next command.
				if (!int.TryParse(command.Arg[4],out Flag_Continue))
				{
					//Determine Flag_Continue
					if (string.Compare("Character",next_command.Command)==0)
					{							
						Flag_Continue = 1;
					}
					else
					{
						Flag_Continue = 0;
					}
				}

				// On commands are batched in CharaOnQueue. The queue runs only when this command
				// does not continue, or when the next command is not another Character On. For
				// example, three On commands in a row with empty Arg[4]: the first two only
				// enqueue, and the third executes all three.
				master.CharaOnQueue.Commands.Add(command);
				if (Flag_Continue == 1)
				{
					if (string.Compare("Character",next_command.Command)==0 && string.Compare("On",next_command.Arg[0])==0)
					{
					}
					else
					{
						yield return master.StartCoroutine (master.CharaOnQueue.Execute ());	
					}
				}
				else
				{
					yield return master.StartCoroutine (master.CharaOnQueue.Execute ());
				}

				break;
				
			case "Off":
				//Determine Flag_Continue
				if (!int.TryParse(command.Arg[4],out Flag_Continue))
				{
					//Determine Flag_Continue
					if (string.Compare("Character",next_command.Command)==0)
					{							
						Flag_Continue = 1;
					}
					else
					{
						Flag_Continue = 0;
					}
				}
				// A close continues only when the flag is exactly 1 and the next command is also a
				// Character Off with non-empty Arg[0] and Arg[2]. Any other value becomes 0.
				if (Flag_Continue != 1)
				{
					Flag_Continue = 0;
				}
				else
				{
					if (string.IsNullOrEmpty(next_command.Command) || string.IsNullOrEmpty(next_command.Arg[0]) || string.IsNullOrEmpty(next_command.Arg[2]))
					{
						Flag_Continue = 0;
					}
					else if (string.Compare("Character",next_command.Command)!=0 || string.Compare("Off",next_command.Arg[0])!=0)
					{
						Flag_Continue = 0;
					}
				}

				if (string.IsNullOrEmpty(command.Arg[2]))
				{
					// The message box is hidden before any character leaves the stage.
					yield return master.StartCoroutine (HideMessageBoxIfShowed (0.09875f));

					//Off All
					V3StoryCharacterUnit Character = null;
					// An empty Arg[5] gives an instant close (0); otherwise the time is parsed
					// with the limits passed here.
					float EffectTime2 = string.IsNullOrEmpty(command.Arg[5])?0f:Parse_Float_Parameter(command.Arg[5],10f,0.01f, 0.5f, "*");
					if (Util.isDebug)
					{
						Debug.Log("<color=\"yellow\">Check Character Off All: FlagConti="+Flag_Continue+",EffectTime="+EffectTime2+"   </color>");
					}

					// Fast mode shrinks any non-zero time to 0.001 but keeps 0 as 0, so instant
					// closes stay instant.
					if (master.Flag_Story_Fast_Mode == 1)
					{
						EffectTime2 = (EffectTime2 == 0f) ? 0f : 0.001f;
					}
					
					// The used characters are counted first so the loop below can tell which one
					// is last. Only the last close may be awaited; since all closes start together
					// with the same duration, awaiting it roughly waits for all of them.
					int ActiveCharaCount = 0;
					for (int i = 0; i < master.Objects.Characters.Count; i++)
					{
						if (master.Objects.Characters[i].Flag_Used == 1)
						{
							ActiveCharaCount++;
						}
					}
					for (int i = 0; i < master.Objects.Characters.Count; i++)
					{
						Character = master.Objects.Characters[i];
						
						if (Character.Flag_Used == 1)
						{
							// With three characters on stage the count drops to 2 and 1 for the
							// first two, which close without waiting, and to 0 for the third,
							// which is awaited unless Flag_Continue is 1.
							ActiveCharaCount--;
							if (ActiveCharaCount == 0)
							{
								if (Flag_Continue == 1)
								{
									master.StartCoroutine(CloseCharacterUnit(Character,master.StoryTimingRate * EffectTime2));
								}
								else
								{
									yield return master.StartCoroutine(CloseCharacterUnit(Character,master.StoryTimingRate * EffectTime2));
								}
							}
							else
							{
								master.StartCoroutine(CloseCharacterUnit(Character,master.StoryTimingRate * EffectTime2));
							}

						}
					}
				}
				else
				{
					yield return master.StartCoroutine (HideMessageBoxIfShowed (0.09875f));

					//Off one
					float EffectTime1 = string.IsNullOrEmpty(command.Arg[5])?0f:Parse_Float_Parameter(command.Arg[5],10f,0.01f, 0.5f, "*");
					if (master.Flag_Story_Fast_Mode == 1)
					{
						EffectTime1 = (EffectTime1 == 0f) ? 0f : 0.001f;
					}
					
					if (Flag_Continue == 1)
					{
						master.StartCoroutine(CloseCharacter(command.Arg[2], EffectTime1.ToString()));
					}
					else
					{
						yield return master.StartCoroutine(CloseCharacter(command.Arg[2], EffectTime1.ToString()));
					}
					
					// Flag_Status is an inherited field read after the close. A non-zero value
					// leaves the case before the short trailing pause.
					if (Flag_Status != 0)
					{
						if (Util.isDebug)
						{
							Debug.Log("<color=\"red\">V3Act_Character: Character Close Failed</color>");
						}
						break;
					}
					
					// A short pause of StoryTimingRate × 0.01 seconds after a successful awaited
					// or started close.
					yield return new WaitForSeconds (master.StoryTimingRate * 0.01f);
				}
				break;
				
			// OffAway uses the same continuation rule as Off, except the next command must be a
			// Character OffAway.
			case "OffAway":
				//Determine Flag_Continue
				if (!int.TryParse(command.Arg[4],out Flag_Continue))
				{
					//Determine Flag_Continue
					if (string.Compare("Character",next_command.Command)==0)
					{							
						Flag_Continue = 1;
					}
					else
					{
						Flag_Continue = 0;
					}
				}
				if (Flag_Continue != 1)
				{
					Flag_Continue = 0;
				}
				else
				{
					if (string.IsNullOrEmpty(next_command.Command) || string.IsNullOrEmpty(next_command.Arg[0]) || string.IsNullOrEmpty(next_command.Arg[2]))
					{
						Flag_Continue = 0;
					}
					else if (string.Compare("Character",next_command.Command)!=0 || string.Compare("OffAway",next_command.Arg[0])!=0)
					{
						Flag_Continue = 0;
					}
				}


				// Unlike Off, OffAway requires the character in Arg[2] to exist in the table.
				if (!master.Tables.Characters.TryGetValue(command.Arg[2], out TableCharacter))
				{
					if (Util.isDebug)
					{
						Debug.Log("<color=\"red\">ShowCharacter Move:Character Name:"+command.Arg[2]+" Not in Chara Table</color>");
					}
					master.Flag_Story_Busy = 0;
					yield break;
				}

				yield return master.StartCoroutine (HideMessageBoxIfShowed (0.09875f));
				float EffectTime3 = string.IsNullOrEmpty(command.Arg[5])?0f:Parse_Float_Parameter(command.Arg[5],10f,0.01f, 0.5f, "*");
				if (master.Flag_Story_Fast_Mode == 1)
				{
					EffectTime3 = (EffectTime3 == 0f) ? 0f : 0.001f;
				}

				// Arg[2] is the character and Arg[1] is passed as the second argument of
				// MoveAwayCharacter.
				if (Flag_Continue == 1)
				{
					master.StartCoroutine(MoveAwayCharacter(command.Arg[2],command.Arg[1], EffectTime3.ToString(), 0f, 0));
				}
				else
				{
					yield return master.StartCoroutine(MoveAwayCharacter(command.Arg[2],command.Arg[1], EffectTime3.ToString(), 0f, 0));
				}
				break;
				
			// OffExcept is always awaited, whatever Arg[4] holds.
			case "OffExcept":
				yield return master.StartCoroutine (HideMessageBoxIfShowed (0.09875f));
				
				float EffectTime4 = string.IsNullOrEmpty(command.Arg[5])?0f:Parse_Float_Parameter(command.Arg[5],10f,0.01f, 0.5f, "*");
				if (master.Flag_Story_Fast_Mode == 1)
				{
					EffectTime4 = (EffectTime4 == 0f) ? 0f : 0.001f;
				}
				
				yield return master.StartCoroutine(CloseCharacterExcept(command.Arg[2], EffectTime4.ToString()));
				break;
				
			// MultiOff starts the Arg[2] and Arg[3] closes in parallel without awaiting them. It
			// then waits the effect time plus a fixed 0.05, both scaled: a rate of 1 and an effect
			// time of 0.3 wait 0.35 seconds.
			case "MultiOff":
				yield return master.StartCoroutine (HideMessageBoxIfShowed (0.09875f));
				float EffectTime = string.IsNullOrEmpty(command.Arg[5])?0f:Parse_Float_Parameter(command.Arg[5],10f,0.01f, 0.5f, "*");
				if (master.Flag_Story_Fast_Mode == 1)
				{
					EffectTime = (EffectTime == 0f) ? 0f : 0.001f;
				}
				for (int i = 2; i < 4; i++)
				{
					if (!string.IsNullOrEmpty(command.Arg[i]))
					{
						master.StartCoroutine(CloseCharacter(command.Arg[i], EffectTime.ToString()));
					}
				}
				yield return new WaitForSeconds(master.StoryTimingRate * EffectTime);
				yield return new WaitForSeconds(master.StoryTimingRate * 0.05f);
				
				break;
				
			// Move checks both the character and the target position before moving.
			case "Move":
				if (!master.Tables.Characters.TryGetValue(command.Arg[2], out TableCharacter))
				{
					if (Util.isDebug)
					{
						Debug.Log("<color=\"red\">ShowCharacter Move:Character Name:"+command.Arg[2]+" Not in Chara Table</color>");
					}
					master.Flag_Story_Busy = 0;
					yield break;
				}
				
				if (!master.Tables.Positions.TryGetValue(command.Arg[3], out TablePos))
				{
					if (Util.isDebug)
					{
						Debug.Log("<color=\"red\">ShowCharacter Move:Position Name:"+command.Arg[3]+" Not in Position Table</color>");
					}
					master.Flag_Story_Busy = 0;
					yield break;
				}
				
				if (!int.TryParse(command.Arg[4],out Flag_Continue))
				{
					//Determine Flag_Continue
					if (string.Compare("Character",next_command.Command)==0)
					{							
						Flag_Continue = 1;
					}
					else
					{
						Flag_Continue = 0;
					}
				}
				
				// Move continues only if the next command is a Character Move with non-empty
				// Arg[0] and Arg[2].
				if (Flag_Continue != 1)
				{
					Flag_Continue = 0;
				}
				else
				{
					if (string.IsNullOrEmpty(next_command.Command) || string.IsNullOrEmpty(next_command.Arg[0]) || string.IsNullOrEmpty(next_command.Arg[2]))
					{
						Flag_Continue = 0;
					}
					else if (string.Compare("Character",next_command.Command)!=0 || string.Compare("Move",next_command.Arg[0])!=0)
					{
						Flag_Continue = 0;
					}
				}

				// A move changes no colour, and its duration comes from Arg[5] with larger limits
				// than the closes. Fast mode turns any non-zero duration into 0.0025.
				ColorChangeTime = 0;
				MoveTime = string.IsNullOrEmpty(command.Arg[5])?0f:Parse_Float_Parameter(command.Arg[5],
				                                                                         20f,
				                                                                         0.1f, 0.5f, "*");
				if (master.Flag_Story_Fast_Mode == 1)
				{
					MoveTime = (MoveTime == 0f) ? 0f : 0.0025f;
				}

				// The continuation decision is passed into ShowCharacter, which is always awaited
				// here.
				yield return master.StartCoroutine(ShowCharacter(command.Arg[2],command.Arg[3],MoveTime,ColorChangeTime,1, Flag_Continue,0));
				break;
				
			// ShowFront looks up the table entry and passes its CharaName rather than the raw
			// argument.
			case "ShowFront":
				if (!master.Tables.Characters.TryGetValue(command.Arg[2], out TableCharacter))
				{
					if (Util.isDebug)
					{
						Debug.Log("<color=\"red\">ShowCharacter Move:Character Name:"+command.Arg[2]+" Not in Chara Table</color>");
					}
					master.Flag_Story_Busy = 0;
					yield break;
				}

				// Flag_Status is read after this call to detect failure.
				yield return master.StartCoroutine(ShowFrontCharacter(TableCharacter.CharaName));

				if (Flag_Status != 0)
				{
					if (Util.isDebug)
					{
						Debug.Log("<color=\"red\">V3Act_Character: Character ShowFront Failed</color>");
					}
					break;
				}
				
				break;

			// HightLight first de-emphasises every used character not named in Arg[1] to Arg[5],
			// then lights each named one. All of these are started without waiting, so the command
			// returns at once. Stage units are matched against the raw arguments, while lighting
			// uses the table CharaName.
			case "HightLight":
				V3StoryCharacterUnit CharacterUnit = null;
				for (int j = 0; j < master.Objects.Characters.Count; j++)
				{
					CharacterUnit = master.Objects.Characters[j];
					if (CharacterUnit.Flag_Used != 1)
					{
						continue;
					}
					int Flag_NotMatch = 1;
					for (int i = 1; i < 6 ; i++)
					{
						if (string.IsNullOrEmpty(command.Arg[i]))
						{
							continue;
						}

						if (string.Compare(command.Arg[i],CharacterUnit.CharaNameID)==0)
						{
							Flag_NotMatch = 0;
							break;
						}
					}

					if (Flag_NotMatch == 1)
					{
						master.StartCoroutine (master.Objects.DeEmphasizeOneCharacter(CharacterUnit));
					}

				}

				for (int i = 1; i < 6 ; i++)
				{
					if (master.Tables.Characters.TryGetValue(command.Arg[i],out TableCharacter))
					{
						master.StartCoroutine (master.Objects.LightCharacterUnitStartByName(TableCharacter.CharaName));
					}
				}
				break;
				
			// Change swaps the on-stage character Arg[1] for Arg[2].
			case "Change":
				if (!master.Tables.Characters.TryGetValue(command.Arg[1],out TableCharacter))
				{
					if (Util.isDebug)
					{
						Debug.Log ("<color=\"red\">ChangeExistingCharacter ERROR: Source Character Name:" + command.Arg[1] +" Not in Table</color>");
					}
					yield break;
				}
				
				if (Flag_Continue == 1)
				{
					master.StartCoroutine(master.Objects.LightCharacterUnitStartByName(TableCharacter.CharaName));
					master.StartCoroutine (ShowFrontCharacter(TableCharacter.CharaName));
					master.StartCoroutine (ChangeExistingCharacter (command.Arg[1],command.Arg[2]));
				}
				else
				{
					// In order: light the source character, bring it to the front, swap it, then
					// pause StoryTimingRate × 0.001 seconds.
					yield return master.StartCoroutine(master.Objects.LightCharacterUnitStartByName(TableCharacter.CharaName));
					yield return master.StartCoroutine (ShowFrontCharacter(TableCharacter.CharaName));
					yield return master.StartCoroutine (ChangeExistingCharacter (command.Arg[1],command.Arg[2]));
					yield return new WaitForSeconds (master.StoryTimingRate * 0.001f);
				}
				break;
				
			// Reached only when Arg[0] matches no case but Arg[2] passed the table check above.
			default:
				if (Util.isDebug)
				{
					Debug.Log("<color=\"red\">V3Act_Character: Arg1 no meaning</color>");
				}
				break;			
			}

			// Clears the busy flag set on entry so the story manager can move on.
			master.Flag_Story_Busy = 0;
		}
	}
	

	/// <summary>
	/// V3 Act_ Character Effect, for character body and head effects
	/// </summary>
	public class V3Act_CharacterEffect : V3Act_Effect
	{
		public V3Act_CharacterEffect (S3StoryV3Manager master) : base (master)
		{
			this.Type = "CharacterEffect";
		}		
		
		
		/// <summary>
		/// Besides running the effect, this decides whether to wait for the character to stop
		/// moving. It compares this command with previous_command and next_command to find a
		/// TimeEffect and HeadEffect pair on the same character.
		/// </summary>
		public override IEnumerator Act (S3StoryV3TableDef_Commands command, S3StoryV3TableDef_Commands next_command, S3StoryV3TableDef_Commands previous_command)
		{
			//Block Action Before Print
			master.Flag_Story_Busy = 1;

			DebugPrint (command);
			
			S3StoryV3TableDef_Characters TableCharacter = null;
			if (!master.Tables.Characters.TryGetValue(command.Arg[2], out TableCharacter))
			{
				if (Util.isDebug)
				{
					Debug.Log("<color=\"red\">V3Act_Chat:CharacterEffect Name:"+command.Arg[2]+" Not in Chara Table</color>");
				}
				master.Flag_Story_Busy = 0;
				yield break;
			}
			
			// Both flags are passed to CharacterBodyNormalEffect for TimeEffect. DontReset is set
			// when a TimeEffect is followed by a HeadEffect on the same character.
			// DontSetUpAndReset is set when a TimeEffect follows such a HeadEffect.
			int Flag_DontReset_MovingFlag = 0;
			int Flag_DontSetUpAndReset_MovingFlag = 0;

			V3StoryCharacterUnit CharaUnit = null;
			// The pairing checks run only when there is a previous command and the character
			// already has a unit on stage. Otherwise no movement wait happens.
			if (TableCharacter != null && previous_command != null)
			{
				CharaUnit = master.Objects.SearchExistingCharacterUnitByName (TableCharacter.CharaName);
				if (CharaUnit != null) {
					if (Util.isDebug) {
						Debug.Log ("Commeand Check:" + TableCharacter.CharaName + ", command=" + command.Command + "," + command.Arg [0] + "; Flag=" + CharaUnit.Flag_Is_Character_Moving);
					}
					// Matches this TimeEffect followed by a HeadEffect on the same CharaName whose
					// effect name in Arg[1] is not Head_Bikuri.
					if (string.Compare (command.Command, "CharacterEffect") == 0 && string.Compare (next_command.Command, "CharacterEffect") == 0 && !string.IsNullOrEmpty (command.Arg [0]) && !string.IsNullOrEmpty (next_command.Arg [0]) && string.Compare (command.Arg [0], "TimeEffect") == 0 && string.Compare (next_command.Arg [0], "HeadEffect") == 0 && !string.IsNullOrEmpty (next_command.Arg [2]) && string.Compare (next_command.Arg [2], TableCharacter.CharaName) == 0 && string.Compare (next_command.Arg [1], "Head_Bikuri") != 0) {
						Flag_DontReset_MovingFlag = 1;
					}
					if (string.Compare (command.Command, "CharacterEffect") == 0 && string.Compare (next_command.Command, "CharacterEffect") == 0 && !string.IsNullOrEmpty (command.Arg [0]) && !string.IsNullOrEmpty (next_command.Arg [0]) && string.Compare (command.Arg [0], "HeadEffect") == 0 && string.Compare (next_command.Arg [0], "TimeEffect") == 0 && !string.IsNullOrEmpty (next_command.Arg [2]) && string.Compare (next_command.Arg [2], TableCharacter.CharaName) == 0 && string.Compare (command.Arg [1], "Head_Bikuri") != 0) {
					}
	
					// A HeadEffect right after a TimeEffect on the same character, other than
					// Head_Bikuri, skips the movement wait so the head effect plays over the
					// running body effect.
					if (string.Compare (command.Command, "CharacterEffect") == 0 && string.Compare (previous_command.Command, "CharacterEffect") == 0 && !string.IsNullOrEmpty (command.Arg [0]) && !string.IsNullOrEmpty (previous_command.Arg [0]) && string.Compare (command.Arg [0], "HeadEffect") == 0 && string.Compare (previous_command.Arg [0], "TimeEffect") == 0 && !string.IsNullOrEmpty (previous_command.Arg [2]) && string.Compare (previous_command.Arg [2], TableCharacter.CharaName) == 0 && string.Compare (command.Arg [1], "Head_Bikuri") != 0) {							
						if (Util.isDebug) {
							Debug.Log ("<color=\"yellow\">Combo Character Effect 1 on :" + TableCharacter.CharaName + ",pre[" + previous_command.Arg [0] + "]->now[" + command.Arg [0] + "], dont wait</color>");
						}
						
					} else if (string.Compare (command.Command, "CharacterEffect") == 0 && string.Compare (previous_command.Command, "CharacterEffect") == 0 && !string.IsNullOrEmpty (command.Arg [0]) && !string.IsNullOrEmpty (previous_command.Arg [0]) && string.Compare (command.Arg [0], "TimeEffect") == 0 && string.Compare (previous_command.Arg [0], "HeadEffect") == 0 && !string.IsNullOrEmpty (previous_command.Arg [2]) && string.Compare (previous_command.Arg [2], TableCharacter.CharaName) == 0 && string.Compare (previous_command.Arg [1], "Head_Bikuri") != 0) {					
						// A TimeEffect right after a non-Head_Bikuri HeadEffect on the same
						// character also skips the wait, and it sets DontSetUpAndReset.
						Flag_DontSetUpAndReset_MovingFlag = 1;
						if (Util.isDebug) {
							Debug.Log ("<color=\"cyan\">Combo Character Effect 2 on :" + TableCharacter.CharaName + ",pre[" + previous_command.Arg [0] + "]->now[" + command.Arg [0] + "], dont wait</color>");
						}
					} else {
						if (Util.isDebug) {
							Debug.Log ("<color=\"white\">Normal Character Effect on :" + TableCharacter.CharaName + ",now[" + command.Arg [0] + "]</color>");
						}
	
						// Any other combination waits until the character stops moving, polling
						// every StoryTimingRate × 0.025 seconds.
						if (CharaUnit.Flag_Is_Character_Moving == 1) {
							while (CharaUnit.Flag_Is_Character_Moving == 1) {
								yield return new WaitForSeconds (master.StoryTimingRate * 0.025f);
							}
						}
					}
				}
			}
			
			V3StoryCharacterUnit Character = null;
			// The unit is looked up by the raw Arg[2]. If no unit is on stage, the command ends
			// here and clears the busy flag.
			Character = master.Objects.SearchExistingCharacterUnitByName(command.Arg[2]);
			if (Character == null)
			{
				if (Util.isDebug)
				{
					Debug.Log("<color=\"red\">V3Act_CharacterEffect: Effective Character NOT found</color>");
				}
				master.Flag_Story_Busy = 0;
				yield break;
			}

			// Empty arguments give 0. Each value is otherwise parsed with its own upper and lower
			// limits.
			float EffectValue= string.IsNullOrEmpty(command.Arg[3])?0f:Parse_Float_Parameter(command.Arg[3],0.9f,0.1f, 0.5f, "*");
			float EffectTime = string.IsNullOrEmpty(command.Arg[4])?0f:Parse_Float_Parameter(command.Arg[4],10f,0.1f, 0.5f, "*");
			
			switch (command.Arg[0])
			{
			case "TimeEffect":
				// The moving flag is raised before the effect starts. Later Character or
				// CharacterEffect commands on this character therefore wait in their polling loops
				// until the flag is cleared.
				Character.Flag_Is_Character_Moving = 1;
				yield return master.StartCoroutine (master.Objects.EmphaseCharacterUnitStartByName (command.Arg [2]));			
				yield return master.StartCoroutine (ShowFrontCharacter (command.Arg [2]));			

				// The body effect is started without being awaited, so the command returns while
				// the effect plays.
				master.StartCoroutine (CharacterBodyNormalEffect (Character, command.Arg [1], EffectValue, EffectTime,Flag_DontReset_MovingFlag,Flag_DontSetUpAndReset_MovingFlag));

				break;
				
			case "LongEffect":
				if (Util.isDebug)
				{
					Debug.Log("<color=\"red\">V3Act_CharacterEffect: LongEffect not work now</color>");
				}
				break;
			
			// For HeadEffect, Arg[4] is read as a stay flag rather than a time. Only the value 1
			// counts; anything else, including text that fails to parse, becomes 0.
			case "HeadEffect":
				int FlagContinue = 1;
				int FlagStay = 0;
				if (!int.TryParse(command.Arg[4],out FlagStay))
				{
					FlagStay = 0;
				}
				if (FlagStay != 1)
				{
					FlagStay = 0;
				}
				
				if (Util.isDebug)
				{
					Debug.Log("Now HeadEffectFlagContinue =" + FlagContinue);
				}
				// Head effects are always awaited and always passed a continue value of 1.
				yield return master.StartCoroutine(CharacterBodyHeadEffect(Character, command.Arg[1], FlagContinue,FlagStay));
				break;
				
			default:
				if (Util.isDebug)
				{
					Debug.Log("<color=\"red\">V3Act_CharacterEffect: Arg1 no meaning</color>");
				}
				break;			
			}

			// Clears the busy flag once the selected effect has been started or finished.
			master.Flag_Story_Busy = 0;
			yield break;
		}
		
	}
}
