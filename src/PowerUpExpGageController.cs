/*
 * Animates an experience bar. Start sets the fill and the remaining-exp text, and unless Home is
 * set it starts from ExpNow minus OtherExpUp.Exp so that the gain can be watched. Update then
 * raises fillAmount by 0.001 per frame toward ExpNow / ExpMax and counts the remaining text down.
 * When the bar is full it wraps to empty and raises ExpMax by 1000.
 */
using UnityEngine;
using UnityEngine.UI;
public class PowerUpExpGageController : MonoBehaviour
{
    public int ExpMax;
    public int ExpNow;
    public Image ExpFill;
    public Text ExpNeedText;
    [SerializeField]private int temp;
    public bool Home;
    [SerializeField] private int tempExpNow;
    public ExpUpController OtherExpUp;

    // Start is called before the first frame update
    void Start()
    {
        temp = ExpMax;
        ExpFill.fillAmount = (float)ExpNow / (float)ExpMax;
        ExpNeedText.text = (ExpMax - ExpNow).ToString();
        if (!Home)
        {
            
            tempExpNow = ExpNow - OtherExpUp.Exp;
            
            ExpFill.fillAmount = (float)tempExpNow / (float)ExpMax;
            ExpNeedText.text = (ExpMax - tempExpNow).ToString();
            temp = ExpMax - tempExpNow;
        }
    }

    // Update is called once per frame
    void Update()
    {
        if(ExpFill.fillAmount >= 1)
        {
            ExpFill.fillAmount = 0f;
            // Example: ExpNow 1500 with ExpMax 1000 carries 500 into the next level, whose maximum
            // becomes 2000.
            ExpNow -= ExpMax;
            ExpMax += 1000;
            temp = ExpMax;
        }
        if (ExpFill.fillAmount < (float)ExpNow / (float)ExpMax)
        {
            ExpFill.fillAmount += 0.001f;
            if (temp > 0)
                temp--;
            ExpNeedText.text = temp.ToString();
        }
        else
        {
            ExpNeedText.text = (ExpMax - ExpNow).ToString();
        }
    }
}
