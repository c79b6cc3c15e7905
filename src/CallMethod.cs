using UnityEngine;
using System;

/// <summary>
/// Cross.CallMethod under the name the shop windows use: Send() calls the method.
/// </summary>
[Serializable]
public class CallMethod : Cross.CallMethod
{
	public CallMethod(GameObject target, string methodName, string param) : base(target, methodName, param)
	{
	}

	public void Send()
	{
		Call();
	}
}
