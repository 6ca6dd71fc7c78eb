using TMPro;
using UnityEngine;
using Research;
using LeapDiaLogSystem;
using V2Shopping;

/// <summary>
/// Holds no members.
/// </summary>
public class DebugBot : MonoBehaviour
{
}
