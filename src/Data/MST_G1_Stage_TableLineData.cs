/*
 * Holds one parsed row of the stage master table as private fields with paired getters and
 * setters, and ranks a score against the row's five score thresholds. The constructor calls
 * Refresh, so every field starts at 0 or an empty string. LinkData then overwrites only the fields
 * whose primitive name appears in the list it is given, pairing Primitives[n] with Items[n] by
 * position. The owning table reads GetStatus and GetStageID after linking to decide whether to
 * store the row and under which key. Print and GetScoreEvaluationByScore only read fields, so they
 * can run any number of times after linking.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Data {
    public class MST_G1_Stage_TableLineData : TableLine {

        /// <summary>
        /// StageID is the dictionary key the owning table uses, and Status decides whether the row
        /// is stored at all. Both default to 0, so if the header lacks status_code, every row is
        /// skipped by the table.
        /// </summary>
        private int StageID;            //row_id (M)
        private int EpisodeID;          //episode_id (M)章ID
        private int SequenceNo;         //sequence_no (M)遊戲內顯示的配置ID
        private int Status;             //status_code (M)公開狀態
        /// <summary>
        /// The two time values are kept as the raw column text, and no method in this class parses
        /// them.
        /// </summary>
        private String OpenedTime;      //opened_time (M)公開日時-開始
        private String ClosedTime;      //closed_time (O)公開日時-結束
        private int KeyScenarioID;      //key_scenario_id (O)關鍵故事編號
        private int KeyStoryNo;         //key_story_no (O)關鍵故事故事编号
        private int TotalCount;         //total_count (M)合計筆數
        private int TargetClearCount;   //clear_count (M)目標完成件數(讓關鍵故事播放的條件)
        private int StageCharaCardID;   //stage_chara_card_id (M)主體卡片ID
        private int StaminaDown;        //stamina_down (M)消耗體力
        private int ScoreUp;            //score_up (M)獲得分數加成 (30 = 125% (30倍數)
        /// <summary>
        /// GetScoreEvaluationByScore compares a score against these five thresholds with strict
        /// greater-than and tests SSS first. The result only forms a proper ladder when the
        /// thresholds rise from B through SSS.
        /// </summary>
        private int ScoreThreshold_B;   //score_threshold_b (M)評價分數 B
        private int ScoreThreshold_A;   //score_threshold_a (M)評價分數 A
        private int ScoreThreshold_S;   //score_threshold_s (M)評價分數 S
        private int ScoreThreshold_SS;  //score_threshold_ss (M)評價分數 SS
        private int ScoreThreshold_SSS; //score_threshold_sss (M)評價分數 SSS
        private int RankExpUp_Act;        //rank_exp_up_1 (M)獲得Rank EXP 加成-Action
        private int Money1Up_Act;         //money1_up_1 (M)獲得遊戲內貨幣 加成-Action
        private int CardLevelExpUp_Act;   //card_level_exp_up_1 (M)獲得卡片EXP 加成-Action
        private int CardIntimacyUp_Act;   //intimacy_up_1 (M)卡片親密度 加成-Action
        private int RankExpUp_Clear;      //rank_exp_up_2 (M)獲得Rank EXP 加成 加成-Clear
        private int Money1Up_Clear;       //money1_up_2 (M)獲得遊戲內貨幣 加成-Clear
        private int CardLevelExpUp_Clear; //card_level_exp_up_2 (M)獲得卡片EXP 加成-Clear
        private int CardIntimacyUp_Clear; //intimacy_up_2 (M)卡片親密度 加成-Clear
        private int EventPointUp_2;       //event_point_up_2 (M)Event點數加成-Clear
        private int LuckyOccurRate;       //lucky_occur_rate (M)Lucky發動機率
        private int LuckyValue;           //lucky_value (M)Lucky反映値
        private int LuckyGroupID;         //lucky_group_id (M)Luck抽出GP_ID
        private int FeverCoefficient;     //fever_coefficient (M)Fever學習率係數
        private int FeverRaise;           //fever_raise (M)Fever 獲得値
        private int ActDropID;            //act_drop_id (M)Action掉落記憶片DropID
        private int ActDropDrawingCount;  //act_drop_drawing_count (M)Action掉落記憶片次數
        private int StageDropID;          //stage_drop_id (M)場地掉落記憶片DropID
        private int StageDropDrawingCount; //stage_drop_drawing_count (M)場地掉落記憶片次數
        private int MissionGroupID;       //mission_group_id (O)任務追加ID
        private int AchievementGroupID;   //achievement_group_id (M) Achievement獲得ID
        private int PuReOccurRate_0;      //pu_re_occur_rate_0 (M)神託Normal
        private int PuReOccurRate_1;      //pu_re_occur_rate_1 (M)神託Hard
        private int PuReOccurRate_2;      //pu_re_occur_rate_2 (M)神託Extreme
        private int PuReOccurRate_3;      //pu_re_occur_rate_3 (M)神託Over 

        /// <summary>
        /// Calling Refresh gives every field a defined start, so the two string fields begin as
        /// String.Empty rather than null.
        /// </summary>
        public MST_G1_Stage_TableLineData() {
            Refresh();
        }

        /// <summary>
        /// Joins every field in declaration order after a "&gt;&gt; " prefix, each followed by a
        /// comma including the last one, then writes the text to the Unity log and returns it. The
        /// field order matches Refresh and LinkData. A new field has to be added in all three
        /// places to keep this dump complete.
        /// </summary>
        public string Print() {
            string Ret = string.Empty;
            Ret = ">> ";

            Ret += StageID + ",";
            Ret += EpisodeID + ",";
            Ret += SequenceNo + ",";
            Ret += Status + ",";
            Ret += OpenedTime + ",";
            Ret += ClosedTime + ",";
            Ret += KeyScenarioID + ",";
            Ret += KeyStoryNo + ",";
            Ret += TotalCount + ",";
            Ret += TargetClearCount + ",";
            Ret += StageCharaCardID + ",";
            Ret += StaminaDown + ",";
            Ret += ScoreUp + ",";
            Ret += ScoreThreshold_B + ",";
            Ret += ScoreThreshold_A + ",";
            Ret += ScoreThreshold_S + ",";
            Ret += ScoreThreshold_SS + ",";
            Ret += ScoreThreshold_SSS + ",";
            Ret += RankExpUp_Act + ",";
            Ret += Money1Up_Act + ",";
            Ret += CardLevelExpUp_Act + ",";
            Ret += CardIntimacyUp_Act + ",";
            Ret += RankExpUp_Clear + ",";
            Ret += Money1Up_Clear + ",";
            Ret += CardLevelExpUp_Clear + ",";
            Ret += CardIntimacyUp_Clear + ",";
            Ret += EventPointUp_2 + ",";
            Ret += LuckyOccurRate + ",";
            Ret += LuckyValue + ",";
            Ret += LuckyGroupID + ",";
            Ret += FeverCoefficient + ",";
            Ret += FeverRaise + ",";
            Ret += ActDropID + ",";
            Ret += ActDropDrawingCount + ",";
            Ret += StageDropID + ",";
            Ret += StageDropDrawingCount + ",";
            Ret += MissionGroupID + ",";
            Ret += AchievementGroupID + ",";
            Ret += PuReOccurRate_0 + ",";
            Ret += PuReOccurRate_1 + ",";
            Ret += PuReOccurRate_2 + ",";
            Ret += PuReOccurRate_3 + ",";
            // Logs on every call, so the table's Print writes one entry per stored line after its
            // own summary entry.
            Debug.Log(Ret);

            return Ret;
        }
        
        /// <summary>
        /// Resets every field to its default: 0 for the integers and String.Empty for the two time
        /// strings. It leaves Items alone.
        /// </summary>
        public void Refresh() {
            StageID = 0;
            EpisodeID = 0;
            SequenceNo = 0;
            Status = 0;
            OpenedTime = String.Empty;
            ClosedTime = String.Empty;
            KeyScenarioID = 0;
            KeyStoryNo = 0;
            TotalCount = 0;
            TargetClearCount = 0;
            StageCharaCardID = 0;
            StaminaDown = 0;
            ScoreUp = 0;
            ScoreThreshold_B = 0;
            ScoreThreshold_A = 0;
            ScoreThreshold_S = 0;
            ScoreThreshold_SS = 0;
            ScoreThreshold_SSS = 0;
            RankExpUp_Act = 0;
            Money1Up_Act = 0;
            CardLevelExpUp_Act = 0;
            CardIntimacyUp_Act = 0;
            RankExpUp_Clear = 0;
            Money1Up_Clear = 0;
            CardLevelExpUp_Clear = 0;
            CardIntimacyUp_Clear = 0;
            EventPointUp_2 = 0;
            LuckyOccurRate = 0;
            LuckyValue = 0;
            LuckyGroupID = 0;
            FeverCoefficient = 0;
            FeverRaise = 0;
            ActDropID = 0;
            ActDropDrawingCount = 0;
            StageDropID = 0;
            StageDropDrawingCount = 0;
            MissionGroupID = 0;
            AchievementGroupID = 0;
            PuReOccurRate_0 = 0;
            PuReOccurRate_1 = 0;
            PuReOccurRate_2 = 0;
            PuReOccurRate_3 = 0;
        }

        #region PARSING AND SAVING

        /// <summary>
        /// Copies each item into the field named by the primitive at the same index. Primitives[n]
        /// supplies the name and Items[n] the value, converted by Take to the type the field needs.
        /// Names not in the switch fall to default and are ignored, and a field whose name never
        /// appears keeps its Refresh value. It always returns 0.
        /// </summary>
        public override int LinkData(List<TablePrimitive> Primitives) {
            int n = 0;

            // The loop runs to Primitives.Count, so Items must have at least that many entries.
            // Items beyond the last primitive are never read.
            for (n=0; n<Primitives.Count; ++n) {
                switch (Primitives[n].Name) {
                    case "StageID":
                        // Example: a header of row_id,status_code gives the primitives StageID
                        // then Status, so Items[0] lands in StageID and Items[1] in Status.
                        StageID = Items[n].Take<int>();
                        break;
                    case "EpisodeID":
                        EpisodeID = Items[n].Take<int>();
                        break;
                    case "SequenceNo":
                        SequenceNo = Items[n].Take<int>();
                        break;
                    case "Status":
                        Status = Items[n].Take<int>();
                        break;
                    case "OpenedTime":
                        // Taken as String to match the String type the table assigns to
                        // opened_time and closed_time; every other case takes int.
                        OpenedTime = Items[n].Take<String>();
                        break;
                    case "ClosedTime":
                        ClosedTime = Items[n].Take<String>();
                        break;
                    case "KeyScenarioID":
                        KeyScenarioID = Items[n].Take<int>();
                        break;
                    case "KeyStoryNo":
                        KeyStoryNo = Items[n].Take<int>();
                        break;
                    case "TotalCount":
                        TotalCount = Items[n].Take<int>();
                        break;
                    case "TargetClearCount":
                        TargetClearCount = Items[n].Take<int>();
                        break;
                    case "StageCharaCardID":
                        StageCharaCardID = Items[n].Take<int>();
                        break;
                    case "StaminaDown":
                        StaminaDown = Items[n].Take<int>();
                        break;
                    case "ScoreUp":
                        ScoreUp = Items[n].Take<int>();
                        break;
                    case "ScoreThreshold_B":
                        ScoreThreshold_B = Items[n].Take<int>();
                        break;
                    case "ScoreThreshold_A":
                        ScoreThreshold_A = Items[n].Take<int>();
                        break;
                    case "ScoreThreshold_S":
                        ScoreThreshold_S = Items[n].Take<int>();
                        break;
                    case "ScoreThreshold_SS":
                        ScoreThreshold_SS = Items[n].Take<int>();
                        break;
                    case "ScoreThreshold_SSS":
                        ScoreThreshold_SSS = Items[n].Take<int>();
                        break;
                    case "RankExpUp_Act":
                        RankExpUp_Act = Items[n].Take<int>();
                        break;
                    case "Money1Up_Act":
                        Money1Up_Act = Items[n].Take<int>();
                        break;
                    case "CardLevelExpUp_Act":
                        CardLevelExpUp_Act = Items[n].Take<int>();
                        break;
                    case "CardIntimacyUp_Act":
                        CardIntimacyUp_Act = Items[n].Take<int>();
                        break;
                    case "RankExpUp_Clear":
                        RankExpUp_Clear = Items[n].Take<int>();
                        break;
                    case "Money1Up_Clear":
                        Money1Up_Clear = Items[n].Take<int>();
                        break;
                    case "CardLevelExpUp_Clear":
                        CardLevelExpUp_Clear = Items[n].Take<int>();
                        break;
                    case "CardIntimacyUp_Clear":
                        CardIntimacyUp_Clear = Items[n].Take<int>();
                        break;
                    case "EventPointUp_2":
                        EventPointUp_2 = Items[n].Take<int>();
                        break;
                    case "LuckyOccurRate":
                        LuckyOccurRate = Items[n].Take<int>();
                        break;
                    case "LuckyValue":
                        LuckyValue = Items[n].Take<int>();
                        break;
                    case "LuckyGroupID":
                        LuckyGroupID = Items[n].Take<int>();
                        break;
                    case "FeverCoefficient":
                        FeverCoefficient = Items[n].Take<int>();
                        break;
                    case "FeverRaise":
                        FeverRaise = Items[n].Take<int>();
                        break;
                    case "ActDropID":
                        ActDropID = Items[n].Take<int>();
                        break;
                    case "ActDropDrawingCount":
                        ActDropDrawingCount = Items[n].Take<int>();
                        break;
                    case "StageDropID":
                        StageDropID = Items[n].Take<int>();
                        break;
                    case "StageDropDrawingCount":
                        StageDropDrawingCount = Items[n].Take<int>();
                        break;
                    case "MissionGroupID":
                        MissionGroupID = Items[n].Take<int>();
                        break;
                    case "AchievementGroupID":
                        AchievementGroupID = Items[n].Take<int>();
                        break;
                    case "PuReOccurRate_0":
                        PuReOccurRate_0 = Items[n].Take<int>();
                        break;
                    case "PuReOccurRate_1":
                        PuReOccurRate_1 = Items[n].Take<int>();
                        break;
                    case "PuReOccurRate_2":
                        PuReOccurRate_2 = Items[n].Take<int>();
                        break;
                    case "PuReOccurRate_3":
                        PuReOccurRate_3 = Items[n].Take<int>();
                        break;
                    default:
                        break;
                }
            }

            return 0;
        }
        #endregion

        #region ACCESS FUNCTION

        /// <summary>
        /// Setters change only this object. Changing StageID on a line already stored in the table
        /// does not move it to a new dictionary key, so lookups still use the old one.
        /// </summary>
        public void SetStageID(int inStageID) { StageID = inStageID; }
        public int GetStageID() { return StageID; }
        public void SetEpisodeID(int inEpisodeID) { EpisodeID = inEpisodeID; }
        public int GetEpisodeID() { return EpisodeID; }
        public void SetSequenceNo(int inSequenceNo) { SequenceNo = inSequenceNo; }
        public int GetSequenceNo() { return SequenceNo; }
        public void SetStatus(int inStatus) { Status = inStatus; }
        public int GetStatus() { return Status; }
        /// <summary>
        /// A null passed here is stored as is and shows as an empty slot in Print, because string
        /// concatenation treats null as empty.
        /// </summary>
        public void SetOpenedTime(string inOpenedTime) { OpenedTime = inOpenedTime; }
        public string GetOpenedTime() { return OpenedTime; }
        public void SetClosedTime(string inClosedTime) { ClosedTime = inClosedTime; }
        public string GetClosedTime() { return ClosedTime; }
        public void SetKeyScenarioID(int inKeyScenarioID) { KeyScenarioID = inKeyScenarioID; }
        public int GetKeyScenarioID() { return KeyScenarioID; }
        public void SetKeyStoryNo(int inKeyStoryNo) { KeyStoryNo = inKeyStoryNo; }
        public int GetKeyStoryNo() { return KeyStoryNo; }
        public void SetTotalCount(int inTotalCount) { TotalCount = inTotalCount; }
        public int GetTotalCount() { return TotalCount; }
        public void SetTargetClearCount(int inTargetClearCount) { TargetClearCount = inTargetClearCount; }
        public int GetTargetClearCount() { return TargetClearCount; }
        public void SetStageCharaCardID(int inStageCharaCardID) { StageCharaCardID = inStageCharaCardID; }
        public int GetStageCharaCardID() { return StageCharaCardID; }
        public void SetStaminaDown(int inStaminaDown) { StaminaDown = inStaminaDown; }
        public int GetStaminaDown() { return StaminaDown; }
        public void SetScoreUp(int inScoreUp) { ScoreUp = inScoreUp; }
        public int GetScoreUp() { return ScoreUp; }
        public void SetScoreThreshold_B(int inScoreThreshold_B) { ScoreThreshold_B = inScoreThreshold_B; }
        public int GetScoreThreshold_B() { return ScoreThreshold_B;  }
        public void SetScoreThreshold_A(int inScoreThreshold_A) { ScoreThreshold_A = inScoreThreshold_A; }
        public int GetScoreThreshold_A() { return ScoreThreshold_A;  }
        public void SetScoreThreshold_S(int inScoreThreshold_S) { ScoreThreshold_S = inScoreThreshold_S; }
        public int GetScoreThreshold_S() { return ScoreThreshold_S;  }
        public void SetScoreThreshold_SS(int inScoreThreshold_SS) { ScoreThreshold_SS = inScoreThreshold_SS; }
        public int GetScoreThreshold_SS() { return ScoreThreshold_SS;  }
        public void SetScoreThreshold_SSS(int inScoreThreshold_SSS) { ScoreThreshold_SSS = inScoreThreshold_SSS; }
        public int GetScoreThreshold_SSS() { return ScoreThreshold_SSS;  }
        public void SetRankExpUp_Act(int inRankExpUp_Act) { RankExpUp_Act = inRankExpUp_Act;   }
        public int GetRankExpUp_Act() { return RankExpUp_Act;  }
        public void SetMoney1Up_Act(int inMoney1Up_Act) { Money1Up_Act = inMoney1Up_Act;   }
        public int GetMoney1Up_Act() { return Money1Up_Act;  }
        public void SetCardLevelExpUp_Act(int inCardLevelExpUp_Act) { CardLevelExpUp_Act = inCardLevelExpUp_Act;   }
        public int GetCardLevelExpUp_Act() { return CardLevelExpUp_Act;  }
        public void SetCardIntimacyUp_Act(int inCardIntimacyUp_Act) { CardIntimacyUp_Act = inCardIntimacyUp_Act;   }
        public int GetCardIntimacyUp_Act() { return CardIntimacyUp_Act;  }
        public void SetRankExpUp_Clear(int inRankExpUp_Clear) { RankExpUp_Clear = inRankExpUp_Clear;   }
        public int GetRankExpUp_Clear() { return RankExpUp_Clear;  }
        public void SetMoney1Up_Clear(int inMoney1Up_Clear) { Money1Up_Clear = inMoney1Up_Clear; }
        public int GetMoney1Up_Clear() { return Money1Up_Clear; }
        public void SetCardLevelExpUp_Clear(int inCardLevelExpUp_Clear) { CardLevelExpUp_Clear = inCardLevelExpUp_Clear; }
        public int GetCardLevelExpUp_Clear() { return CardLevelExpUp_Clear; }
        public void SetCardIntimacyUp_Clear(int inCardIntimacyUp_Clear) { CardIntimacyUp_Clear = inCardIntimacyUp_Clear; }
        public int GetCardIntimacyUp_Clear() { return CardIntimacyUp_Clear; }
        public void SetEventPointUp_2(int inEventPointUp_2) { EventPointUp_2 = inEventPointUp_2; }
        public int GetEventPointUp_2() { return EventPointUp_2; }
        public void SetLuckyOccurRate(int inLuckyOccurRate) { LuckyOccurRate = inLuckyOccurRate; }
        public int GetLuckyOccurRate() { return LuckyOccurRate; }
        public void SetLuckyValue(int inLuckyValue) { LuckyValue = inLuckyValue; }
        public int GetLuckyValue() { return LuckyValue; }
        public void SetLuckyGroupID(int inLuckyGroupID) { LuckyGroupID = inLuckyGroupID; }
        public int GetLuckyGroupID() { return LuckyGroupID; }
        public void SetFeverCoefficient(int inFeverCoefficient) { FeverCoefficient = inFeverCoefficient;   }
        public int GetFeverCoefficient() { return FeverCoefficient;}
        public void SetFeverRaise(int inFeverRaise) { FeverRaise = inFeverRaise;   }
        public int GetFeverRaise() { return FeverRaise; }
        public void SetActDropID(int inActDropID) { ActDropID = inActDropID;   }
        public int GetActDropID() { return ActDropID; }
        public void SetActDropDrawingCount(int inActDropDrawingCount) { ActDropDrawingCount = inActDropDrawingCount; }
        public int GetActDropDrawingCount() { return ActDropDrawingCount; }
        public void SetStageDropID(int inStageDropID) { StageDropID = inStageDropID; }
        public int GetStageDropID() { return StageDropID; }
        public void SetStageDropDrawingCount(int inStageDropDrawingCount) { StageDropDrawingCount = inStageDropDrawingCount; }
        public int GetStageDropDrawingCount() { return StageDropDrawingCount; }
        public void SetMissionGroupID(int inMissionGroupID) { MissionGroupID = inMissionGroupID; }
        public int GetMissionGroupID() { return MissionGroupID; }
        public void SetAchievementGroupID(int inAchievementGroupID) { AchievementGroupID = inAchievementGroupID; }
        public int GetAchievementGroupID() { return AchievementGroupID; }
        public void SetPuReOccurRate_0(int inPuReOccurRate_0) { PuReOccurRate_0 = inPuReOccurRate_0; }
        public int GetPuReOccurRate_0() { return PuReOccurRate_0; }
        public void SetPuReOccurRate_1(int inPuReOccurRate_1) { PuReOccurRate_1 = inPuReOccurRate_1; }
        public int GetPuReOccurRate_1() { return PuReOccurRate_1; }
        public void SetPuReOccurRate_2(int inPuReOccurRate_2) { PuReOccurRate_2 = inPuReOccurRate_2; }
        public int GetPuReOccurRate_2() { return PuReOccurRate_2; }
        public void SetPuReOccurRate_3(int inPuReOccurRate_3) { PuReOccurRate_3 = inPuReOccurRate_3; }
        public int GetPuReOccurRate_3() { return PuReOccurRate_3; }

        /// <summary>
        /// Returns a rank letter by testing thresholds from highest to lowest and stopping at the
        /// first one the score strictly exceeds. A positive score at or below B gets "C", and a
        /// score of 0 or less gets "?". Example with B=1000, A=2000, S=3000, SS=4000 and SSS=5000:
        /// 3000 is not above S but is above A, so it gets "A". 3001 gives "S", and 900 gives "C".
        /// </summary>
        public string GetScoreEvaluationByScore(int Score) {
            string Ret = "C";
            // Zero and negative scores are caught before any threshold is checked, so they never
            // rank, even when every threshold is 0 or negative.
            if (Score <= 0) {
                Ret = "?";
                return Ret;
            }

            // Because SSS is tested first, a line whose thresholds were never filled, leaving all
            // of them at 0, rates every positive score as "SSS".
            if(Score> GetScoreThreshold_SSS()){
                Ret = "SSS";
                return Ret;
            }
            
            if(Score> GetScoreThreshold_SS()){
                Ret = "SS";
                return Ret;
            }
            
            if(Score> GetScoreThreshold_S()){
                Ret = "S";
                return Ret;
            }
            
            if(Score> GetScoreThreshold_A()){
                Ret = "A";
                return Ret;
            }
            
            // A score exactly equal to ScoreThreshold_B falls through to the initial "C", as does
            // any score from 1 up to B.
            if(Score> GetScoreThreshold_B()){
                Ret = "B";
                return Ret;
            }

            return Ret;
        }
        #endregion
    }
}
