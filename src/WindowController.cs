/*
 * Declares WindowController as a MonoBehaviour with no members.
 */
using UnityEngine;

public class WindowController : MonoBehaviour {



}
