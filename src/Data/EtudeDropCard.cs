/*
 * Holds one card record as an ID, a card name and a character name, each a public field with a
 * plain setter and getter. The constructor sets the ID to 0 and both names to String.Empty, so
 * reads never see null unless a setter stores it.
 */
using UnityEngine;
using System;

namespace Data{
    public class EtudeDropCard
    {
        public int CardID;
        public String CardName;
        public String CharaName;
		
        public EtudeDropCard(){
            CardID  = 0;
            CardName  = String.Empty;
            CharaName  = String.Empty;
        }
		
        public void SetCardID(int inCardID){
            CardID = inCardID;
        }
        public int GetCardID( ){
            return(CardID);
        }
		
        public void SetCardName(String inCardName){
            CardName = inCardName;
        }
        public String GetCardName( ){
            return(CardName);
        }
		
        public void SetCharaName(String inCharaName){
            CharaName = inCharaName;
        }
        public String GetCharaName( ){
            return(CharaName);
        }
    }
}
