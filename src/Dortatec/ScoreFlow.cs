/*
 * Declares score messages: a payload-free scoring-changed signal and two query messages, one for
 * the battle-complete score and one for the current score. Each query starts with a new, empty
 * state object, so State is non-null when read back.
 */
using Dalrovik.Guts.Larva;
using Dalrovik.Guts.Messages;
using Dalrovik.Guts.PTree;
using UnityEngine;
using Dortatec.Battle;
using Dalrovik.Guts;

namespace Dortatec
{
	public class ScoringChangedMessage : Message
	{
		
	}
	
	public class GetBattleCompleteScoreStateMessage : Message
    {
        public GetBattleCompleteScoreStateMessage()
        {
            State = new ScoreController.BattleCompleteScoreState();
        }

        public ScoreController.BattleCompleteScoreState State { get; private set; }
    }
    
    public class GetScoreStateMessage : Message
    {
        public GetScoreStateMessage()
        {
            State = new ScoreController.ScoreState();
        }

        public ScoreController.ScoreState State { get; private set; }
    }
}
