/*
 * Holds a reference to an event button object assigned in the Inspector.
 */
using UnityEngine;
using UnityEngine.UI;

public class EventSelectController : MonoBehaviour {


    public GameObject EventButton;

    public void EventChange()
    {

    }





}
