/*
 * An air drop that carries an ability card. Init takes the card through typeValue, loads visuals
 * that match the card's main effect type, and animates the drop in. Collecting the drop activates
 * that card on the player's Activatable component.
 */
using Dalrovik.Guts;
using UnityEngine;
using System.Collections.Generic;

namespace Dortatec
{
	public class PlayerEquipmentAirDrop : AirDrop 
	{
	
		[System.Serializable]
		public class VisualsPrefab
		{
			public CardData.EffectType	type;
			public GameObject			prefab;
			public GameObject			collectedEffectPrefab;
		}
	
		public List<VisualsPrefab>		visualsPrefabs = new List<VisualsPrefab>();

		///////////////////////////////////////////////////////////////////////				
		private CardController.Card m_card;
		private AbilityCardData m_abilityCardData;
	
		public override bool Init( Battle.AirDrop airDrop, float splinePos, object typeValue = null)
		{
			if (base.Init(airDrop, splinePos, typeValue) == false)
			{
				return false;
			}
			
			// Init returns false before this class stores anything when typeValue is not a Card or
			// the card's data is not AbilityCardData.
			CardController.Card card = typeValue as CardController.Card;
			if (card == null)
			{
				return false;
			}
			
			AbilityCardData abilityCardData = card.cardData as AbilityCardData;
			if (abilityCardData == null)
			{
				return false;
			}
			
			m_card = card;
			m_abilityCardData = abilityCardData;

			// Find returns the first entry with a matching type, or null; with no match no visuals
			// are loaded here and collectedEffectPrefab stays unchanged.
			VisualsPrefab visPrefab = this.visualsPrefabs.Find(v => { return v.type == m_abilityCardData.MainEffectType; } );
			if (visPrefab != null)
			{
				LoadVisuals(visPrefab.prefab);
				if (visPrefab.collectedEffectPrefab != null)
				{
					this.collectedEffectPrefab = visPrefab.collectedEffectPrefab;
				}
			}
			AnimateIn();
			return true;
		}
		
		///////////////////////////////////////////////////////////////////////
		
		protected override void GiveReward( Player	player)
		{
			Activatable activatable = player.GetComponent<Activatable>();
			if (activatable == null)
			{
				return;
			}
			activatable.ActivateAbility(m_card);
		}
	}
}
