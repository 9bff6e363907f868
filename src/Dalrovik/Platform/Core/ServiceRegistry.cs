/*
 * Maps service types to implementation objects through a lazily created singleton: objects are
 * registered under a type T and looked up by the same T. Two static calls pass lists of service
 * ids to the native library to create or decline those services.
 */
using Dalrovik.Platform.Core;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using System;
using UnityEngine;

namespace Dalrovik.Platform.Core
{
	/// <summary>
	/// The registry for all C# services and the singleton point of access for all Core C# code.
	/// </summary>
	public class ServiceRegistry
	{
    /// <summary>
    /// Marshalled as an array of C strings whose count travels in the second argument.
    /// </summary>
    [DllImport("game")]
    private static extern void BFCoreDeferredCreateServices (
      [In, MarshalAs (UnmanagedType.LPArray, ArraySubType = UnmanagedType.LPStr, SizeParamIndex = 1)] string[] serviceIds,
      int serviceIdsLength );

    [DllImport("game")]
    private static extern void BFCoreDeferredDeclineServices (
      [In, MarshalAs (UnmanagedType.LPArray, ArraySubType = UnmanagedType.LPStr, SizeParamIndex = 1)] string[] serviceIds,
      int serviceIdsLength );

    #region ServiceRegistry

    private ServiceRegistry()
		{
		}

		private static ServiceRegistry instance = null;
		/// <summary>
		/// The first access creates both the registry and a GameObject carrying PlatformUpdateLink;
		/// later accesses return the same instance.
		/// </summary>
		public static ServiceRegistry Instance
		{
			get
			{
				if(instance == null)
				{
					instance = new ServiceRegistry ();
          new GameObject("PlatformUpdateLink", new System.Type[] { typeof(PlatformUpdateLink) });
				}
				return instance;
			}
		}

		private Dictionary<System.Type, System.Object> services = new Dictionary<System.Type, System.Object>();

		/// <summary>
		/// Keyed by T, not by the object's runtime type; registering the same T twice makes
		/// Dictionary.Add throw ArgumentException.
		/// </summary>
		public static void RegisterService<T>(System.Object service)
		{
			Instance.services.Add (typeof(T), service);
		}

		/// <summary>
		/// Returns null for an unregistered T; the cast throws if the object stored under T is not
		/// a T.
		/// </summary>
		public static T GetService<T>() where T : class
		{
			System.Type type = typeof(T);
			if ( Instance.services.ContainsKey(type) )
			{
				return (T) Instance.services[type];
			}
			return null;
		}

    #endregion ServiceRegistry


    #region Deferred Services

    public static void DeferredCreateServices ( params string[] serviceIds )
    {
      BFCoreDeferredCreateServices (serviceIds, serviceIds.Length);
    }

    public static void DeferredDeclineServices ( params string[] serviceIds )
    {
      BFCoreDeferredDeclineServices (serviceIds, serviceIds.Length);
    }

    #endregion Deferred Services
	}
}
