/*
 * Watches two condition controllers and turns on special-event objects. CheckSpEvent activates
 * Heaven once both Fever and Happy are in their extreme condition. IsEuphoria depends only on
 * IsInHeaven, so any check after Heaven has started activates Euphoria instead. Each object is
 * activated at most once, guarded by its IsIn flag.
 */
using UnityEngine;

public class ImproSpEventController : MonoBehaviour
{
    public ImproConditionController Fever;
    public ImproConditionController Happy;
    public GameObject Euphoria;
    public GameObject Heaven;
    public bool IsInEuphoria;
    public bool IsInHeaven;
    private void Start()
    {
    }

    private bool IsEuphoria()
    {
        return true && IsInHeaven;
    }
    private bool IsHeaven()
    {
        return Fever.IsExtremeCondition == true && Happy.IsExtremeCondition == true;
    }

    public void CheckSpEvent()
    {
        if (IsEuphoria())
            EuphoriaProcess();
        else if (IsHeaven())
            HeavenProcess();
    }

    private void EuphoriaProcess()
    {
        if (false == IsInEuphoria)
        {
            Euphoria.SetActive(true);
            IsInEuphoria = true;
        }

    }
    private void HeavenProcess()
    {
        if (false == IsInHeaven)
        {
            Heaven.SetActive(true);
            IsInHeaven = true;
        }
    }
    void Update()
    {
    }

}
