/*
 * Calls the etude start API once when the scene starts. Only after that coroutine finishes does it
 * fill the stamina texts and set the fever gauge's Now to 100, using fixed values.
 */
using Data;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
public class EtudeAPIController : MonoBehaviour
{
    public Text Stamina1Cap;
    public Text Stamina1;
    public GameObject FeverGage;
    public GameObject RoleSelect;
    private IEnumerator EtudeStart()
    {
        // Yielding the started coroutine suspends this one until the API call ends, so
        // initialization never runs before the response.
        yield return StartCoroutine(EtudeDataManager.Instance.CallEtudeStartAPI(1, 1, null));
        EtudeStartInitialize();
    }
    public void Start()
    {
        StartCoroutine(EtudeStart());
    }
    public void EtudeStartInitialize()
    {
        Stamina1Cap.text = "1000";
        Stamina1.text = "100";
        FeverGage.GetComponent<GageController>().Now = 100 ;
    }
}
