using UnityEngine;
using Data;

public class DebugFlagForPC : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {
        // Clears the PC-only story debug flag whenever this object is in a scene.
        TotalDataManager.Instance.Flag_Debug_Story_Only_PC = 0;
    }

    // Update is called once per frame
    void Update()
    {
        
    }
}
