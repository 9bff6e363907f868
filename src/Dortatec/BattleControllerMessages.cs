/*
 * Declares two immutable battle messages, each filled once through its constructor. One reports a
 * change of current battle, and the other reports a completed battle together with its score
 * state.
 */
using Dalrovik.Guts.Messages;
using Dalrovik.Platform.Coroutines;
using UnityEngine;
using Dortatec.Battle;

namespace Dortatec
{
	public class CurrentBattleChangedMessage : Message
	{
		public CurrentBattleChangedMessage(BattleController.Battle battle) { Battle = battle; }
		public BattleController.Battle Battle { get; private set; }
	}

	public class BattleCompletedMessage : Message
	{
		public BattleCompletedMessage(BattleController.Battle battle, ScoreController.BattleCompleteScoreState scoreState) { Battle = battle; ScoreState = scoreState; }
		public ScoreController.BattleCompleteScoreState ScoreState { get; private set; }
		public BattleController.Battle Battle { get; private set; }
	}
}
