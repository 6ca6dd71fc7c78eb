/*
 * Declares MovingUnit in UISupport as a MonoBehaviour whose regions name groups of properties and
 * methods but contain no members.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace UISupport
{
    public class MovingUnit : MonoBehaviour
    {
        #region Public_Props
        #endregion

        #region Private_Props
        #endregion

        #region Access_Props

        #endregion

        #region MonoBehaviour
        #endregion

        #region Private_Methods
        #endregion

        #region Access_Methods

        #endregion
    }
}
