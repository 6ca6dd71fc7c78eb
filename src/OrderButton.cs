/*
 * Toggles a sort button between two states, showing one image of each pair, and passes the new
 * order to the card list director. orderNum 0 goes with the ascending images and 1 with the
 * descending ones. The optional A and B pairs change only when their first image is assigned.
 */
using UnityEngine;

public class OrderButton : MonoBehaviour
{
    public CardListDirector _CardListDirector;

    public GameObject OrderButtonImage1;
    public GameObject OrderButtonImage2;

    public GameObject OrderButtonImage1A;
    public GameObject OrderButtonImage2A;

    public GameObject OrderButtonImage1B;
    public GameObject OrderButtonImage2B;
    public int orderNum = 1; 

    public void OnClick()
    {   
        // OnClick flips the state before reporting it: orderNum 0 calls SetDescend and then
        // ChangeOrder(1), and the starting value 1 makes the first click send 0.
        if(orderNum == 0){
            SetDescend();
        }
        else{
            SetAscend();
        }
        _CardListDirector.ChangeOrder(orderNum);
    }

    public void SetAscend(){
        OrderButtonImage1.SetActive(true);
        OrderButtonImage2.SetActive(false);

        if(OrderButtonImage1A != null){
            OrderButtonImage1A.SetActive(true);
            OrderButtonImage2A.SetActive(false);
        }

        if(OrderButtonImage1B != null){
            OrderButtonImage1B.SetActive(true);
            OrderButtonImage2B.SetActive(false);
        }
        orderNum = 0;
    }

    public void SetDescend(){
        OrderButtonImage1.SetActive(false);
        OrderButtonImage2.SetActive(true);

        if(OrderButtonImage1A != null){
            OrderButtonImage1A.SetActive(false);
            OrderButtonImage2A.SetActive(true);
        }

        if(OrderButtonImage1B != null){
            OrderButtonImage1B.SetActive(false);
            OrderButtonImage2B.SetActive(true);
        }

        orderNum = 1;
    }

    void Start(){}
}
