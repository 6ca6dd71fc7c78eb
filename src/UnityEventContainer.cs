/*
 * DoMethod invokes whatever listeners were assigned to methods in the Inspector.
 */
using UnityEngine;
using UnityEngine.Events;

/// <summary>
/// UnityEventでMethodを参照したい際に使用してください（onClick.AddListenerから呼び出さないでください）
/// </summary>
public class UnityEventContainer : MonoBehaviour {

	public UnityEvent methods;

	public void DoMethod()
	{
		methods.Invoke();
	}

}
