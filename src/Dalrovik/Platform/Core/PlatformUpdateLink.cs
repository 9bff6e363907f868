/*
 * Unity component that calls native BFPlatformUpdate once per frame; Awake keeps its GameObject
 * alive across scene loads so the per-frame calls continue.
 */
using UnityEngine;
using System.Runtime.InteropServices;

namespace Dalrovik.Platform.Core
{
	public class PlatformUpdateLink : MonoBehaviour
	{
		private const string LibraryName = "game";
		
		[DllImport( LibraryName, EntryPoint="BFPlatformUpdate" )]
		private static extern void BFPlatformUpdate();

		public void Awake()
		{
			DontDestroyOnLoad( gameObject );
		}

		public void Update()
		{
			PlatformUpdateLink.BFPlatformUpdate();
		}
	}
}
