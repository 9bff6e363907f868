/*
 * Card data type that adds nothing to CardData and only calls the base constructor.
 */
using UnityEngine;

namespace Dortatec
{
	public class AbilityCardData : CardData 
	{	
		public AbilityCardData() : base()
		{
		}
	}
}
