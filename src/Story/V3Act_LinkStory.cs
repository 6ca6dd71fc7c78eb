/*
 * Loads another story spreadsheet while a story is running and appends its commands to the play
 * queue. Act builds the file name from Arg[0] plus an optional version suffix from Arg[1] and
 * checks that the .xls file exists under the reader's path. It then runs two coroutines in order:
 * the reader adds the new rows to the command table, and the manager queues the commands from the
 * old table count onward. Flag_Story_Busy stays 1 for the whole load.
 */
using UnityEngine;
using System.Collections;
using fentaNor;
using V2Load;
using Data;

namespace Story
{
    public class V3Act_LinkStory : V3Actor
    {

        public V3Act_LinkStory(S3StoryV3Manager master) : base(master)
        {
            this.Type = "LinkStory";
        }

        public override IEnumerator Act(S3StoryV3TableDef_Commands command, S3StoryV3TableDef_Commands next_command, S3StoryV3TableDef_Commands previous_command)
        {

            master.Flag_Story_Busy = 1;

            this.DebugPrint(command);

            if (string.IsNullOrEmpty(command.Arg[0]))
            {
                if (Util.isDebug) Debug.Log("<color=\"red\">V3Act_LinkStory ERROR: NULL FileName! </color>");
            }
            else
            {
                int VersionNumber = 0;
                if (string.IsNullOrEmpty(command.Arg[1]))
                {
                    VersionNumber = -1;
                }
                else
                {
                    // An empty Arg[1] keeps -1, which means no suffix. Otherwise the parsed number
                    // is used, and a negative result also drops the suffix. For example, Arg[0]
                    // "Ch1" with Arg[1] "3" gives "Ch1_3" and the path readpath + "Ch1_3.xls".
                    VersionNumber = this.Parse_Int_Parameter(command.Arg[1], 10000, 0, -1, "*");
                }
                string FullFileName = (VersionNumber < 0 ? command.Arg[0] : (command.Arg[0] + "_" + VersionNumber));
                string FullPath = master.Reader.readpath + FullFileName + ".xls";
                if (System.IO.File.Exists(FullPath))
                {
                    // This is counted before reading, so the queueing step can start at the first
                    // row the new file appends.
                    int Old_CommandCount = master.Tables.Commands.Count;
                    if (Util.isDebug)
                    {
                        Debug.Log("V3Act_LinkStory: before reading File[" + FullPath + "] Got story table count:" + Old_CommandCount);
                        Debug.Log("V3Act_LinkStory: before reading File[" + FullPath + "] Got storyQueue  count:" + master.StoryQueue.Count);
                    }
                    // Read the story file
                    yield return master.StartCoroutine(
                           master.Reader.ReadStoryFromExcelV2_AdaptivelyAddStory(FullFileName));
                    yield return master.StartCoroutine(master.AddStoryQueue_AdaptivelyAddStory(Old_CommandCount));
                    if (Util.isDebug)
                    {
                        Debug.Log("V3Act_LinkStory: before reading File[" + FullPath + "] Got story table count:" + master.Tables.Commands.Count);
                        Debug.Log("V3Act_LinkStory: before reading File[" + FullPath + "] Got storyQueue  count:" + master.StoryQueue.Count);
                    }
                }
                else
                {
                    // This is logged even outside debug builds, and the story continues with no
                    // new commands.
                    Debug.Log("V3Act_LinkStory: File[" + FullPath + "] Not Exist");
                }
            }

            master.Flag_Story_Busy = 0;
        }
    }
}
