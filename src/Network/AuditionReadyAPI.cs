/*
 * Handles the g2ReadyAPI reply by resetting ready-phase state and storing the league-closed flag.
 * Only while the league is open does it rebuild the rival list through ParseRival. The debug
 * message lists that flag and every stored rival with its cards, so it reflects whatever the last
 * callback left in AuditionDataManager.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using fentaNor;
using Data;
using SimpleJSON;


namespace Network
{
	public class AuditionReadyAPI : AuditionBaseAPI
	{
		public AuditionReadyAPI(MonoBehaviour master) : base(master)
		{
			Header = APIHeader.UID;
			APIName = "g2ReadyAPI";
		}
        /// <summary>
        /// Rival and card details are appended for each entry of the Rivals dictionary, with two
        /// line breaks after each rival; with no rivals, only the header text remains.
        /// </summary>
        public override void SetDebugMessage()
        {
            DebugMessage = "Get g2ReadyAPI infomation with UID :" + SingletonMonoBehaviour<TotalDataManager>.Instance.playerdatamanager.GetPlayerUID() + " \n";


            DebugMessage += "Test Basic Part:)" + ", closedLeagueFlag:[" + SingletonMonoBehaviour<AuditionDataManager>.Instance.GetFlagLeagueClosed() + "],";

            DebugMessage += "Rival Information : " + " \n";

            foreach (Data.RivalData rd in SingletonMonoBehaviour<AuditionDataManager>.Instance.Rivals.Values)
            {
                DebugMessage += ", No:[" + rd.GetRivalNo() + "]";
                DebugMessage += ", Name:[" + rd.GetRivalUserName() + "]";
                DebugMessage += ", Rank:[" + rd.GetRivalUserRank() + "]";
                DebugMessage += ", Class:[" + rd.GetRivalLeagueClass() + "]";
             
                DebugMessage += "Card Information : " + " \n";
                
                foreach (Data.RivalCardData cd in rd.Cards.Values)
                {
                    DebugMessage += ", No:[" + cd.GetNo() + "]";
                    DebugMessage += ", CardID:[" + cd.GetCardID() + "]";
                    DebugMessage += ", SkillLv:[" + cd.GetSkillLevel() + "]";
                    DebugMessage += ", p1:[" + cd.GetParam1Prac() + "]";
                    DebugMessage += ", p2:[" + cd.GetParam2Prac() + "]";
                    DebugMessage += ", p3:[" + cd.GetParam3Prac() + "]";
                    DebugMessage += ", cv:[" + cd.GetCVLessonCount() + "]";
                }
                DebugMessage += " \n";
                DebugMessage += " \n";
            }
        }

        public override void APICallback(JSONNode data)
        {
            

            SingletonMonoBehaviour<AuditionDataManager>.Instance.RefreshReady();

            // The flag is stored before the check, and AuditionEndAPI later reads the same value.
            SingletonMonoBehaviour<AuditionDataManager>.Instance.SetFlagLeagueClosed(TryReadSingleDataInteger(data["closedLeagueFlag"], "closedLeagueFlag"));

            if (SingletonMonoBehaviour<AuditionDataManager>.Instance.GetFlagLeagueClosed() == 1)
            {
                Debug.Log("<color=Red>g2ReadyAPI Error: The League is Closed Now! </color>");
                return;
            }   
            
            // ParseRival's return code is not checked; on an empty reply it logs and leaves the
            // rivals untouched.
            ParseRival(data);    
        }
	}
}
