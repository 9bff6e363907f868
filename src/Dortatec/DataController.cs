/*
 * Loads the injected DataSet's items into a name-keyed dictionary during Setup and serves lookups
 * from it by name or by type. Lookups return null or false for missing entries instead of
 * throwing.
 */
using UnityEngine;
using Dalrovik.Guts;
using Dalrovik.Guts.Larva;
using System.Collections.Generic;


namespace Dortatec
{
	public class DataController : MessageBehaviour 
	{
		public class Settings
		{
			public DataSet dataset;
		}

		///////////////////////////////////////////////////////////////////////

		[Inject]
		public Settings Defaults { get;set; }

		///////////////////////////////////////////////////////////////////////

		DataSet					dataset = null;
		Dictionary<string, Data> objects = new Dictionary<string, Data>();

		///////////////////////////////////////////////////////////////////////
		
		public override void Setup ()
		{
			base.Setup();
			
			if (Defaults != null)
			{
				dataset = Defaults.dataset;
			}
			
			if (dataset != null)	
			{
				foreach (Data item in dataset.Items)
				{
					// Dictionary.Add throws on a duplicate key, so every item in the dataset needs
					// a unique name.
					objects.Add(item.name, item);
				}
			}
		}
		
		public T Clone<T>(Data prefab) where T : Data
		{
			return prefab == null 
				? null 
					: GameObject.Instantiate(prefab) as T;
		}

		public bool Exists<T>(string key) where T : Data
		{
			return	objects.ContainsKey(key) 
				&&	objects[key] is T;
		}
		
		public T Get<T>(string key) where T : Data
		{
			return	objects.ContainsKey(key) 
					? objects[key] as T 
					: null;
		}
		
		/// <summary>
		/// Returns the first match in dictionary enumeration order, so when several items are of
		/// type T, which one comes back is not specified.
		/// </summary>
		public T GetByType<T>() where T : Data
		{
			foreach (Data val in objects.Values)
			{
				if (val is T)
				{
					return val as T;
				}
			}
			
			return null;
		}
		
		public bool GetByType<T>(ref List<T> items) where T : Data
		{
			bool found = false;
			
			foreach (Data val in objects.Values)
			{
				if (val is T)
				{
					// Appends to the caller's list without clearing it first.
					items.Add(val as T);
					found = true;
				}
			}
			
			return found;
		}
	}
}
