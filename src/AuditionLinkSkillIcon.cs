/*
 * Fills one link-skill entry with its name and effect line, then adds one member portrait for each
 * member number in the skill.
 */
using fentaNor;
using UnityEngine;
using UnityEngine.UI;

public class AuditionLinkSkillIcon : MonoBehaviour
{
    #region SerializeFields
    [SerializeField] S3UIChild frame;
    [SerializeField] Text txtLinkSkillName;
    [SerializeField] Text txtLinkSkillEffect;
    [SerializeField] AuditionLinkSkillCharaPrefab memberIconPrefab;
    [SerializeField] Image imgFrame;
    #endregion

    public void Initialize(AuditionSceneManager.LinkSkill linkSkill, bool isOur)
    {
        gameObject.SetActive(true);
        frame.Open();

        txtLinkSkillName.text = linkSkill.linkSkillName;
        var effTartget = linkSkill.paramCode;
        var effVal = linkSkill.effectValue;
        // For paramCode 1 and effectValue 10, this line reads "Voice 10% up!".
        txtLinkSkillEffect.text = GetEffTargetStr(effTartget) + " " + effVal.ToString() + "% up!";


        for (int i = 0; i < linkSkill.memberNoArray.Length; i++)
        {
            Debug.Log("linkSkill.memberCardIds[i]:" + linkSkill.memberNoArray[i]);

            // Each portrait is a clone of the template placed under the template's parent. Passing
            // false keeps the clone's local layout values instead of its world position.
            var prefab = Instantiate(memberIconPrefab);
            prefab.Initialize(linkSkill.memberNoArray[i], isOur);
            prefab.transform.SetParent(memberIconPrefab.transform.parent, false);
            prefab.gameObject.SetActive(true);
        }
    }

    string GetEffTargetStr(int typeNo)
    {
        switch (typeNo)
        {
            case 0:
                return "全て";
            case 1:
                return "Voice";
            case 2:
                return "Act";
            case 3:
                return "Sense";
            // Codes other than 0 to 3 are shown as Sense, the same as code 3.
            default:
                return "Sense";
        }
    }
}
