/*
 * Keeps one cast record: an ID, a name, a rarity flag, a parameter code and three parameter
 * increases, all public with pass-through setters and getters. The constructor sets every number
 * to 0 and the name to String.Empty, and no method derives or validates anything.
 */
using UnityEngine;
using System;

namespace Data{
    public class EtudeProgramCast
    {
        public int ID;
        public String Name;
        /// <summary>
        /// An int flag whose value is kept unchanged; it starts at 0.
        /// </summary>
        public int RareFlag;
        public int ParameterCode;
        /// <summary>
        /// The three increase fields are separate values; nothing here ties them to ParameterCode
        /// or adds them together.
        /// </summary>
        public int Param1Up;
        public int Param2Up;
        public int Param3Up;
		
		
        public EtudeProgramCast(){
            ID  = 0;
            Name  = String.Empty;
            RareFlag  = 0;
            ParameterCode  = 0;
            Param1Up  = 0;
            Param2Up  = 0;
            Param3Up  = 0;
        }
		
        public void SetID(int inID){
            ID = inID;
        }
        public int GetID( ){
            return(ID);
        }
		
        public void SetName(String inName){
            Name = inName;
        }
        public String GetName( ){
            return(Name);
        }
		
        public void SetRareFlag(int inRareFlag){
            RareFlag = inRareFlag;
        }
        public int GetRareFlag( ){
            return(RareFlag);
        }
		
        public void SetParameterCode(int inParameterCode){
            ParameterCode = inParameterCode;
        }
        public int GetParameterCode( ){
            return(ParameterCode);
        }
		
        public void SetParam1Up(int inParam1Up){
            Param1Up = inParam1Up;
        }
        public int GetParam1Up( ){
            return(Param1Up);
        }
		
        public void SetParam2Up(int inParam2Up){
            Param2Up = inParam2Up;
        }
        public int GetParam2Up( ){
            return(Param2Up);
        }
		
        public void SetParam3Up(int inParam3Up){
            Param3Up = inParam3Up;
        }
        public int GetParam3Up( ){
            return(Param3Up);
        }
    }
}
