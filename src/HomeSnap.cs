using UnityEngine;

/// <summary>
/// The snapping scroll of the home area map (SpotTalkAPI): its siblings hold the area icons.
/// </summary>
public class HomeSnap : MonoBehaviour
{
}
