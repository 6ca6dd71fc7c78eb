/*
 * Groups UI references into plain classes that Unity can show and assign in the inspector because
 * they are marked Serializable.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

[Serializable]
class TopGameobject
{
    public Text NowRank;
    public Text TotalNumber;
    public Image MoneyIcon;
    public Image MoneyIcon1;
    public Image MoneyFrame;
    public Image ItemFrame;
    public Image ItemIcon;
    public Image StoryIcon;
    public Text ItemName;
    public Text StoryNo;
    public Text NextRequire;
    public Text DeadLine;
    public Image EventLogo;
}
[Serializable]
class RankandAchievementGameobject
{
    public Text NowRank;
    public Text TotalNumber;
    public Image MoneyIcon;
    public Image MoneyFrame;
}
