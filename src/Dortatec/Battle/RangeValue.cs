/*
 * Holds a float range whose setters keep Min no greater than Max. It draws random floats or
 * inclusive integers from that range, and can be built from numbers, another range, or a PTree
 * entry with an optional fallback.
 */
using Dalrovik.Guts.PTree;
using System;
using System.Globalization;
using UnityEngine;

namespace Dortatec.Battle
{
	public class RangeValue
	{
		public class VariableNotFoundException : Exception
		{ 
			public VariableNotFoundException(string message) : base(message) { }
		}

		private float m_min;
		private float m_max;

		public RangeValue() { }

		public RangeValue(RangeValue old)
		{
			Copy(old);
		}

		public RangeValue(float value)
		{
			Min = value;
		}

		public RangeValue(float min, float max)
		{
			Min = min;
			Max = max;
		}

		/// <summary>
		/// Separate name+"Min" and name+"Max" keys take priority, with Min passed as the Max
		/// fallback. Otherwise a "min,max" string is read: "2,5" gives 2 to 5, and "3" gives 3 to 3
		/// because setting Min raises Max.
		/// </summary>
		public RangeValue(PTree data, string name, RangeValue defaultValue = null)
		{
			string stringValue;
			float floatValue = 0;
			bool foundValue = false;
			if (data.TryGet<float>(name + "Min", out floatValue))
			{
				Min = floatValue;
				Max = data.Get<float>(name + "Max", Min);
				foundValue = true;
			}
			else if (data.TryGet<string>(name, out stringValue))
			{
				string[] minMax = stringValue.Split(',');
				if (minMax.Length > 0)
				{
					// float.Parse uses the invariant culture and throws on malformed text.
					Min = float.Parse(minMax[0], CultureInfo.InvariantCulture);
					if (minMax.Length > 1)
					{
						Max = float.Parse(minMax[1], CultureInfo.InvariantCulture);
					}
					foundValue = true;
				}
			}

			if (!foundValue)
			{
				if (defaultValue != null)
				{
					Copy(defaultValue);
				}
				else
				{
					throw new VariableNotFoundException("Variable not found for RangeValue: " + name + " in ptree: " + data.ToJson(false));
				}
			}
		}

		public float Value
		{
			get
			{
				return UnityEngine.Random.Range(Min, Max);
			}
		}

		public float ValueInt
		{
			get
			{
				// Unity's integer Random.Range excludes its upper bound, so adding one makes Max
				// reachable: a 2 to 4 range yields 2, 3 or 4, returned as a float.
				return UnityEngine.Random.Range(System.Convert.ToInt32(Min), System.Convert.ToInt32(Max) + 1);
			}
		}

		public float Min
		{
			get { return m_min; }
			set 
			{ 
				m_min = value;
				// Raising Min past Max drags Max up too, so setting Min to 7 on a 2 to 5 range
				// leaves 7 to 7.
				m_max = Mathf.Max(m_min, m_max);
			}
		}

		public float Max
		{
			get { return m_max; }
			set 
			{ 
				m_max = value;
				m_min = Mathf.Min(m_min, m_max);
			}
		}

		public void Clamp(float min, float max)
		{
			Min = Mathf.Clamp(Min, min, max);
			Max = Mathf.Clamp(Max, min, max);
		}

		private void Copy(RangeValue old)
		{
			// Copies the fields directly, bypassing the setters, so the source bounds are
			// reproduced exactly.
			m_min = old.m_min;
			m_max = old.m_max;
		}
	}
}
