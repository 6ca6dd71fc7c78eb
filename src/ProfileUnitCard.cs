/*
 * Shows a profile card's frame sprite, rarity star and element icon for a given rarity and
 * element.
 */
using UnityEngine;
using UnityEngine.UI;
using Data;

public class ProfileUnitCard : MonoBehaviour
{

    
    [SerializeField]
    private Image _frameImage;

    public Image[] RarityStars;
    public Image[] Elements;


     public void ShowCardInfo(int rarity, int element){

        // Rarity is 1-based and clamped to the last frame name. With 4 names, rarity 2 uses index
        // 1 and rarity 6 uses index 3.
        int idx = MenuSceneManager.Instance.CardFrameFileNames.Length > (rarity-1) ?  rarity-1 : MenuSceneManager.Instance.CardFrameFileNames.Length -1 ;
        V2Load.V2ResourceManager.Instance.GetSprite(MenuSceneManager.Instance.CardFrameFileNames[idx], (Sprite obj) =>
        {
            // The sprite is set in the callback, whenever the resource manager delivers it.
            _frameImage.sprite = obj;
        }, false);



         // Stars and elements are only turned on here, never turned off.
         RarityStars[rarity-1].gameObject.SetActive(true);
         Elements[element-1].gameObject.SetActive(true);

    }

  

}
