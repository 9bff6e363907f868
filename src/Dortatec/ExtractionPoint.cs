/*
 * Announces itself once it begins and sends a message when a collider carrying a Player enters its
 * trigger. It remembers the player from PlayerSpawnedMessage to answer distance queries.
 */
using Dortatec;
using UnityEngine;
using Dalrovik.Guts;
using Dalrovik.Guts.Messages;

namespace Dortatec
{
	public class ExtractionPoint : MessageBehaviour
	{
		private Player m_player = null;
		public override void Begin()
		{
			base.Begin();

			SendMessage(new ExtractionPointSpawnedMessage(this));
		}

		private void OnTriggerEnter(Collider other)
		{
			Player player = other.gameObject.GetComponent<Player>();
			if(player != null)
			{
				SendMessage(new PlayerReachedExtractionPointMessage());
			}
		}

		[Message(MessagePriority.Default)]
		public void OnPlayerSpawnedMessage(PlayerSpawnedMessage message)
		{
			m_player = message.Player;
		}

		[Message(MessagePriority.Default)]
		public void OnGetExtractionPointStateMessage(GetExtractionPointStateMessage message)
		{
			if(m_player == null)
			{
				message.Distance = gameObject.transform.position.x;
			}
			else
			{
				// Distance is measured on x only and is positive while this point lies to the
				// right of the player. Before a player spawns, it is simply this point's own x.
				message.Distance = gameObject.transform.position.x - m_player.transform.position.x;
			}
		}
	}
}
