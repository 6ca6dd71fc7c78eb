using UnityEngine;

public class AutoRotate : MonoBehaviour
{
    public float Speed;
    public float RotationZ;
    public float Smooth = 0.1f;

    // Start is called before the first frame update
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {
        // Speed is added per frame, so the turn rate depends on frame rate.
        RotationZ += Speed;
        // Resets only when the sum equals 3600000 exactly.
        if (RotationZ == 3600000)
            RotationZ = 0;

        var rotation = Quaternion.Euler(0, 0, RotationZ);
        // Each frame moves a deltaTime times Smooth share of the remaining angle.
        transform.rotation = Quaternion.Slerp(transform.rotation, rotation, Time.deltaTime * Smooth);
    }
}
