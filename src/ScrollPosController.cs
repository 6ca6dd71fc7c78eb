using UnityEngine;

public class ScrollPosController : MonoBehaviour
{
    public GameObject Content;
    private Vector2 initPos;
    // Start is called before the first frame update
    void Start()
    {
        // Captured once on Start; ResetPosition returns the content to this layout position.
        initPos = Content.transform.localPosition;

    }

    public void ResetPosition()
    {
        Content.transform.localPosition = initPos;
    }
}
