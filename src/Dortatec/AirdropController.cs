/*
 * Spawns air drops near the player on the level spline and keeps the live ones in a list sorted by
 * distance from the player. The player comes from PlayerSpawnedMessage; until it arrives,
 * spawning, sorting and the range queries return early or null. SpawnAirDrop picks a prefab by
 * drop type, chooses a spline offset, instantiates the prefab into the AirDrops folder, calls Init
 * and tracks the result; AirDropDestroyedMessage removes it again. The sorted list answers
 * GetAirDropStateMessage with the nearest drop, while the left and right queries scan for the
 * closest attackable drop within attack range.
 */
using UnityEngine;
using System.Collections.Generic;
using Dortatec;
using Dalrovik.Guts;
using Dalrovik.Guts.Larva;
using Dalrovik.Guts.Messages;

namespace Dortatec
{
	public class AirDropController : MessageBehaviour
	{
		public CollectibleAirDrop collectibleAirDropPrefab;
		public EpicKeyAirDrop epicKeyAirDropPrefab;
		public PlayerEquipmentAirDrop playerEquipmentAirDropPrefab;
		public LootAirDrop lootAirDropPrefab;

		[Inject]
		public DataController DataController { get; set;  }
		
	    [Inject]
	    public FolderManager FolderManager { get; set; }

		[Inject]
		public IStatController StatController { get; set; }

		/// <summary>
		/// Sorted by absolute spline distance to the player on every Update, spawn and removal, so
		/// index 0 is the nearest drop.
		/// </summary>
		List<AirDrop> m_airdrops = new List<AirDrop>();

		/// <summary>
		/// Stays null when DataController or DefaultData is missing; every use falls back to a
		/// fixed value or skips its step.
		/// </summary>
		DefaultData.AirDropController m_defaults;

		public float DestroyRange
		{
			get
			{
				// Falls back to 2.0 when no defaults were loaded.
				return m_defaults != null ? m_defaults.destroyRange : 2.0f;
			}
		}

		Player m_player;

		public Player Player
		{
			get
			{
				return m_player;
			}
		}

	    public override void Setup()
		{
			base.Setup();

			if (DataController != null)
			{
				DefaultData d = DataController.GetByType<DefaultData>();
				if (d != null)
				{
					m_defaults = d.airDropController;
				}
			}
		}
		[Message(MessagePriority.Default)]
		public void OnPlayerSpawnedMessage(PlayerSpawnedMessage message)
		{
			m_player = message.Player;
		}

		[Message(MessagePriority.Default)]
		public void OnAirDropDestroyedMessage(AirDropDestroyedMessage message)
		{
			AirDrop airDrop = message.AirDrop;

			m_airdrops.Remove(airDrop);

			SortAirDrops();
		}

		/// <summary>
		/// Distance is signed by spline position: a drop at 12 with the player at 15 gives -3. The
		/// message is left untouched when there are no drops or no player.
		/// </summary>
		[Message(MessagePriority.Default)]
		public void OnGetAirDropStateMessage(GetAirDropStateMessage message)
		{
			if (m_airdrops.Count == 0 || m_player == null)
			{
				return;
			}

			AirDrop airDrop = m_airdrops[0];
			message.Distance = (airDrop.PositionOnSpline - m_player.splineFollower.GetPositionOnSpline());
			message.AirDrop = airDrop;
		}

		public virtual void Update()
		{
			SortAirDrops();
		}

		/// <summary>
		/// Returns null for an unmapped type, before a player exists, or when the instance fails
		/// Init.
		/// </summary>
		public AirDrop SpawnAirDrop(Dortatec.Battle.AirDrop airDropData, object typeValue = null)
		{
			AirDrop airDropPrefab = GetAirDropPrefab(airDropData);
			if (airDropPrefab == null)
			{
				return null;
			}

			if (m_player == null)
			{
				return null;
			}

			Dortatec.Battle.RangeValue spawnRange = null;

			// Without a SpawnOffset in the data, the range is symmetric: ±onScreenSpawnOffset, or
			// ±5 when no defaults exist.
			if (airDropData.SpawnOffset ==  null)
			{
				if (m_defaults != null)
				{
					spawnRange = new Dortatec.Battle.RangeValue(-m_defaults.onScreenSpawnOffset, m_defaults.onScreenSpawnOffset);
				}
				else
				{
					spawnRange = new Dortatec.Battle.RangeValue(-5.0f, 5.0f);
				}
			}
			else
			{
				spawnRange = new Dortatec.Battle.RangeValue(airDropData.SpawnOffset);
			}

			float spawnOffset = 0.0f;
			// For a range reaching below zero, either side is chosen with even odds and the
			// neutral zone around the player is cut out: -5..5 with a neutral zone of 1 becomes
			// -5..-1 or 1..5.
			if (spawnRange.Min < 0.0f && m_defaults != null)
	        {
	        	Dortatec.Battle.RangeValue lessThanNeutral = new Dortatec.Battle.RangeValue(spawnRange.Min, -m_defaults.spawnNeutralZone);
	        	Dortatec.Battle.RangeValue moreThanNeutral = new Dortatec.Battle.RangeValue(m_defaults.spawnNeutralZone, spawnRange.Max);

	        	spawnOffset = Random.value < 0.5f ? lessThanNeutral.Value : moreThanNeutral.Value;
	        }
	        else
	        {
	        	spawnOffset = spawnRange.Value;

	        }

			float playerPosition = m_player.splineFollower.GetPositionOnSpline();
	        float airdropPos = playerPosition + spawnOffset;

	        // A position on or past the player's move bounds is mirrored to the other side: player
	        // 10, offset 4, right bound 13 gives 14, so the drop goes to 6. The mirrored position
	        // is not checked again.
	        if (airdropPos <= m_player.MoveBoundsLeft || airdropPos >= m_player.MoveBoundsRight)
	        {
	        	airdropPos = playerPosition - spawnOffset;
	        }
			
			GameObject airDropAsGO = LoaderExtensions.InstantiatePrefab(airDropPrefab.gameObject, FolderManager.GetFolder(Folder.AirDrops).transform);

			AirDrop airDrop = airDropAsGO.GetComponent<AirDrop>();
			// A prefab without an AirDrop component, or a failed Init, destroys the instance and
			// sends no spawn message.
			if (airDrop == null ||
				!airDrop.Init(airDropData, airdropPos, typeValue))
			{
				Destroy(airDropAsGO);
				return null;
			}

			m_airdrops.Add(airDrop);

			SortAirDrops();

			SendMessage(new AirDropSpawnedMessage(airDrop));

			return airDrop;
		}

		/// <summary>
		/// Keeps the attackable drop with the negative distance closest to zero: drops at -2 and -5
		/// with attack range 3 give -2. With no candidate the distance stays float.MinValue, which
		/// fails the range check, so null is returned.
		/// </summary>
		public AirDrop AirDropInRangeLeft()
		{
			if (m_player == null)
			{
				return null;
			}

			AirDrop airDropLeft = null;

			float distance = float.MinValue;


			float playerPositionOnSpline = m_player.splineFollower.GetPositionOnSpline();
			
			foreach (AirDrop airDrop in m_airdrops)
			{
				if (!airDrop.Attackable)
				{
					continue;
				}
				
				float airDropDistance = airDrop.splineFollower.GetPositionOnSpline() - playerPositionOnSpline;
				
				if (airDropDistance >= 0)
				{
					continue;
				}
				
				if (airDropDistance > distance)
				{
					distance = airDropDistance;
					airDropLeft = airDrop;
				}
			}

			if (Mathf.Abs(distance) > StatController.AttackRange)
			{
				return null;
			}

			return airDropLeft;
		}

		/// <summary>
		/// Mirror of the left query, except that a drop exactly at the player's position counts as
		/// right; with no candidate float.MaxValue fails the range check.
		/// </summary>
		public AirDrop AirDropInRangeRight()
		{
			if (m_player == null)
			{
				return null;
			}
			
			AirDrop airDropRight = null;
			
			float distance = float.MaxValue;
			
			
			float playerPositionOnSpline = m_player.splineFollower.GetPositionOnSpline();
			
			foreach (AirDrop airDrop in m_airdrops)
			{
				if (!airDrop.Attackable)
				{
					continue;
				}
				
				float airDropDistance = airDrop.splineFollower.GetPositionOnSpline() - playerPositionOnSpline;
				
				if (airDropDistance < 0)
				{
					continue;
				}
				
				if (airDropDistance < distance)
				{
					distance = airDropDistance;
					airDropRight = airDrop;
				}
			}
			
			if (Mathf.Abs(distance) > StatController.AttackRange)
			{
				return null;
			}
			
			return airDropRight;
		}

		/// <summary>
		/// Force and each direction component are drawn separately between the enemy ragdoll min
		/// and max knockback; without data a default Knockback is returned.
		/// </summary>
		public DefaultData.Knockback GetDestroyKnockback(bool facingRight)
		{
			DefaultData.Knockback knockback = new DefaultData.Knockback();

			if (DataController != null)
			{
				DefaultData d = DataController.GetByType<DefaultData>();
				if (d != null)
				{
					DefaultData.Knockback min = d.enemy.ragdollKnockbackMin;
					DefaultData.Knockback max = d.enemy.ragdollKnockbackMax;
					
					knockback.force = Random.Range(min.force, max.force);
					knockback.direction.x = Random.Range(min.direction.x, max.direction.x);
					knockback.direction.y = Random.Range(min.direction.y, max.direction.y);
					knockback.direction.z = Random.Range(min.direction.z, max.direction.z);
				}
			}
			
	      	// Enemies on the left get their x direction flipped so they are pushed away from the
	      	// drop.
	      	if(!facingRight)
	         knockback.direction.x *= -1;

			return knockback;
		}
	 
		/// <summary>
		/// Four types map to inspector prefabs; any other type gives null, and so does a prefab
		/// field left unassigned.
		/// </summary>
		AirDrop GetAirDropPrefab(Dortatec.Battle.AirDrop airDropData)
		{
			switch (airDropData.Type)
			{
			case Dortatec.Battle.AirDropType.PlayerEquipment:
				return playerEquipmentAirDropPrefab;
			case Dortatec.Battle.AirDropType.Collectible:
				return collectibleAirDropPrefab;
			case Dortatec.Battle.AirDropType.Loot:
				return lootAirDropPrefab;
			case Dortatec.Battle.AirDropType.EpicKey:
				return epicKeyAirDropPrefab;
			default:
				return null;
			}
		}

		/// <summary>
		/// Sorting uses absolute distance, so a drop 2 to the left comes before one 3 to the right;
		/// List.Sort is unstable, so drops at equal distance may swap places.
		/// </summary>
		void SortAirDrops()
		{
			if (m_player == null)
			{
				return;
			}

			float playerPosX = m_player.splineFollower.GetPositionOnSpline();

			m_airdrops.Sort((AirDrop left, AirDrop right) =>
			                {
				return (Mathf.Abs(left.splineFollower.GetPositionOnSpline() - playerPosX).CompareTo(Mathf.Abs(right.splineFollower.GetPositionOnSpline() - playerPosX)));
			});
		}
	}
}
