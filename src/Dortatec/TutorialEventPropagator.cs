/*
 * Declares tutorial messages: one carries a tutorial to trigger, one carries the player attack
 * region and the enemy that entered it, and one carries tutorial text.
 */
using Dalrovik.Guts;
using Dalrovik.Guts.Messages;
using Dalrovik.Guts.Larva;
using Dalrovik.Guts.Logging;
using UnityEngine;
using Dortatec.Battle;

namespace Dortatec
{	
	public class TriggerTutorialMessage : Message
    {
        public TriggerTutorialMessage(TutorialData tutorial)
        {
            Tutorial = tutorial;
        }

        public TutorialData Tutorial { get; private set; }
    }
	
	public class EnemyEnteredPlayerAttackRegionMessage : Message
	{
		public EnemyEnteredPlayerAttackRegionMessage(PlayerAttackRegion attackRegion, SimpleEnemy enemy)
		{
			AttackRegion = attackRegion;
			Enemy = enemy;
		}
		
		public SimpleEnemy Enemy { get; private set; }
		
		public PlayerAttackRegion AttackRegion { get; private set; }
	}
	
	public class SetTutorialTextMessage : Message
	{
		public SetTutorialTextMessage(TutorialData tutorial)
		{
			// A null tutorial yields null Text instead of throwing.
			Text = tutorial != null ? tutorial.Text : null;
		}
		
		public string Text { get; private set; }
	}
}
