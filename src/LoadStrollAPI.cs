/*
 * Awake holds no statements, so attaching this component does nothing.
 */
using UnityEngine;

public class LoadStrollAPI : MonoBehaviour
{
    void Awake()
    {
    }
}
