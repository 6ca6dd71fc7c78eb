/*
 * Declares CurtainControl in UIControl as a MonoBehaviour with no members.
 */
using UnityEngine;

namespace UIControl
{
    public class CurtainControl : MonoBehaviour
    {

    }
}
