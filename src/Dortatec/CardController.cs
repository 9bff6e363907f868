/*
 * Keeps the player's owned card collection, the equipped subset and the card-slot limit, with each
 * owned card stored in saved user data under a generated guid. Setup must run first: it reads
 * default card settings and the saved card state, then rebuilds the in-memory card list from the
 * save. Pack opening, unlocking, removal and level-ups then change both the in-memory list and the
 * saved data, and broadcast a message for each change. Equipped cards are stored as an ordered
 * list of guids, separate from the owned cards, and removal unequips a card first. On game over,
 * equipped burner cards are removed.
 */
using System.Collections.Generic;
using UnityEngine;
using System;

using Dalrovik.Guts;
using Dalrovik.Guts.Larva;
using Dalrovik.Guts.Messages;

namespace Dortatec
{
  public class CardController : MessageBehaviour
  {
    /// <summary>
    /// Runtime instance of an owned card: the guid keys its saved entry and equip state, and the
    /// level picks which per-level stat value applies.
    /// </summary>
    public class Card
    {
      public string guid;
      public CardData cardData;
      public int level;

      /// <summary>
      /// Returns defaultValue with op null if the card data is not a T, lacks the stat, or the stat
      /// has no values. Otherwise the level is clamped into the value list, so values [1,2,3] at
      /// level 5 give 3, and op is set to the stat's operation.
      /// </summary>
      public float GetStat<T>( CardData.Stat.Type statType, out CardData.Stat.Operation? op, float defaultValue = 0 ) where T : CardData
      {
        op = null;

        if( !(cardData is T) )
        {
          return defaultValue;
        }

        CardData.Stat stat = cardData.stats.Find( c => c.type == statType );
        if( stat == null )
        {
          return defaultValue;
        }

        if( stat.value.Count == 0 )
        {
          return defaultValue;
        }

        int levelClamped = Mathf.Clamp( level, 0, stat.value.Count - 1 );
        float value = stat.value[levelClamped];
        op = stat.op;
        return value;
      }

      /// <summary>
      /// Convenience overload for callers that don't need the stat's operation.
      /// </summary>
      public float GetStat<T>( CardData.Stat.Type statType, float defaultValue = 0 ) where T : CardData
      {
        CardData.Stat.Operation? op = null;
        return GetStat<T>( statType, out op, defaultValue );
      }
    }

    [Inject]
    public UserdataController UserdataController
    {
      get; set;
    }

    [Inject]
    public DataController DataController
    {
      get; set;
    }

    /// <summary>
    /// One-shot override: the next pack opened yields this card instead of a random draw, and the
    /// field is then cleared.
    /// </summary>
    public CardData CardPackForceCard
    {
      get; set;
    }

    public int CardLimit
    {
      get
      {
        return m_userdata.cardLimit;
      }
      // When defaults exist, the value is clamped to 0..defaults.cardLimit; with a max of 10,
      // setting 12 stores 10 and setting -1 stores 0. Without defaults, the value is stored as
      // given.
      private set
      {
        int good = value;

        if( m_defaults != null )
        {
          good = Mathf.Min( good, m_defaults.cardLimit );
          good = Mathf.Max( 0, good );
        }

        m_userdata.cardLimit = good;
      }
    }

    public bool AtCardLimit
    {
      get
      {
        return m_cards.Count >= CardLimit;
      }
    }

    /// <summary>
    /// Compares owned cards against the absolute maximum rather than the current slot count.
    /// IncreaseCardLimit uses it to stop adding slots.
    /// </summary>
    public bool AtCardLimitMax
    {
      get
      {
        if( m_defaults == null )
        {
          return false;
        }

        return m_cards.Count >= m_defaults.cardLimit;
      }
    }
    public bool AtSlotLimitMax
    {
      get
      {
        return CardLimit >= m_defaults.cardLimit;
      }
    }

    public int OpenCardSlots
    {
      get
      {
        int open = Mathf.Max( 0, CardLimit - m_cards.Count );
        return open;
      }
    }

    /// <summary>
    /// The price depends on the current slot count, so each slot bought can cost a different
    /// amount.
    /// </summary>
    public Currency SlotCost
    {
      get
      {
        if( m_defaults == null )
        {
          return new Currency();
        }

        return m_defaults.costs.GetSlotCost( CardLimit );
      }
    }

    public int MaxLevel
    {
      get
      {
        if( m_defaults == null )
        {
          return 2;
        }

        return m_defaults.maxLevel - 1;
      }
    }

    Userdata.Cards m_userdata;
    DefaultData.Cards m_defaults;
    List<Card> m_cards = new List<Card>();

    /// <summary>
    /// The order matters: the defaults must be loaded before the CardLimit setter clamps against
    /// them. A saved limit of 0 counts as unset and is replaced by the initial limit.
    /// </summary>
    public override void Setup()
    {
      base.Setup();

      if( DataController != null )
      {
        DefaultData defaultData = DataController.GetByType<DefaultData>();
        if( defaultData != null )
        {
          m_defaults = defaultData.cards;
        }
      }

      if( UserdataController != null && UserdataController.TheUserdata != null && UserdataController.TheUserdata.cards != null )
      {
        m_userdata = UserdataController.TheUserdata.cards;
      }
      else
      {
        m_userdata = new Userdata.Cards();
      }

      if( CardLimit == 0 && m_defaults != null )
      {
        CardLimit = Mathf.Max( 0, m_defaults.initialCardLimit );
      }

      LoadCards();
    }

    [Message( MessagePriority.Low )]
    public void OnGameOverMessage( GameOverMessage message )
    {
      RemoveEquippedBurnerCards();
    }

    /// <summary>
    /// Appends to the caller's list instead of clearing it, and returns whether any owned card's
    /// data is a T.
    /// </summary>
    public bool GetAvailibleCards<T>( ref List<Card> cards ) where T : CardData
    {
      bool foundAny = false;
      foreach( Card card in m_cards )
      {
        if( card.cardData is T )
        {
          cards.Add( card );
          foundAny = true;
        }
      }

      return foundAny;
    }

    /// <summary>
    /// Returns false only when no card of type T is owned. When none of those cards is equipped, it
    /// still returns true. The results follow the saved equip order.
    /// </summary>
    public bool GetEquippedCards<T>( ref List<Card> cards ) where T : CardData
    {
      List<Card> available = new List<Card>();
      if( !GetAvailibleCards<T>( ref available ) )
      {
        return false;
      }

      foreach( string guid in m_userdata.equippedCards )
      {
        Card card = available.Find( c => c.guid == guid );
        if( card != null )
        {
          cards.Add( card );
        }
      }

      return true;
    }

    public bool IsCardEquipped( Card card )
    {
      return m_userdata.equippedCards.Contains( card.guid );
    }

    /// <summary>
    /// When cardToUnequip is equipped, the new card takes its exact position in the list; otherwise
    /// the card is appended. It always returns true, including when the card was already equipped.
    /// </summary>
    public bool EquipCard( Card card, Card cardToUnequip = null )
    {
      List<string> equippedCards = m_userdata.equippedCards;

      if( IsCardEquipped( card ) )
      {
        return true;
      }

      bool cardReplaced = false;

      if( cardToUnequip != null )
      {
        int indexToUnequip = equippedCards.FindIndex( c => c == cardToUnequip.guid );
        if( indexToUnequip != -1 )
        {
          equippedCards[indexToUnequip] = card.guid;
          cardReplaced = true;

          SendMessage( new CardUnequippedMessage( cardToUnequip ) );
        }
      }

      if( !cardReplaced )
      {
        equippedCards.Add( card.guid );
      }

      SendMessage( new CardEquippedMessage( card ) );

      return true;
    }

    public bool UnequipCard( Card card )
    {
      List<string> equippedCards = m_userdata.equippedCards;

      if( !IsCardEquipped( card ) )
      {
        return true;
      }

      equippedCards.Remove( card.guid );

      SendMessage( new CardUnequippedMessage( card ) );

      return true;
    }

    public bool IncreaseCardLimit()
    {
      if( AtCardLimitMax )
      {
        return false;
      }

      CardLimit++;

      SendMessage( new CardLimitChangedMessage() );

      return true;
    }

    /// <summary>
    /// Returns null, and adds nothing, when slots are full, data is missing, no definitions exist,
    /// or no definition matches the rarity and burner filters.
    /// </summary>
    public Card OpenCardPack( CardData.Rarity? rarity, bool burner )
    {
      if( AtCardLimit )
      {
        return null;
      }

      if( DataController == null )
      {
        return null;
      }

      if( m_defaults == null )
      {
        return null;
      }

      CardData cardData = CardPackForceCard;
      if( cardData == null )
      {
        List<CardData> all = new List<CardData>();
        DataController.GetByType<CardData>( ref all );

        if( all.Count == 0 )
        {
          return null;
        }

        List<CardData> filtered = null;
        if( rarity != null )
        {
          DefaultData.Cards.SpawnChance spawnChance = m_defaults.spawnChances.Find( s => s.rarity == rarity.Value );
          if( spawnChance == null )
          {
            return null;
          }

          // The requested pack rarity only selects a spawn-chance table, which then rolls the
          // actual rarity the drawn card must have.
          CardData.Rarity rarityToSpawn = spawnChance.RandomRarityType;
          filtered = all.FindAll( c => c.rarity == rarityToSpawn && c.burner == burner );
        }
        else
        {
          filtered = all.FindAll( c => c.burner == burner );
        }

        if( filtered != null && filtered.Count > 0 )
        {
          // This is a cumulative weighted draw: weights 3,1,2 build totals 3,4,6, and a roll in
          // 0..5 of 3 picks the first total above 3, which is index 1. If no total matches, the -1
          // clamps to the first card.
          List<int> weights = new List<int>( filtered.Count );

          int totalWeight = 0;

          foreach( CardData c in filtered )
          {
            totalWeight += c.cardWeight;
            weights.Add( totalWeight );
          }

          int randomIndex = UnityEngine.Random.Range( 0, totalWeight );
          int randomCard = weights.FindIndex( w => randomIndex < w );
          randomCard = Mathf.Clamp( randomCard, 0, filtered.Count - 1 );

          cardData = filtered[randomCard];
        }
        else
        {
          return null;
        }
      }
      else
      {
        CardPackForceCard = null;
      }

      return AddCard( cardData );
    }

    public Currency GetCardPackCost( CardData.Rarity? rarity, bool burner )
    {
      if( m_defaults == null )
      {
        return new Currency();
      }

      return m_defaults.costs.GetPackCost( rarity, burner );
    }

    public Currency GetUpgradeCost( Card card )
    {
      if( m_defaults == null || card.cardData.burner )
      {
        return null;
      }

      return m_defaults.GetUpgradeCost( card.cardData.rarity, card.level );
    }

    public Currency GetSalePrice( Card card )
    {
      if( m_defaults == null )
      {
        return null;
      }

      return m_defaults.GetSalePrice( card.cardData.rarity, card.cardData.burner, card.level );
    }

    /// <summary>
    /// Equipped burner cards are deleted from the collection outright, not just unequipped.
    /// </summary>
    void RemoveEquippedBurnerCards()
    {
      List<Card> equipped = new List<Card>();
      GetEquippedCards<CardData>( ref equipped );
      if( equipped.Count == 0 )
      {
        return;
      }

      equipped.RemoveAll( c => !c.cardData.burner );
      if( equipped.Count == 0 )
      {
        return;
      }

      foreach( Card card in equipped )
      {
        RemoveCard( card );
      }
    }

    /// <summary>
    /// Stores the card under a new 32-hex-digit guid with level 0, then saves immediately. This
    /// method does not check the card limit.
    /// </summary>
    Card AddCard( CardData cardData )
    {
      if( cardData == null )
      {
        return null;
      }

      Card card = new Card();
      card.guid = System.Guid.NewGuid().ToString( "N" );
      card.cardData = cardData;
      m_cards.Add( card );

      Userdata.Card userdataCard = new Userdata.Card();
      m_userdata.cards[card.guid] = userdataCard;
      userdataCard.cardDataGuid = cardData.Guid;
      userdataCard.level = 0;

      SendMessage( new CardAcquiredMessage( card ) );

      if( UserdataController != null )
      {
        UserdataController.Save();
      }

      return card;
    }

    /// <summary>
    /// Unequipping first sends CardUnequippedMessage while the card is still owned. Returns false
    /// when the guid has no saved entry.
    /// </summary>
    public bool RemoveCard( Card card )
    {
      string guid = card.guid;

      if( m_userdata.cards.ContainsKey( guid ) == false )
      {
        return false;
      }

      UnequipCard( card );

      m_cards.Remove( card );
      m_userdata.cards.Remove( guid );

      if( UserdataController != null )
      {
        UserdataController.Save();
      }

      SendMessage( new CardRemovedMessage() );

      return true;
    }

    /// <summary>
    /// The in-memory card and its saved entry are both set to the new level before saving.
    /// </summary>
    public bool LevelUpCard( Card card )
    {
      if( card == null )
      {
        return false;
      }

      Userdata.Card userdataCard = null;
      if( m_userdata.cards.ContainsKey( card.guid ) )
      {
        userdataCard = m_userdata.cards[card.guid];
      }
      else
      {
        return false;
      }

      card.level++;
      userdataCard.level = card.level;

      if( UserdataController != null )
      {
        UserdataController.Save();
      }

      SendMessage( new CardLevelChangedMessage( card ) );

      return true;
    }

    int SortCardsByRarity( CardData x, CardData y )
    {
      return x.rarity.CompareTo( y.rarity );
    }

    int SortCardsByGuid( CardData x, CardData y )
    {
      return x.guid.CompareTo( y.guid );
    }

    /// <summary>
    /// Rebuilds cards from the saved dictionary. cardData stays null when no loaded definition
    /// matches the stored definition guid.
    /// </summary>
    void LoadCards()
    {
      if( DataController == null )
      {
        return;
      }

      List<CardData> all = new List<CardData>();
      DataController.GetByType<CardData>( ref all );
      all.Sort( SortCardsByGuid );

      foreach( KeyValuePair<string, Userdata.Card> cardInstance in m_userdata.cards )
      {
        Card card = new Card();

        card.guid = cardInstance.Key;
        card.cardData = all.Find( c => cardInstance.Value.cardDataGuid == c.Guid );
        card.level = cardInstance.Value.level;

        m_cards.Add( card );
      }
    }

    /// <summary>
    /// Adds one card for each definition that isn't owned yet. Because it goes through AddCard, it
    /// ignores the slot limit and saves after each card.
    /// </summary>
    public void UnlockAllCards()
    {
      if( DataController == null )
      {
        return;
      }

      List<CardData> all = new List<CardData>();
      DataController.GetByType<CardData>( ref all );

      foreach( CardData cardData in all )
      {
        if( m_cards.Find( c => c.cardData != null && c.cardData.Guid == cardData.Guid ) == null )
        {
          AddCard( cardData );
        }
      }
    }
  }
}
