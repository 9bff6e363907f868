/*
 * Query message that starts with a new, empty BattleRequirementsState, so State is non-null when
 * the sender reads it after dispatch.
 */
namespace Dortatec
{
	public class GetBattleRequirementsStateMessage : Dalrovik.Guts.Messages.Message
    {
        public GetBattleRequirementsStateMessage()
        {
            State = new ScoreController.BattleRequirementsState();
        }

        public ScoreController.BattleRequirementsState State { get; private set; }
    }
}
