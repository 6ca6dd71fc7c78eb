/*
 * Maps a story command's Command string to a new actor instance and runs that actor's Act as a
 * coroutine on the manager. It finishes only when the actor's Act finishes.
 */
using System.Collections;
using System.Collections.Generic;
using fentaNor;
using LitJson;
using UnityEngine;

namespace Story
{
	public class S3StoryV3Actor
	{
		S3StoryV3Manager master;
		V3Actor CurrentActor;
		
		public S3StoryV3Actor(S3StoryV3Manager manager)
		{
			master = manager;
		}
		
		public IEnumerator Act(S3StoryV3TableDef_Commands command, S3StoryV3TableDef_Commands next_command, S3StoryV3TableDef_Commands previous_command)
		{
			// Matching is exact and case-sensitive, so any unlisted name falls to V3Act_Default. A
			// fresh actor is built on every call and kept in CurrentActor until the next one.
			switch(command.Command)
			{
				case "Chat":
					CurrentActor = new V3Act_Chat(master);
					break;
				case "Character":
					CurrentActor = new V3Act_Character(master);
					break;
				case "CharacterEffect":
					CurrentActor = new V3Act_CharacterEffect(master);
					break;
				case "Background":
					CurrentActor = new V3Act_Background(master);
					break;
				case "BackgroundEffect":
					CurrentActor = new V3Act_BackgroundEffect(master);
					break;
				case "Music":
					CurrentActor = new V3Act_Music(master);
					break;
				case "Title":
					CurrentActor = new V3Act_Title(master);
					break;
				case "Selection":
					CurrentActor = new V3Act_Selection(master);
					break;
				case "TotalEffect":
					CurrentActor = new V3Act_TotalEffect(master);
					break;
				case "LinkStory":
					CurrentActor = new V3Act_LinkStory(master);
					break;
                case "Wait":
                    CurrentActor = new V3Act_Wait(master);
                    break;
				default:
					CurrentActor = new V3Act_Default(master);
					break;
			}
			yield return master.StartCoroutine(CurrentActor.Act(command, next_command, previous_command));
			
			yield break;
		}
	}
}
