/*
 * Reparents this object under one of the configured transforms, chosen by index.
 */
using UnityEngine;

public class ChangeParent : MonoBehaviour
{
	public Transform[] ParentTransform;

	private void Start()
	{
	}

	public void Move(int parentNo)
	{
		base.transform.SetParent(ParentTransform[parentNo]);
	}
}
