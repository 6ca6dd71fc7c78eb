/*
 * Forwards a UI call to open the shared ShopManager instance.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using fentaNor;


public class ShopManagerOpener : MonoBehaviour
{
    public void OpenShop()
    {
        ShopManager.Instance.Open();
    }
}
