/*
 * Stores one ranking entry: a nickname, a card ID, a class-up design flag, a rank, a total event
 * point, a comment and a title ID, each private behind a setter and getter. The constructor runs
 * Refresh, which sets the numbers to 0 and both strings to string.Empty; Refresh can also reset a
 * reused entry. Setters store values unchecked, so a rank or point can be negative and a string
 * can be set to null.
 */
using UnityEngine;

namespace Data{
    public class Top50
    {
        /// <summary>
        /// Starts as string.Empty, so reading the nickname before SetNickName gives an empty string
        /// rather than null.
        /// </summary>
        private string NickName;
        private int CharacterCardID;
        /// <summary>
        /// An int flag; values other than 0 and 1 are kept as given.
        /// </summary>
        private int ClassUpDesignFlag;
        /// <summary>
        /// The rank is stored rather than computed; nothing here orders entries or derives the rank
        /// from TotalEventPoint.
        /// </summary>
        private int Rank;
        private int TotalEventPoint;
        private string Comment;
        private int TitleID;

        //constructor
        public Top50()
        {
            Refresh();
        }

        //Call Refresh
        public void Refresh()
        {
            NickName = string.Empty;
            CharacterCardID = 0;
            ClassUpDesignFlag = 0;
            Rank = 0;
            TotalEventPoint = 0;
            Comment = string.Empty;
            TitleID = 0;
        }

        //Setter NickName
        public void SetNickName(string inNickName)
        {
            NickName = inNickName;
        }

        //Getter NickName
        public string GetNickName()
        {
            return (NickName);
        }

        //Setter CharacterCardID
        public void SetCharacterCardID(int inCharacterCardID)
        {
            CharacterCardID = inCharacterCardID;
        }

        //Getter CharacterCardID
        public int GetCharacterCardID()
        {
            return (CharacterCardID);
        }

        //Setter ClassUpDesignFlag
        public void SetClassUpDesignFlag(int inClassUpDesignFlag)
        {
            ClassUpDesignFlag = inClassUpDesignFlag;
        }

        //Getter ClassUpDesignFlag
        public int GetClassUpDesignFlag()
        {
            return (ClassUpDesignFlag);
        }

        //Setter Rank
        public void SetRank(int inRank)
        {
            Rank = inRank;
        }

        //Getter Rank
        public int GetRank()
        {
            return (Rank);
        }

        //Setter TotalEventPoint
        public void SetTotalEventPoint(int inTotalEventPoint)
        {
            TotalEventPoint = inTotalEventPoint;
        }

        //Getter TotalEventPoint
        public int GetTotalEventPoint()
        {
            return (TotalEventPoint);
        }

        //Setter Comment
        public void SetComment(string inComment)
        {
            Comment = inComment;
        }

        //Getter Comment
        public string GetComment()
        {
            return (Comment);
        }

        //Setter TitleID
        public void SetTitleID(int inTitleID)
        {
            TitleID = inTitleID;
        }

        //Getter TitleID
        public int GetTitleID()
        {
            return (TitleID);
        }
    }
}
