using System.Collections;
using System.Collections.Generic;

using Dalrovik.Guts.PTree;

namespace Dortatec.Battle
{
	/// <summary> 
	/// Data class for enemy informations.
	/// </summary>
    // @cond
	public class Enemy
	{
		/// <summary>
		/// Constructor.
		/// </summary>
		/// <param name="data"></param>
		public Enemy(PTree data)
		{
			//Creates the  multiple hit enemy data
			try
			{
				// Any failure to read "Type" as an EnemyType is swallowed. EnemyType then stays
				// null and the same key is read as a SpellType.
				EnemyType = data.GetAndConvert<EnemyType>("Type");
			}
			catch (System.Exception)
			{
				//Loading an enemy using the spell type attribute
				//ignore
			}

			// Enemies keep Hits null when "Hits" is absent. Spells always get an empty list.
			if(EnemyType != null)
			{
				IList hits = data.Get<IList>("Hits", null);
                if (hits != null) {
                    Hits = new List<HitData>(hits.Count);
                    foreach (PTree ptree in hits) {
                        Hits.Add(new HitData(ptree));
                    }					
				}
			}
			else
			{
				// If "Type" is neither an EnemyType nor a SpellType, this line throws.
				SpellType = data.GetAndConvert<SpellType>("Type");
				Hits = new List<HitData>();
			}
			
			SpawnChance = data.Get<float>("SpawnChance");

            // SpawnFacingRight stays null when SpawnDirection is absent or not a direction.
            bool? facingRight = HitData.GetDirectionRight(data, "SpawnDirection");

			if(facingRight != null)
			{
				// The stored value is the opposite of the parsed direction, so "right" in the data
				// gives false.
				SpawnFacingRight = !facingRight.Value;
			}
		}

		/// <summary>
		/// The different enemies types
		/// Null if this data structure is built for a spell instead of an enemy
		/// </summary>
		public EnemyType? EnemyType
		{
			get; private set;
		}
		
		/// <summary>
		/// The different enemies types
		/// Null is this data structure is built for an enemy instead of a spell
		/// </summary>
		public SpellType? SpellType
		{
			get; private set;
		}
		
		/// <summary>
		/// Chance that this enemy spawns (or that the corresponding spell is castable)
		/// </summary>
		public float SpawnChance
		{
			get; private set;
		}

		/// <summary>
		/// Direction where the spell/enemy spawns
		/// </summary>
		public bool? SpawnFacingRight
        {
			get; private set;
		}
		
		/// <summary>
		/// Hits definitions for this enemy
		/// Null if this data structure is built for a spell instead of an enemy
		/// </summary>
		public List<HitData> Hits
        {
			get; private set;
		}
		
		/// <summary>
		/// Return true if this data structure is built for a spell
		/// </summary>
		public bool IsSpell
		{ 
			get
			{
				// Only an entry whose Type parsed as a spell counts as a spell. Everything else is
				// a character.
				return SpellType != null && EnemyType == null;
			}
		}
		
		/// <summary>
		/// Return true if this data structure is built for an enemy
		/// </summary>
		public bool IsCharacter
		{ 
			get
			{
				return !IsSpell;
			}
		}
	}
    // @endcond
}
