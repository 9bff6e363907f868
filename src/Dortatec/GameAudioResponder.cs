/*
 * Turns game-event messages into sounds: each handler picks a sound or playlist name and plays it
 * through the inherited AudioResponder helpers. A wave start chooses zone music and a looping
 * ambience. The ambience is remembered so the controller can fade it out on a scene transition. A
 * hit sound comes from the attack variation when it names one, otherwise from the attack type. All
 * handlers are registered at lowest message priority.
 */
using Dalrovik.Guts;
using Dalrovik.Guts.Messages;

using UnityEngine;
using Dortatec.Battle;

namespace Dortatec
{
	public class GameAudioResponder : AudioResponder
	{
		[Message(MessagePriority.Lowest)]
		public void OnWaveStartedMessage(WaveStartedMessage message)
		{
			string waveMusic = "jungle_music";
			string ambience = "ambience_loop_jungle";
			switch (message.Zone)
			{
			case Zone.Jungle:
				waveMusic = "jungle_music";
				ambience = "ambience_loop_jungle";
				break;
			case Zone.USSFlagg:
				waveMusic = "ship_music";
				ambience = "ambience_loop_ship";
				break;
			case Zone.Temple:
				waveMusic = "temple_music";
				ambience = "ambience_loop_temple";
				break;
			default:
				Debug.Log("GameAudioResponder Didn't recognize the zone. Falling back on jungle_music playlist.");
				waveMusic = "jungle_music";
				ambience = "ambience_loop_jungle";
				break;
			}
			// Random.value lies in 0 to 1, so about half of wave starts pick the playlist with the
			// _2 suffix, for example temple_music_2.
			string musicTranstion = waveMusic + (Random.value>0.5f ? "_2" : string.Empty);
			MasterAudio.ChangePlaylistByName(musicTranstion, true);
			// Remembered rather than played and forgotten, so the looping ambience can be faded
			// out on the next multi-scene transition.
			PlaySoundAndRemember(ambience);
		}		
		
		[Message(MessagePriority.Lowest)]
		public void OnGameOverMessage(GameOverMessage message)
		{
			MasterAudio.ChangePlaylistByName("menu_music", true);
			if (message.Won)
			{
				PlaySound("mission_accomplished");
			}
			else
			{
				PlaySound("mission_failed");
			}
		}
		
		[Message(MessagePriority.Lowest)]
		public void OnEnemyDeathMessage(EnemyDeathMessage message)
		{
			// Random.Range with ints excludes the upper bound, so values 80 to 99 pass, giving a
			// 20 percent chance of the defeat sound.
			if (Random.Range(0,100) >= 80) {
				PlaySound("enemy_defeat");
			}
		}

		[Message(MessagePriority.Lowest)]
		public void OnPlayerStartedAttackMessage(PlayerStartedAttackMessage message)
		{
			var soundName = "player_attack_grunts";
			// Falls back to the generic grunts when there is no variation or it names no start
			// sound.
			if (message.AttackVariation != null && ! string.IsNullOrEmpty(message.AttackVariation.onStartSoundEffectName))
			{
				soundName = message.AttackVariation.onStartSoundEffectName;
			}
			PlaySound(soundName);
		}
		
		[Message(MessagePriority.Lowest)]
		public void OnPlayerHitMessage(PlayerHitMessage messsage)
		{
			PlaySound("hit_punch");
			PlaySound("player_pain");
		}
		
		[Message(MessagePriority.Lowest)]
		public void OnPlayerDeathMessage(PlayerDeathMessage message)
		{
			PlaySound("hit_punch");
			PlaySound("player_death_scream");
		}
		
		[Message(MessagePriority.Lowest)]
		public void OnPlayerStartedWinSequenceMessage(PlayerStartedWinSequenceMessage message)
		{
			PlaySound("player_victory_cheer");
		}
				
		[Message(MessagePriority.Lowest)]
		public void OnPlayerRevivedMessage(PlayerRevivedMessage message)
		{
			PlaySound("player_respawn");
		}
		
		[Message(MessagePriority.Lowest)]
		public void OnEnemyHitMessage(EnemyHitMessage message)
		{
			// pick a mix of punch & kicks
			int randomInt = Random.Range(0, 100);
			// The variation's own hit sound takes priority; the attack-type switch runs only when
			// that name is null or empty.
			string soundName = null;
			AttackType attackType = AttackType.Other;
			if (message.AttackVariation != null)
			{
				attackType = message.AttackVariation.attackType;
				soundName = message.AttackVariation.onHitSoundEffectName;
			}
			if (string.IsNullOrEmpty(soundName))
			{
				switch (attackType)
				{
				case AttackType.Punch:
					soundName = "hit_punch";
					break;
				case AttackType.Kick:
					soundName = "hit_kick";
					break;
				case AttackType.Head:
					// randomInt is 0 to 99, so the test below 50 gives an even split between kick
					// and punch.
					soundName = randomInt < 50 ? "hit_kick" : "hit_punch";
					break;			
				case AttackType.Counter:
					soundName = "block";
					break;
				case AttackType.Sword:
					soundName = "attack_sword";
					break;
				case AttackType.Pistol:
					soundName = "attack_pistol";
					break;
				case AttackType.Other:
					soundName = randomInt < 50 ? "hit_kick" : "hit_punch";
					break;
				}
			}
			if (! string.IsNullOrEmpty(soundName))
			{
				PlaySound(soundName);
			}
		}
		
		[Message(MessagePriority.Lowest)]
		public void OnPlayerMissMessage(PlayerMiss message)
		{
			PlaySound("dodge");
		}
		
		[Message(MessagePriority.Lowest)]
		public void OnAirDropLandedMessage(AirDropLandedMessage message)
		{
			PlaySound("airdrop_lands");
		}
		
		[Message(MessagePriority.Lowest)]
		public void OnAirDropDestroyedMessage(AirDropDestroyedMessage message)
		{
			PlaySound("airdrop_pickup");
		}
		
		[Message(MessagePriority.Lowest)]
		public void OnPlayerReachedExtractionPointMessage(PlayerReachedExtractionPointMessage message)
		{
			PlaySound("reach_extraction_point");
		}
	}
}
