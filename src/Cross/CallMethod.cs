using UnityEngine;
using System;

namespace Cross
{
	/// <summary>
	/// A method to call later by name on a GameObject, as SendMessage does.
	/// </summary>
	[Serializable]
	public class CallMethod
	{
		public GameObject target;
		public string methodName;
		// passed to the method when not empty
		public string param;

		public CallMethod(GameObject target, string methodName)
		{
			this.target = target;
			this.methodName = methodName;
			this.param = string.Empty;
		}

		public CallMethod(GameObject target, string methodName, string param)
		{
			this.target = target;
			this.methodName = methodName;
			this.param = param;
		}

		public void Call()
		{
			if (target == null)
			{
				return;
			}
			if (string.IsNullOrEmpty(param))
			{
				target.SendMessage(methodName);
			}
			else
			{
				target.SendMessage(methodName, param);
			}
		}
	}
}
