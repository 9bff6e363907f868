/*
 * Turns events on its own game object into score packets. When an air drop or enemy on this object
 * is reported, it sends an ApplyScorePacketMessage carrying its scorePacket. An enemy death first
 * sets hits from the enemy's InitialHits, which then selects the score entry.
 */
using System;
using System.Collections.Generic;
using Dalrovik.Guts;
using Dalrovik.Guts.Messages;
using UnityEngine;

namespace Dortatec
{
	public class ApplyScorePacketMessage : Message {
		
		public ApplyScorePacketMessage(ScoreMessenger.ScorePacket packet) {
			Packet = packet;
		}
		
		public ScoreMessenger.ScorePacket Packet { get; private set; }
	}
	
	// Sends a score Message
	public class ScoreMessenger : MessageBehaviour
    {
        // Nested Types
        
        [System.Serializable]
		public class ScorePacket {
            public bool applyMapDepthMultiplier;

            public List<int> scorePerHit = new List<int>() { 100, 250, 500, 750, 1000};
			
            public bool applyMultiplier = true;
            
            [HideInInspector]
            public uint hits = 1;

			public int Score {
				get {
					// A null or empty list, or zero hits, scores 0.
					if (scorePerHit == null || scorePerHit.Count == 0 || hits == 0) {
						return 0;
					}

                    // Picks the entry for the hit count, clamped to the list. With the default
                    // list, 1 hit gives 100, 3 hits give 500 and 9 hits give 1000.
                    int index = Mathf.Clamp((int)hits - 1, 0, scorePerHit.Count - 1);
					
                    return scorePerHit[index];
				}
			}
        }
        
        
        // Fields
        
        public ScorePacket scorePacket = new ScorePacket();

        
        // Calls
        
        [MessageAttribute(MessagePriority.Default)]
        public void OnPlayerCollectedAirDropMessage(PlayerCollectedAirDropMessage message)
        {
            var airDrop = message.AirDrop;
            // Only drops on this object score here; all others are ignored.
            if(airDrop.gameObject != gameObject)
            {
                return;
            }

            ApplyScorePacket();
        }

        [MessageAttribute(MessagePriority.Default)]
        public void OnEnemyDeathMessage(EnemyDeathMessage message)
        {
            var enemy = message.Enemy;
            if(enemy.gameObject != gameObject)
            {
                return;
            }
            
            UpdateScorePacket(enemy);
            ApplyScorePacket();
        }
        
        
        // Methods
        
        void UpdateScorePacket(SimpleEnemy enemy)
        {
            scorePacket.hits = enemy.InitialHits;
        }
        
        void ApplyScorePacket()
        {
            // Sends the scorePacket field itself rather than a copy, so receivers see its current
            // hits value.
            SendMessage(new ApplyScorePacketMessage(scorePacket));
        }
    }
}
