using UnityEngine;
using Database;
using Dortatec.Equipment;

namespace Dortatec
{
	/// <summary>
	/// CardData type with no added members.
	/// </summary>
	public class AbilityCardData : CardData 
	{	
		public AbilityCardData() : base()
		{
		}
	}
}
