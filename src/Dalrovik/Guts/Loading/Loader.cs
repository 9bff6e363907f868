using System.Collections.Generic;
using UnityEngine;

namespace Dalrovik.Guts.Loading
{
	/// <summary>
	/// Instantiates prefabs and starts objects: InstallBindings on every IBindable, then Setup,
	/// then Begin on every ILoadable, each at most once per object as its status flags record.
	/// </summary>
	public static class Loader
	{
		/// <summary>
		/// Clones a GameObject, or the GameObject of a Component, under parent, without starting
		/// it. With a layer the clone and all its descendants take it. Returns null for a null
		/// prefab or one that is neither.
		/// </summary>
		public static GameObject InstantiatePrefab(Object prefab, Transform parent = null, int? layer = null, bool worldPositionStays = true)
		{
			GameObject source = prefab as GameObject;
			Component component = prefab as Component;
			if (source == null && component != null)
				source = component.gameObject;

			if (source == null)
				return null;

			GameObject instance = Object.Instantiate(source) as GameObject;
			if (instance == null)
				return null;

			if (parent != null)
				instance.transform.SetParent(parent, worldPositionStays);

			if (layer.HasValue)
				instance.SetLayerRecursively(layer.Value);

			return instance;
		}

		/// <summary>
		/// Starts every MonoBehaviour in the tree of go, inactive ones included, parents before
		/// children and in component order on each object. Components added by InstallBindings
		/// or Setup (BattleContext adds its input controller in Setup) are set up and begun too.
		/// </summary>
		public static void StartPrefab(GameObject go)
		{
			if (go == null)
				return;

			foreach (var behaviour in Behaviours(go))
				if (behaviour != null)
					InstallBindings(behaviour as IBindable);

			List<MonoBehaviour> behaviours = Behaviours(go);

			for (int setUp = 0; setUp < behaviours.Count; )
			{
				for (; setUp < behaviours.Count; setUp++)
					if (behaviours[setUp] != null)
						Setup(behaviours[setUp] as ILoadable);

				foreach (var behaviour in Behaviours(go))
					if (!behaviours.Contains(behaviour))
						behaviours.Add(behaviour);
			}

			foreach (var behaviour in behaviours)
				if (behaviour != null)
					Begin(behaviour as ILoadable);
		}

		/// <summary>
		/// Starts a plain object, such as a Flow: InstallBindings if it is an IBindable, then
		/// Setup and Begin if it is an ILoadable.
		/// </summary>
		public static void StartObject(object o)
		{
			InstallBindings(o as IBindable);
			Setup(o as ILoadable);
			Begin(o as ILoadable);
		}

		private static List<MonoBehaviour> Behaviours(GameObject go)
		{
			List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
			go.VisitDepthFirst(o => behaviours.AddRange(o.GetComponents<MonoBehaviour>()));
			return behaviours;
		}

		// Each step is recorded before it runs, so a step that starts the same object again
		// does not repeat it.
		private static void InstallBindings(IBindable bindable)
		{
			if (bindable == null || (bindable.BindableStatus & BindableFlags.InstallBindings) != 0)
				return;

			bindable.BindableStatus |= BindableFlags.InstallBindings;
			bindable.InstallBindings();
		}

		private static void Setup(ILoadable loadable)
		{
			if (loadable == null || (loadable.LoadableStatus & LoadableFlags.Setup) != 0)
				return;

			loadable.LoadableStatus |= LoadableFlags.Setup;
			loadable.Setup();
		}

		private static void Begin(ILoadable loadable)
		{
			if (loadable == null || (loadable.LoadableStatus & LoadableFlags.Begin) != 0)
				return;

			loadable.LoadableStatus |= LoadableFlags.Begin;
			loadable.Begin();
		}
	}
}
