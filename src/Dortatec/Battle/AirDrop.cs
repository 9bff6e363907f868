using UnityEngine;
using Dalrovik.Guts.PTree;

namespace Dortatec.Battle
{
	/// <summary>
	/// Airdrop config parsed from a PTree. Type, SpawnType and SpawnTypeValue are required; a
	/// missing required key makes the constructor throw.
	/// </summary>
	public class AirDrop 
	{
		public AirDrop(PTree data)
		{
			Type = data.GetAndConvert<AirDropType>("Type");
			SpawnType = data.GetAndConvert<AirDropSpawnType>("SpawnType");

			SpawnTypeValue = new RangeValue(data, "SpawnTypeValue");
			
			
			try 
			{
				// Optional. Stays null when absent and is kept within 0..1.
				SpawnChance = new RangeValue(data, "SpawnChance");
				SpawnChance.Clamp(0,1);
			}
			catch(RangeValue.VariableNotFoundException)
			{

			}
			
			try
			{
				// Optional. When null, the controller uses its default on-screen offset range.
				SpawnOffset = new RangeValue(data, "SpawnOffset");
				
			}
			catch(RangeValue.VariableNotFoundException)
			{
			}
		}

		public AirDropType Type
		{
			get;
			private set;
		}

		public AirDropSpawnType SpawnType
		{
			get;
			private set; 
		}

		public RangeValue SpawnTypeValue
		{
			get;
			private set; 
		}

		public RangeValue SpawnChance
		{
			get;
			private set;
		}

		public RangeValue SpawnOffset
		{
			get;
			private set;
		}

		
	}


}
