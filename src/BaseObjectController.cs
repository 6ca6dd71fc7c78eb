using UnityEngine;

/// <summary>
/// The base of the small object controllers (image, camera, touch, drag, particles): the step time
/// that their stepped effects wait between two steps.
/// </summary>
public class BaseObjectController : MonoBehaviour {

    protected const float time_clip = 0.01f;
}
