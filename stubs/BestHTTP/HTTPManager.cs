// Stand-in for the BestHTTP update pump; not BestHTTP's own code.
using System;
using System.Collections.Concurrent;
using UnityEngine;

namespace BestHTTP
{
	/// <summary>
	/// Holds the finished callbacks of all requests until the engine's next frame, so they run on
	/// the thread that steps the game (which also steps Beast.Update), as BestHTTP does under Unity.
	/// </summary>
	public static class HTTPManager
	{
		private static readonly ConcurrentQueue<Action> finished = new ConcurrentQueue<Action>();
		private static HTTPUpdateDelegator delegator;

		/// <summary>
		/// Creates the object whose Update pumps the callbacks, once, on the first request.
		/// </summary>
		internal static void Setup()
		{
			if (delegator == null)
			{
				GameObject go = new GameObject("HTTP Update Delegator");
				UnityEngine.Object.DontDestroyOnLoad(go);
				delegator = go.AddComponent<HTTPUpdateDelegator>();
			}
		}

		/// <summary>
		/// Runs every callback queued so far, in the order the requests finished.
		/// </summary>
		internal static void OnUpdate()
		{
			Action callback;
			while (finished.TryDequeue(out callback))
			{
				callback();
			}
		}

		internal static void Enqueue(Action callback)
		{
			finished.Enqueue(callback);
		}
	}

	/// <summary>
	/// Pumps HTTPManager every frame.
	/// </summary>
	internal class HTTPUpdateDelegator : MonoBehaviour
	{
		void Update()
		{
			HTTPManager.OnUpdate();
		}
	}
}
