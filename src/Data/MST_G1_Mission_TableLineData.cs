using Data;
using System.Collections.Generic;
using fentaNor;
using UnityEngine;

namespace Data
{
    /// <summary>
    /// One mission row. IndexID and IndexCount are interpreted differently per MissionType; see
    /// GetMissionContent.
    /// </summary>
    public class MST_G1_Mission_TableLineData : TableLine
    {
        private int ID = default;
        private int MissionGroupID = default;
        private int SequenceNo = default;
        private int Status = default;
        private int MissionType = default;
        private int HiddenFlag = default;
        private int IndexID = default;
        private int IndexCount = default;
        /// <summary>
        /// The start and end times are kept as raw strings and only concatenated into text, never
        /// parsed as times.
        /// </summary>
        private string IndexStartTime = default;
        private string IndexEndTime = default;
        private int RewardID = default;

        public MST_G1_Mission_TableLineData()
        {
            Refresh();
        }

        public string Print()
        {
            string Str = string.Empty;
            Str = ">> ";
            Str += ID + ",";
            Str += MissionGroupID + ",";
            Str += SequenceNo + ",";
            Str += Status + ",";
            Str += MissionType + ",";
            Str += HiddenFlag + ",";
            Str += IndexID + ",";
            Str += IndexCount + ",";
            Str += IndexStartTime + ",";
            Str += IndexEndTime + ",";
            Str += RewardID + ",";

            Debug.Log(Str);

            return Str;
        }

        public void Refresh()
        {
            ID = 0;
            MissionGroupID = 0;
            SequenceNo = 0;
            Status = 0;
            MissionType = 0;
            HiddenFlag = 0;
            IndexID = 0;
            IndexCount = 0;
            IndexStartTime = string.Empty;
            IndexEndTime = string.Empty;
            RewardID = 0;
        }

        /// <summary>
        /// Same index-aligned mapping as the other line classes. Names must match those given in
        /// SetupPrimitives.
        /// </summary>
        public override int LinkData(List<TablePrimitive> Primitives)
        {
            int i = 0;

            for (i = 0; i < Primitives.Count; i++)
            {
                switch (Primitives[i].Name)
                {
                    case "ID":                  ID                  = Items[i].Take<int>(); break;
                    case "MissionGroupID":      MissionGroupID      = Items[i].Take<int>(); break;
                    case "SequenceNo":          SequenceNo          = Items[i].Take<int>(); break;
                    case "Status":              Status              = Items[i].Take<int>(); break;
                    case "MissionType":         MissionType         = Items[i].Take<int>(); break;
                    case "HiddenFlag":          HiddenFlag          = Items[i].Take<int>(); break;
                    case "IndexID":             IndexID             = Items[i].Take<int>(); break;
                    case "IndexCount":          IndexCount          = Items[i].Take<int>(); break;
                    case "IndexStartTime":      IndexStartTime      = Items[i].Take<string>(); break;
                    case "IndexEndTime":        IndexEndTime        = Items[i].Take<string>(); break;
                    case "RewardID":            RewardID            = Items[i].Take<int>(); break;
                    default: break;
                }
            }

            return 0;
        }

        public void SetID(int inID)
        {
            ID = inID;
        }
        public int GetID()
        {
            return ID;
        }
        public void SetMissionGroupID(int inMissionGroupID)
        {
            MissionGroupID = inMissionGroupID;
        }
        public int GetMissionGroupID()
        {
            return MissionGroupID;
        }
        public void SetSequenceNo(int inSequenceNo)
        {
            SequenceNo = inSequenceNo;
        }
        public int GetSequenceNo()
        {
            return SequenceNo;
        }
        public void SetStatus(int inStatus)
        {
            Status = inStatus;
        }
        public int GetStatus()
        {
            return Status;
        }
        public void SetMissionType(int inMissionType)
        {
            MissionType = inMissionType;
        }
        public int GetMissionType()
        {
            return MissionType;
        }
        public void SetHiddenFlag(int inHiddenFlag)
        {
            HiddenFlag = inHiddenFlag;
        }
        public int GetHiddenFlag()
        {
            return HiddenFlag;
        }
        //! ID
        public void SetIndexID(int inIndexID)
        {
            IndexID = inIndexID;
        }
        //! ID
        public int GetIndexID()
        {
            return IndexID;
        }
        public void SetIndexCount(int inIndexCount)
        {
            IndexCount = inIndexCount;
        }
        public int GetIndexCount()
        {
            return IndexCount;
        }
        public void SetIndexStartTime(string inIndexStartTime)
        {
            IndexStartTime = inIndexStartTime;
        }
        public string GetIndexStartTime()
        {
            return IndexStartTime;
        }
        public void SetIndexEndTime(string inIndexEndTime)
        {
            IndexEndTime = inIndexEndTime;
        }
        public string GetIndexEndTime()
        {
            return IndexEndTime;
        }
        public void SetRewardID(int inRewardID)
        {
            RewardID = inRewardID;
        }
        public int GetRewardID()
        {
            return RewardID;
        }

        /// <summary>
        /// Builds the Japanese description for the mission. It returns an empty string for an
        /// unknown MissionType or for a missing card, character or cast. For example, type 5 with
        /// IndexCount 3 yields the FEVER text containing "3回".
        /// </summary>
        public string GetMissionContent()
        {
            string Output = string.Empty;

            switch (MissionType)
            {
                //! [STEP1]SPECIAL_ACTION
                case 1:
                     {
                            // IndexID is a card ID here. The break inside the braces leaves the
                            // switch, so Output stays empty when the card is not found.
                            MST_Character_Card_TableLineData card = TotalDataManager.Instance.Table_Cards.GetCardDataByCardID(IndexID);
                            if (card == null)
                            {
                                break;
                            }

                            Output += "1ステージの間に、カード「" + card.GetCardName() + "」で" + IndexCount + "回アクトする";
                     }
                     break;
                //! [STEP2]MEMBER_ACTION
                case 2:
                     {
                            // IndexID is a character ID for this type.
                            MST_Character_TableLineData charaData = TotalDataManager.Instance.Table_Characters.GetCharacterDataByID(IndexID);
                            if (charaData == null)
                            {
                                break;
                            }

                            Output += "1ステージの間に、キャラクター「" + charaData.GetCharacterName() + "」で" + IndexCount + "回アクトする";
                     }
                     break;
                //! [STEP3]GROUP_ACTION
                case 3:
                     {
                            string groupName = string.Empty;

                            // IndexID selects a fixed group label from 1 to 7. Any other value
                            // leaves the name empty, but the sentence is still produced.
                            switch (IndexID)
                            {
                                case 1: groupName = "MAISY"; break;
                                case 2: groupName = "Hot-Blood"; break;
                                case 3: groupName = "Prid's"; break;
                                case 4: groupName = "Re:Fly"; break;
                                case 5: groupName = "エメ☆カレ"; break;
                                case 6: groupName = "drop"; break;
                                case 7: groupName = "先生枠"; break;
                                default: break;
                            }

                            Output += "1ステージの間に、グループ「"+ groupName + "」所属のキャラクターで" + IndexCount + "回アクトする";
                     }
                     break;
                //! [STEP4]SUITNO_ACTION
                case 4:
                     {
                         string suitName = string.Empty;

                         // IndexID selects a suit label from 1 to 4. Any other value gives an
                         // empty name inside the brackets.
                         switch (IndexID)
                         {
                             case 1: suitName = "エース"; break;
                             case 2: suitName = "キング"; break;
                             case 3: suitName = "クイーン"; break;
                             case 4: suitName = "ジャック"; break;
                             default: break;
                         }

                         Output += "1ステージの間に、属性「" + suitName + "」のカードで" + IndexCount + "回アクトする";
                     }
                     break;
                //! [STEP5]FEVER
                case 5:
                    Output += "1ステージの間に、FEVERを" + IndexCount + "回発動する";
                    break;
                //! [STEP6]HAPPY
                case 6:
                    Output += "1ステージの間に、HAPPYを" + IndexCount + "回発動する";
                    break;
                //! [STEP7]SUPER_FEVER
                case 7:
                    Output += "1ステージの間に、SUPER FEVERを" + IndexCount + "回発動する";
                    break;
                //! [STEP8]SUPER_HAPPY
                case 8:
                    Output += "1ステージの間に、SUPER HAPPYを" + IndexCount + "回発動する";
                    break;
                //! [STEP9]HEAVEN
                case 9:
                    Output += "1ステージの間に、HEAVENを" + IndexCount + "回発動する";
                    break;
                //! [STEP10]EUPHORIA
                case 10:
                    Output += "1ステージの間に、EUPHORIAを" + IndexCount + "回発動する";
                    break;
                //! [STEP11]GET_SCORE
                case 11:
                    // For the score type, IndexCount holds the target score, not a repeat count.
                    Output += "1ステージの間に、スコア" + IndexCount + "を達成する";
                    break;
                //! [STEP12]ADLIB_SUCCESS
                case 12:
                    Output += "1ステージの間に、アドリブチャンスで" + IndexCount + "回成功する";
                    break;
                //! [STEP13]RARE_CHANCE
                case 13:
                    Output += "1ステージの間に、レアシチュエーションで" + IndexCount + "回アクトする";
                    break;
                //! [STEP14]EVENT_ACTION
                case 14:
                    {
                        // IndexID is a cast ID for the situation text.
                        MST_G1_Cast_TableLineData cast = TotalDataManager.Instance.Table_G1Casts.GetG1CastDataByID(IndexID);
                        if (cast == null)
                        {
                            break;
                        }

                        Output += "1ステージの間に、シチュエーション「" + cast.GetCastName() + "」で" + IndexCount + "回アクトする";
                    }
                    break;
                //! [STEP15]CLEAR_IN
                case 15:
                    // Only this type uses IndexStartTime and IndexEndTime. Empty strings leave
                    // just the "~" between them.
                    Output += "ステージを"+ IndexStartTime + "~" + IndexEndTime + "の間に" + IndexCount + "回クリアする";
                    break;
                //! [STEP16]CHECK_CLEAR_IN
                case 16:
                    Output += "ステージを" + IndexCount + "回クリアする";
                    break;
                default: break;
            }

            return Output;
        }
    }
}
