using UnityEngine;
using UnityEngine.UI;
/// <summary>
/// Holds a happy count and three icons, with no behaviour of its own.
/// </summary>
public class ImproHappyController : MonoBehaviour
{
    [Header("Main")]
    public int HappyCount;
    public Image[] HappyIcon = new Image[3];
    // Start is called before the first frame update
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }
}
