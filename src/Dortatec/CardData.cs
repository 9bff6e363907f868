/*
 * Describes a card definition: its rarity, whether it is a burner, display info, its draw weight
 * in packs, and a list of stats whose values are indexed by card level. CardController reads these
 * fields to filter and weigh pack draws, price cards and resolve per-level stat values.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Dortatec
{
  public abstract class CardData : Data
  {
    /// <summary>
    /// SortCardsByRarity orders cards by these underlying numbers, Common first.
    /// </summary>
    public enum Rarity
    {
      Common = 0,
      Uncommon,
      Rare,
      Epic,
    }
    public Rarity rarity;
    public bool burner;

    // Info
    public string displayName;
    public string description;
    public Sprite icon;
    public Sprite iconSmall;

    public enum EffectType
    {
      None = 0,
      Pistol,
      Sword,
      GiveHearts,
      BuffAttackRange,
    }

    public enum Trigger
    {
      None,
      Activatable,
    }
    public Trigger trigger = Trigger.None;

    /// <summary>
    /// This is a relative weight in pack draws, so a card with weight 2 is twice as likely as one
    /// with weight 1 within the same filtered set.
    /// </summary>
    public int cardWeight = 1;

    public List<Stat> stats = new List<Stat>();
    public List<EffectType> effects = new List<EffectType>();

    public List<string> levelDescription = new List<string>()
    {
      "TODO 1",
      "TODO 2",
      "TODO 3",
    };

    [System.Serializable]
    public class Stat
    {
      public enum Type
      {
        XP,
        ExtraEnemies,
        Score,
        Ammo,
        Heart,
        EffectComboLevel,
        EpicKeyChance,
        EffectChance,
        EffectDuration,
        EffectCooldown,
        EffectRange,
        MissionDuration,
        AttackRange,
        Gold,
        RareAirDropChance,
        PlayerSpeed,
        StunDuration,
        BaseComboLevel,
        HeartOverfill,
      }

      public enum Operation
      {
        Add,
        Mult,
      }

      public Type type;
      public Operation op;
      /// <summary>
      /// Indexed by card level; Card.GetStat clamps levels past the end to the last entry.
      /// </summary>
      public List<float> value;
    }

    /// <summary>
    /// Returns None unless the card has a trigger and at least one effect; otherwise it returns the
    /// first listed effect.
    /// </summary>
    public EffectType MainEffectType
    {
      get
      {
        if( trigger == Trigger.None || effects.Count == 0 )
        {
          return EffectType.None;
        }

        return effects[0];
      }
    }
  }
}
