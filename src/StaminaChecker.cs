/*
 * Reads two stamina maximums once in Start and, on request, compares the current stamina picked by
 * pointID against its maximum. Below the maximum it reports that recovery is possible; at or above
 * it, it hides the dissapear objects, shows the matching appear set and reports false.
 */
using UnityEngine;
using fentaNor;

/// <summary>
/// タイトル画面で使用・管理するゲームマネージャ FOR STAMINA
/// </summary>
public class StaminaChecker : MonoBehaviour
{
    //メンバー変数
    Data.TotalDataTake TakeData;

    public int pointID;
    public GameObject[] dissapear;
    public GameObject[] appearEP;
    public GameObject[] appearAP;

    private int maxEP;
    private int maxAP;
    private int EP;
    private int AP;

    // Start is called before the first frame update
    void Start()
    {
        // canRecover relies on TakeData and both maximums set here, so Start must run before it.
        TakeData = SingletonMonoBehaviour<Data.TotalDataManager>.Instance.TakeData;

        maxEP = TakeData.TakeInt("PlayerGameInfo", "G1StaminaMax");
        maxAP = TakeData.TakeInt("PlayerGameInfo", "G2StaminaMax");
    }

    /// <summary>
    /// pointID 0 checks G1 stamina, 1 checks G2, and any other value returns false without touching
    /// objects. The current value is read fresh each call while the maximum stays cached; EP 5 with
    /// maxEP 5 returns false and shows appearEP.
    /// </summary>
    public bool canRecover()
    {
        if (pointID == 0)
        {
            EP = TakeData.TakeInt("PlayerGameInfo", "G1Stamina");
            if (EP < maxEP)
            {
                Debug.Log(EP + " " + maxEP);
                return true;
            }
            else
            {
                Debug.Log(EP + " " + maxEP);
                foreach (GameObject d in dissapear)
                    d.SetActive(false);


                foreach (GameObject a in appearEP)
                    a.SetActive(true);

                return false;
            }
        }
        else if (pointID == 1)
        {
            AP = TakeData.TakeInt("PlayerGameInfo", "G2Stamina");
            if (AP < maxAP)
            {
                Debug.Log(AP + " " + maxAP);
                return true;
            }
            else
            {
                Debug.Log(AP + " " + maxAP);
                foreach (GameObject d in dissapear)
                    d.SetActive(false);


                foreach (GameObject a in appearAP)
                    a.SetActive(true);


                return false;
            }
        }
        else { return false; }
    }
}
