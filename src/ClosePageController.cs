/*
 * Hides the RankUp object on any frame in which the left mouse button is released.
 */
using UnityEngine;

public class ClosePageController : MonoBehaviour
{
    public GameObject RankUp;
    
    void Update()
    {
        if (Input.GetMouseButtonUp(0) == true)
        {
            RankUp.SetActive(false);
        }
    }
}
