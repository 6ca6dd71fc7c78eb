using UnityEngine;

/// <summary>
/// The home map's scrolling area. SpotTalkAPI finds the map's area icons beside it (its parent's
/// "Icon" child); nothing else of it is called.
/// </summary>
public class HomeSnap : MonoBehaviour
{
}
