/*
 * Defines a component with no members, so it adds no behaviour.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;

public class IllustLongTapDetector : MonoBehaviour
{
}
