using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;
using Dalrovik.Guts.Larva;
using Dalrovik.Guts.Loading;
using Dalrovik.Guts.Messages;
using Dalrovik.Platform.Coroutines;

namespace Dalrovik.Guts.MultiScenes
{
	/// <summary>
	/// Switches between multi-scenes. It sits on the root object beside the root Context, which
	/// binds the MessageBus and the Coroutines it uses; the multi-scene root is built as a child
	/// of that object, so injection below it reaches the root's bindings.
	/// </summary>
	public class MultiSceneController : MonoBehaviour
	{
		/// <summary>
		/// Name of the current multi-scene root, for GameObject.Find.
		/// </summary>
		public const string RootPath = "MultiSceneRoot";

		/// <summary>
		/// Length of the transition's fade in and out, in seconds.
		/// </summary>
		private const float FadeTime = 0.3f;

		private bool m_transitioning;

		/// <summary>
		/// Starts a transition on the root's Coroutines: it sends MultiSceneTransitionMessage, plays
		/// the IMultiSceneTransition found under this object, destroys the previous root, builds a
		/// new one with the bridge Context named by multiScene.Bridge and every settings object
		/// bound there by its runtime type, loads the scenes under it, sends LoadSceneMessage,
		/// starts the root with Loader.StartPrefab and sends MultiSceneLoadedMessage. A request
		/// made while a transition runs is ignored.
		/// </summary>
		public void TransitionToMultiScene(IMultiScene multiScene, List<object> settings)
		{
			if (multiScene == null)
				return;

			if (m_transitioning)
			{
				Debug.LogWarning("MultiSceneController: a transition is already running; this one is ignored.");
				return;
			}

			Context context = GetComponent<Context>();
			Coroutines coroutines = context == null ? null : context.GetValue(typeof(Coroutines)) as Coroutines;
			if (coroutines == null)
			{
				Debug.LogError("MultiSceneController: no Coroutines is bound on this object's Context.");
				return;
			}

			MessageBus messages = context.GetValue(typeof(MessageBus)) as MessageBus;
			m_transitioning = true;
			coroutines.Add(DoTransition(multiScene, settings, messages));
		}

		private IEnumerator DoTransition(IMultiScene multiScene, List<object> settings, MessageBus messages)
		{
			try
			{
				if (messages != null)
					messages.SendMessage(new MultiSceneTransitionMessage());

				IMultiSceneTransition transition = gameObject.GetInterfaceInChildren<IMultiSceneTransition>();
				if (transition != null)
					yield return transition.AnimateIn(FadeTime);

				// Destroyed at once, so GameObject.Find(RootPath) cannot return the old root and its
				// behaviours have left the bus before the new ones join.
				GameObject old = GameObject.Find(RootPath);
				if (old != null)
					DestroyImmediate(old);

				GameObject root = new GameObject(RootPath);
				root.transform.parent = transform;

				Context bridge = root.AddComponent(FindContextType(multiScene.Bridge)) as Context;
				if (settings != null)
					foreach (var setting in settings)
						if (setting != null)
							bridge.Bind(setting.GetType(), setting);

				if (multiScene.Scenes != null)
					foreach (var scene in multiScene.Scenes)
					{
						yield return Application.LoadLevelAdditiveAsync(scene.name);

						GameObject sceneRoot = GameObject.Find("/" + scene.name);
						if (sceneRoot != null)
							sceneRoot.transform.parent = root.transform;
						else
							Debug.LogError("MultiSceneController: scene '" + scene.name + "' has no root object named '" + scene.name + "'.");
					}

				if (messages != null)
					messages.SendMessage(new LoadSceneMessage(root));

				Loader.StartPrefab(root);

				// Looked up again: a transition that lived in the old multi-scene is gone, and the
				// new one may bring its own.
				transition = gameObject.GetInterfaceInChildren<IMultiSceneTransition>();
				if (transition != null)
					yield return transition.AnimateOut(FadeTime);

				m_transitioning = false;

				if (messages != null)
					messages.SendMessage(new MultiSceneLoadedMessage(root));
			}
			finally
			{
				m_transitioning = false;
			}
		}

		/// <summary>
		/// The Context class with that name (or full name) in the loaded assemblies. A missing or
		/// unknown name logs an error and gives a plain Context, so the settings still have a place
		/// to be bound.
		/// </summary>
		private static Type FindContextType(string name)
		{
			if (!string.IsNullOrEmpty(name))
			{
				foreach (Assembly assembly in AppDomain.CurrentDomain.GetAssemblies())
				{
					Type[] types;
					try
					{
						types = assembly.GetTypes();
					}
					catch (ReflectionTypeLoadException e)
					{
						// Some host assemblies cannot load all their types; the ones that load are searched.
						types = e.Types;
					}

					foreach (Type type in types)
						if (type != null && (type.Name == name || type.FullName == name) && typeof(Context).IsAssignableFrom(type))
							return type;
				}
			}

			Debug.LogError("MultiSceneController: bridge '" + name + "' is not a Context class.");
			return typeof(Context);
		}
	}
}
