/*
 * Plays a batch of queued story commands at once. For the character queue type, Execute hides the
 * message box and the body masks of characters whose Flag_Used is 0. It turns each queued command
 * into a direction and two durations, and starts one ParallelShowCharacter coroutine per command
 * without waiting on it. ParallelShowCharacter raises CurrentMoveCount before its first yield and
 * lowers it when ShowCharacter ends, so Execute can poll that counter until every show has
 * finished. Callers fill Commands, and Execute consumes it and clears it for any queue type.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace Story
{
    public class S3StoryCommandQueue : V3Actor
    {
        public S3StoryCommandQueueType CommandType;
        public List<S3StoryV3TableDef_Commands> Commands;

        /// <summary>
        /// Starts with an empty queue and an empty character list; Execute clears and refills
        /// CharaUnitList on every run.
        /// </summary>
        public S3StoryCommandQueue(S3StoryV3Manager Manager, S3StoryCommandQueueType Type)
            : base(Manager)
        {
            CommandType = Type;
            Commands = new List<S3StoryV3TableDef_Commands>();
            Commands.Clear();
            CharaUnitList = new List<V3StoryCharacterUnit>();
        }

        //NO USE
        public override IEnumerator Act(
            S3StoryV3TableDef_Commands command,
            S3StoryV3TableDef_Commands next_command,
            S3StoryV3TableDef_Commands previous_command)
        {
            yield break;
        }

        /// <summary>
        /// Per-command scratch values that each loop pass in Execute rewrites. They are copied into
        /// the call arguments, so a coroutine that has already started keeps its own values.
        /// </summary>
        int Direction;
        float MoveTime;
        float ColorChangeTime;
        int FlagContinue;
        List<V3StoryCharacterUnit> CharaUnitList;
        /// <summary>
        /// Count of started ParallelShowCharacter coroutines that haven't finished; Execute waits
        /// for it to reach 0.
        /// </summary>
        int CurrentMoveCount;

        /// <summary>
        /// Its parameters shadow the fields of the same names. Unity runs a started coroutine up to
        /// its first yield before StartCoroutine returns, so the increment happens before Execute
        /// reaches its wait loop. The decrement comes only after ShowCharacter completes.
        /// </summary>
        public IEnumerator ParallelShowCharacter(
            string CharacterNameID, string PositionID,
             float MoveTime, float ColorChangeTime, int FlagMoveTimeControl,
             int FlagContinue, int Direction)
        {
            //count ++
            CurrentMoveCount++;
            if (Util.isDebug)
            {
                Debug.Log("ParallelShowCharacter: [" + CharacterNameID +
                "] with ColorChangeTime=" + ColorChangeTime);
            }
            yield return master.StartCoroutine(ShowCharacter(
                CharacterNameID, PositionID, MoveTime, ColorChangeTime,
                FlagMoveTimeControl, FlagContinue, Direction
                ));
            CurrentMoveCount--;
            //count --
        }
        public IEnumerator Execute()
        {
            if (Util.isDebug)
            {
                Debug.Log("Execute Start:" + this.CommandType + ", now count=" + this.Commands.Count);
            }
            switch (CommandType)
            {
                case S3StoryCommandQueueType.CHARACTER:
                    {
                        //Get Current Character
                        {
                            CharaUnitList.Clear();
                            for (int i = 0; i < master.Objects.Characters.Count; i++)
                            {
                                if (master.Objects.Characters[i].Flag_Used == 0)
                                {
                                    CharaUnitList.Add(master.Objects.Characters[i]);
                                }
                            }
                        }

                        yield return master.StartCoroutine(HideMessageBoxIfShowed(0.09875f));
                        //Hide mask of characters
                        {
                            for (int i = 0; i < CharaUnitList.Count; i++)
                            {
                                CharaUnitList[i].Body_Mask.SetActive(false);
                            }
                        }


                        //MakeCharacter
                        //ShowCharacter



                        for (int i = 0; i < Commands.Count; i++)
                        {
                            // Arg[1] picks the entrance: Left gives Direction 1, Right gives 2,
                            // and empty or anything else gives 0. Direction 0 uses Arg[5] as a
                            // color change time (default 0.10187) with no movement. Left and Right
                            // use Arg[5] as a move time (default 0.5) with no color change.
                            // Example: Arg[1]="Right" with Arg[5] empty gives Direction 2,
                            // MoveTime 0.5 and ColorChangeTime 0.
                            if (string.IsNullOrEmpty(Commands[i].Arg[1]))
                            {
                                Direction = 0;
                                ColorChangeTime = 
                                string.IsNullOrEmpty(this.Commands[i].Arg[5]) ? 0.10187F : this.Parse_Float_Parameter(this.Commands[i].Arg[5], 20F, 0.01F, 0.5F, "*");
                                MoveTime = 0.0F;
                            }
                            else
                            {

                                switch (Commands[i].Arg[1])
                                {
                                    case "Left":
                                        Direction = 1;
                                        ColorChangeTime = 0.0f;
                                        MoveTime = string.IsNullOrEmpty(this.Commands[i].Arg[5]) ? 0.5f : this.Parse_Float_Parameter(this.Commands[i].Arg[5], 20F, 0.01F, 0.5F, "*");
                                        break;
                                    case "Right":
                                        Direction = 2;
                                        ColorChangeTime = 0.0f;
                                        MoveTime = string.IsNullOrEmpty(this.Commands[i].Arg[5]) ? 0.5f : this.Parse_Float_Parameter(this.Commands[i].Arg[5], 20F, 0.01F, 0.5F, "*");
                                        break;
                                    default:
                                        Direction = 0;
                                        ColorChangeTime =
                                        string.IsNullOrEmpty(this.Commands[i].Arg[5]) ? 0.10187F : this.Parse_Float_Parameter(this.Commands[i].Arg[5], 20F, 0.01F, 0.5F, "*");
                                        MoveTime = 0.0F;
                                        break;
                                }
                            }

                                // Fast mode keeps a zero time at 0 and cuts any other time to
                                // 0.001, so the effect still runs but ends almost at once;
                                // MoveTime 0.5 becomes 0.001.
                                if (master.Flag_Story_Fast_Mode == 1)
                                {
                                    MoveTime = MoveTime == 0.0f ? 0.0f : 0.001f;
                                    ColorChangeTime = ColorChangeTime == 0.0f ? 0f : 0.001f;
                                }
                            // Only the last queued command is launched with FlagContinue 0, and
                            // every earlier one gets 1. None of the launches is awaited, so all
                            // characters in the batch animate together.
                            if(i == Commands.Count - 1)
                            {
                                FlagContinue = 0;
                                master.StartCoroutine(ParallelShowCharacter(this.Commands[i].Arg[2], this.Commands[i].Arg[3], MoveTime, ColorChangeTime, 0, FlagContinue, Direction));
                            }
                            else
                            {
                                FlagContinue = 1;
                                master.StartCoroutine(ParallelShowCharacter(this.Commands[i].Arg[2], this.Commands[i].Arg[3], MoveTime, ColorChangeTime, 0, FlagContinue,Direction));
                            }
                            
                        }
                        //Unhide mask of characters
                        {
                            // Masks come back right after the launches, before the wait below,
                            // while the shows may still be running.
                            for (int i = 0; i < CharaUnitList.Count; i++)
                            {
                                CharaUnitList[i].Body_Mask.SetActive(true);
                            }
                        }

                        //Wait Character Full Check
                        {
                            // Polls every StoryTimingRate * 0.005 seconds until every launched
                            // show has decremented the counter, then adds one short pause.
                            while (CurrentMoveCount > 0)
                            {
                                yield return new WaitForSeconds(master.StoryTimingRate * 0.005f);
                            }
                            yield return new WaitForSeconds(master.StoryTimingRate * 0.001f);
                        }

                        break;
                    }
            }
            // Runs for every queue type, including ones the switch doesn't handle, so the queue is
            // empty whenever Execute finishes.
            Commands.Clear();
        }
    }

}
