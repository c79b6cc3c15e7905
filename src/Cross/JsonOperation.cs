using System;

namespace Cross
{
	/// <summary>
	/// The Cross layer's request: the same request as ObveZa's JsonOperation, with callbacks that take
	/// this type.
	/// </summary>
	public class JsonOperation : ObveZa.MonoBehaviour.WWW.Json.JsonOperation
	{
		public JsonOperation(string url, Action<JsonOperation> onSuccess, Action<JsonOperation> onFailure, Action<JsonOperation> onFinally, string[] keyValues)
			: base(url, Wrap(onSuccess), Wrap(onFailure), Wrap(onFinally), keyValues)
		{
		}

		static Action<ObveZa.MonoBehaviour.WWW.Json.JsonOperation> Wrap(Action<JsonOperation> action)
		{
			if (action == null)
			{
				return null;
			}
			return jo => action((JsonOperation)jo);
		}
	}
}
