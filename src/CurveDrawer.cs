using UnityEngine;

public class CurveDrawer : MonoBehaviour
{
    /// <summary>
    /// Four points, the count a cubic Bezier curve takes.
    /// </summary>
    public Vector3[] BezierCurveP = new Vector3[4];
    [Header("Main")]
    [SerializeField]public float CurbeMoveTime;



    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }
}
