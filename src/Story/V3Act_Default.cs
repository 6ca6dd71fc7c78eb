/*
 * Fallback actor: it marks the story busy, logs the command in debug builds, and clears the busy
 * flag without doing anything else.
 */
using UnityEngine;
using System.Collections;
using V2Load;
using fentaNor;
using System.Collections.Generic;
using System;

namespace Story
{
	public class V3Act_Default : V3Actor
		{
		public V3Act_Default (S3StoryV3Manager master) : base(master)
		{
			Type = "Default";
		}
		public override IEnumerator Act(S3StoryV3TableDef_Commands command, S3StoryV3TableDef_Commands next_command, S3StoryV3TableDef_Commands previous_command)
		{
			// The busy flag is raised and lowered even here, so callers see the same pattern as
			// with the other actors.
			master.Flag_Story_Busy = 1;
			if (Util.isDebug)
				DebugPrint(command);
			
			master.Flag_Story_Busy = 0;
			yield break;
		}
	}
	}
