/*
 * Answers questions about a battle from its metadata: whether the hero meets its restriction, how
 * much XP and currency it rewards, with replay multipliers from DefaultData when the battle was
 * already completed, and how many enemies it holds once a stat bonus is added.
 */
using UnityEngine;
using Dalrovik.Guts;
using System.Linq;

namespace Dortatec {

public class KnowledgeBaseController : MessageBehaviour {

    #region MessageBehaviour

    [Dalrovik.Guts.Larva.Inject]
    public DataController DataController { get; set; }

    [Dalrovik.Guts.Larva.Inject]
    public ExperienceController ExperienceController { get; set; }

    [Dalrovik.Guts.Larva.Inject]
    public IStatController StatController { get; set; }

    private DefaultData DefaultData {
        get {
            if( DataController == null ) return null;
            return DataController.GetByType<DefaultData>();
        }
    }

 	#endregion

    /// <summary>
    /// A missing experience controller, battle or battle data counts as meeting the restriction.
    /// Only HeroLevel is checked; every other type passes. reason stays None unless the check
    /// fails, and then holds the failed type.
    /// </summary>
    public bool MeetsRestrictionForBattle( BattleController.Battle battle, out Dortatec.Battle.RestrictionType reason ) {
       
       reason = Dortatec.Battle.RestrictionType.None;
       if( ExperienceController == null ) {
            return true;
        }

        if( battle == null ) {
            return true;
        }
        
        Dortatec.Battle.BattleData data = battle.battleMetaData.BattleData;
        if( data == null ) {
            return true;
        }

        bool meets = true;
        Dortatec.Battle.RestrictionType rtype = data.RestrictionType;
        switch( rtype ) {
            case Dortatec.Battle.RestrictionType.None:
                break;
            case Dortatec.Battle.RestrictionType.HeroLevel:
            {
                // The needed level is one below the value: with RestrictionTypeValue 5, level 3
                // fails since 3 < 4, and level 4 passes.
                if( ExperienceController.Level < data.RestrictionTypeValue - 1u ) {
                    meets = false;
                }
                break;
            }
            case Dortatec.Battle.RestrictionType.Costume:
            {
                break;
            }
            case Dortatec.Battle.RestrictionType.Weapon:
            {
                break;
            }
            case Dortatec.Battle.RestrictionType.Ability:
            {
                break;
            }
            case Dortatec.Battle.RestrictionType.Skill:
                break;
            default:
                break;
        }

        if( !meets ) {
            reason = rtype;
        }

        return meets;
    }

    public bool MeetsRestrictionForBattle( BattleController.Battle battle ) {
        Dortatec.Battle.RestrictionType dummy = Dortatec.Battle.RestrictionType.None;
        return MeetsRestrictionForBattle(battle,out dummy);
    }

    /// <summary>
    /// Returns 0 without a battle or battle data. For a completed battle the XP is scaled by the
    /// replay multiplier and truncated: 100 XP at 0.5 gives 50, and 3 XP at 0.25 gives 0.
    /// </summary>
    public uint GetRewardXPForBattle(BattleController.Battle battle) {
        if( battle == null ) {
            return 0;
        }
        // get the battle rewards for the battle.
        Dortatec.Battle.BattleData data = battle.battleMetaData.BattleData;
        if( data == null ) {
            // no battle data... has no rewards...
            return 0;
        }

        uint XP = data.BattleRewardXP;

        if( battle.completed ) {
            // use XP multiplier
           var defset = DefaultData;
            if( defset != null ) {
                XP = (uint)(((float)XP) * defset.scoreController.previouslyCompletedBattle.xpMultiplier);
            }
        }

        return XP;
    }

    /// <summary>
    /// Works on a copy of the battle's reward currency; with no battle or no battle data an empty
    /// Currency comes back.
    /// </summary>
    public Currency GetRewardCurrencyForBattle(BattleController.Battle battle ) {
        if( battle == null ) {
            // no battle, don't even ask. Return clean currency.
            return new Currency();
        }

        // get the battle rewards for the battle.
        Dortatec.Battle.BattleData data = battle.battleMetaData.BattleData;
        if( data == null ) {
            // no battle data... has no rewards...
            return new Currency();
        }

        Currency outreward = new Currency(data.RewardCurrency);
        if( battle.completed ) {
            // use currency multiplier
            var defset = DefaultData;
            if( defset != null ) {
                foreach( DefaultData.ScoreController.PreviouslyCompletedBattle.CurrencyData currencyData in  defset.scoreController.previouslyCompletedBattle.currencyMultiplier ) {
                    CurrencyType type = currencyData.type;
                    // Types with no amount in the reward are skipped, so a multiplier never adds a
                    // currency the battle did not give.
                    if( !outreward.HasAmount(type) ) {// skip 0. don't just overwrite and make this bigger
                        continue;
                    }
                    ulong newValue = 0;
                    // A multiplier of 0 or below sets the amount to 0; a positive one scales it,
                    // lifts the result to at least 1, then truncates: 3 at 0.1 gives 1, 7 at 0.5
                    // gives 3.
                    if( currencyData.multiplier > 0 ) {
                        // don't round down to 0, thats mean to the player.
                        newValue = outreward.GetAmount(type);
                        newValue= (ulong)Mathf.Max(1,newValue * currencyData.multiplier);
                    }
                    outreward.SetAmount(type,newValue);
                }
            }
        }
        return outreward;
    }

    /// <summary>
    /// Adds the ExtraEnemies stat, 0 when no stat controller is injected, to the data's total;
    /// battleData must be non-null since it is read without a check.
    /// </summary>
    public int GetTotalEnemiesInBattle(Dortatec.Battle.BattleData battleData) {
        int endlessNum = 0;

        if( StatController != null ) {
            endlessNum = (int)StatController.GetStat(CardData.Stat.Type.ExtraEnemies,endlessNum);
        }
        
        int totalEnemies = battleData.TotalEnemies + endlessNum;
        return totalEnemies;
    }
}

}
