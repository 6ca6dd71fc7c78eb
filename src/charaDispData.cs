/*
 * Rate pairs set in the inspector, one pair per card sprite name, which charaDisp.Reset reads to
 * position the illustration.
 */
using UnityEngine;

public class charaDispData : MonoBehaviour
{
    public float dispRateX;
    public float dispRateY;
    public float dispRateX_1;
    public float dispRateY_1;
    public float dispRateX_21;
    public float dispRateY_21;
    public float dispRateX_26;
    public float dispRateY_26;
    public float dispRateX_31;
    public float dispRateY_31;
    public float dispRateX_41;
    public float dispRateY_41;
}
