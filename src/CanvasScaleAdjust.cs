/*
 * Holds a CanvasScaler reference; Awake does nothing with it.
 */
using UnityEngine;
using UnityEngine.UI;

public class CanvasScaleAdjust : MonoBehaviour
{

    public CanvasScaler scaler;

    void Awake(){
        
    }
}
