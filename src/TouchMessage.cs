using UnityEngine;
using System;
using System.Collections.Generic;

/// <summary>
/// A button that, when tapped, sends each listed message to its GameObject.
/// </summary>
public class TouchMessage : MonoBehaviour
{
	[Serializable]
	public class SendObject
	{
		public GameObject sendObject;
		public string methodName;
		public string stringParam;
	}

	public List<SendObject> sendObjects = new List<SendObject>();

	void OnClick()
	{
		for (int i = 0; i < sendObjects.Count; i++)
		{
			if (sendObjects[i].sendObject != null)
			{
				sendObjects[i].sendObject.SendMessage(sendObjects[i].methodName, sendObjects[i].stringParam, SendMessageOptions.DontRequireReceiver);
			}
		}
	}
}
