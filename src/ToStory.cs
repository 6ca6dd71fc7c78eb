/*
 * Component whose only method, SetToStroty, has an empty body.
 */
using UnityEngine;
using fentaNor;
using Data;
using V2Load;

public class ToStory : MonoBehaviour
{
    public void SetToStroty()
    {
    }
}
