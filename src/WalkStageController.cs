/*
 * MoveStage shows only the StageOn and StageDetail entries at Index and hides the rest.
 */
using UnityEngine;

public class WalkStageController : MonoBehaviour
{
    public GameObject[] StageOn = new GameObject[10];
    public GameObject[] StageLock = new GameObject[10];
    public GameObject[] StageDetail = new GameObject[10];

    public void MoveStage(int Index)
    {
        // StageDetail is indexed up to StageOn's length, so both arrays need at least that many
        // entries.
        for(int i = 0; i < StageOn.Length; i++)
        {
            StageOn[i].SetActive(false);
            StageDetail[i].SetActive(false);
        }
        StageOn[Index].SetActive(true);
        StageDetail[Index].SetActive(true);
    }
    


}
