using System;
using UnityEngine;

namespace Dortatec
{
	/// <summary>
	/// Settings of the rimlight effect on an enemy.
	/// </summary>
	[Serializable]
	public class RimLightData
	{
		/// <summary>
		/// Color of the rimlight.
		/// </summary>
		public Color color = Color.red;

		/// <summary>
		/// Power of the rimlight.
		/// </summary>
		[Range(0.5f, 8f)]
		public float power = 0.5f;
	}
}
