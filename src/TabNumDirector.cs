/*
 * Shows the owned item count as one or two digit figures and shifts a backing frame to fit.
 * ChangeItemNum caps the count at 99, hides every figure, then shows the ones figure and, from 10
 * up, the tens figure.
 */
using UnityEngine;

public class TabNumDirector : MonoBehaviour
{
    /// <summary>
    /// Indices 0 to 9 hold ones digits and 10 to 18 hold tens digits 1 to 9, which is why 19
    /// entries are needed.
    /// </summary>
    public GameObject[] partnerFig = new GameObject[19];
    public GameObject[] itemFig = new GameObject[19];
    public int partnerNum;//所持数で初期化する
    public int itemNum;//所持数で初期化する
    public int itemVar;
    public GameObject partner1PlaceFrame;//10の位の桁に応じて移動させる裏枠
    public GameObject item1PlaceFrame;//10の位の桁に応じて移動させる裏枠
    Vector3 p1PlacePos;//移動後座標を代入する変数
    Vector3 i1PlacePos;//移動後座標を代入する変数

    int partnerNum1Place;//1の位の数字を代入する変数
    int partnerNum10Place;//10の位の数字を代入する変数
    int itemNum1Place;//1の位の数字を代入する変数
    int itemNum10Place;//10の位の数字を代入する変数

    void Start(){
        // The display starts at zero items.
        ChangeItemNum(0);
        ChangePartnerNum();
    }

    // アイテムの所持数によって数字を変える
    public void ChangeItemNum(int totalItemNum){
        itemNum=totalItemNum;
        if(itemNum<100){    
            itemNum1Place = (itemNum % 10);//1の位を求める
            itemNum10Place = (itemNum/10);//10の位を求める
        }else{
            // Counts of 100 or more display as 99.
            itemNum1Place = 9;//1の位を求める
            itemNum10Place = 9;//10の位を求める
        }
        
             //numフィギュアのactiveを全てfalseにしてから始める
            for(int i=0;i<19;i++){
                    itemFig[i].SetActive(false);
            }
            //1の位
            if(itemNum<10){ 
                itemFig[itemNum1Place].SetActive(true); 
            }else{ 
                itemFig[itemNum1Place].SetActive(true);
                // Example: 47 turns on itemFig[7] and itemFig[13].
                itemFig[itemNum10Place+9].SetActive(true);
            }           
            //裏枠移動
            i1PlacePos= item1PlaceFrame.transform.localPosition;
            // The frame sits at x = 0 for one digit and at x = 7 for two; y and z are kept.
            if(itemNum<10){ 
                i1PlacePos.x = 0; 
                item1PlaceFrame.transform.localPosition = i1PlacePos; 
            }else{ 
                i1PlacePos.x = 7;
                item1PlaceFrame.transform.localPosition = i1PlacePos;
            }
    }

    public void ChangePartnerNum(){
    }
}
