/*
 * Pauses the story for a set time or until the player taps, depending on Arg[0]. Every branch
 * releases Flag_Story_Busy before the coroutine ends.
 */
using System.Collections;

namespace Story
{
	public class V3Act_Wait : V3Actor
	{
		public V3Act_Wait(S3StoryV3Manager master)
			: base(master)
		{
			Type = "Wait";
		}

		public override IEnumerator Act(
			S3StoryV3TableDef_Commands command, 
			S3StoryV3TableDef_Commands next_command, 
			S3StoryV3TableDef_Commands previous_command)
		{
			master.Flag_Story_Busy = 1;
			DebugPrint(command);
			
			// An empty Arg[0] and fast mode both skip the wait entirely, checked in that order
			// before the mode name is read.
			if(string.IsNullOrEmpty(command.Arg[0]))
			{
				if(Util.isDebug)
				{
					UnityEngine.Debug.Log("<color=\"red\">V3Act_Wait" + " ERROR: NULL Command! </color>");
				}
				master.Flag_Story_Busy = 0;
			}
			else if(master.Flag_Story_Fast_Mode == 1)
			{
				if(Util.isDebug)
				{
					UnityEngine.Debug.Log("<color=\"red\">V3Act_Wait" + " Warning: not work in Fast Mode </color>");
				}
				master.Flag_Story_Busy = 0;
			}
			else if(string.Compare(command.Arg[0], "Time") == 0)
			{
				{
                    float WaitTime = 0;
                    
                    
                    // An empty Arg[1] gives -1, which is still multiplied by StoryTimingRate and
                    // passed to WaitForSeconds. Any other value goes through
                    // Parse_Float_Parameter.
                    if (string.IsNullOrEmpty(command.Arg[1]))
                    {
                        WaitTime = -1;
                    }
                    else
                    {
                        WaitTime = 
                        Parse_Float_Parameter(command.Arg[1], 100.0f, 0.01f, 1.0f);
                    }
					
					yield return new UnityEngine.WaitForSeconds(master.StoryTimingRate * WaitTime);
					master.Flag_Story_Busy = 0;
				}
			}
			
			else if(string.Compare(command.Arg[0], "Touch") == 0)
			{
				if(master.Flag_Story_Fast_Mode == 1)
				{
					if(Util.isDebug)
					{
						UnityEngine.Debug.Log("<color=\"red\">V3Act_Wait" + " Warning: Wait Touch not work in Auto Mode </color>");
					}
					master.Flag_Story_Busy = 0;
				}
				else
				{
					// In manual mode this doesn't block. It sets the waiting flag, shows Wait_Box
					// and sets Flag_Story_Stop, leaving the pause to whatever reads those flags.
					// Auto mode continues at once.
					if (master.Flag_Story_Auto_Mode == 0	&& master.Flag_Story_Fast_Mode == 0)
					{
						master.Flag_Waiting_User_Clicking_Message_Table = 1;
						master.Objects.Wait_Box.SetActive(true);
						master.Flag_Story_Stop = 1;
						master.Flag_Story_Busy = 0;
					}
					else
					{
						master.Flag_Story_Busy = 0;	
					}
				}
			}
			else
			{
				if(Util.isDebug)
				{
					UnityEngine.Debug.Log("<color=\"red\">V3Act_Wait" + " ERROR: Unknown Command! </color>");
				}
				master.Flag_Story_Busy = 0;
			}
			yield break;
		}
	}	
}
