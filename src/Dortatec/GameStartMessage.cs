/*
 * Declares an immutable message that carries the battle being started, assigned once in its
 * constructor.
 */
using Dalrovik.Guts;
using Dalrovik.Guts.Input;
using Dalrovik.Guts.Larva;
using Dalrovik.Guts.Messages;
using Dalrovik.Guts.PTree;
using Dalrovik.Platform;
using UnityEngine;
using Dortatec.Battle;

namespace Dortatec
{
	public class GameStartMessage : Message {
		public GameStartMessage(BattleController.Battle battle) { Battle = battle; }
		public BattleController.Battle Battle { get; private set; }
	}
}
