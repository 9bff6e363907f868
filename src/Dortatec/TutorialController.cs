/*
 * Runs one scripted tutorial coroutine for the current battle. The tutorial is chosen by matching
 * the battle's zone, depth and node against the tutorial list in default data. Message handlers
 * record incoming game messages into per-frame buckets that GetMessage searches. LateUpdate drops
 * old buckets, so only recent messages stay findable. StartTutorial kills any running tutorial
 * before starting another, and it is entered again on battle change, on game over and from scene
 * loads inside the weapon tutorial. Progress flags live in the user data's tutorial section, which
 * Setup loads.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Dalrovik.Platform.Coroutines;
using Dalrovik.Guts;
using Dalrovik.Guts.Messages;
using Dalrovik.Guts.Larva;

namespace Dortatec
{
  public class TutorialController : MessageBehaviour
  {
    /// <summary>
    /// Chosen by the tutorialType of a matched default-data entry; None starts nothing.
    /// </summary>
    public enum TutorialType : int
    {
      None,
      BasicAttack,
      WeaponAttack,
      MultiHitAttack,
    }

    /// <summary>
    /// Handle to the running tutorial coroutine, kept so StartTutorial can kill it before starting
    /// another.
    /// </summary>
    private IRoutine m_currentTutorial = null;
    /// <summary>
    /// The battle the tutorial was last started for; game over restarts only for this battle, and
    /// the scene-load callbacks restart with it.
    /// </summary>
    private BattleController.Battle m_currentTutorialBattle = null;
    private Userdata.Tutorial m_userdata = null;
    private DefaultData.TutorialController m_defaults = null;
    
    /// <summary>
    /// Keyed by Time.frameCount; each list holds that frame's messages in arrival order.
    /// </summary>
    private Dictionary<int, List<Message>> m_trackedMessages = new Dictionary<int, List<Message>>();

    public bool IntroShown
    {
      get 
      {
        // With tutorials disabled in debug, the intro reports as shown whatever the stored flag
        // says.
        if( DebugController && DebugController.TutorialDisabled )
        {
          return true;
        }
        return m_userdata.introShown;
      }
      set { m_userdata.introShown = value; }
    }

    public bool GaveFreeToken
    {
      get { return m_userdata.gaveFreeToken; }
      // Private setters mean only this controller's tutorial steps change these flags.
      private set { m_userdata.gaveFreeToken = value; }
    }

    public bool WeaponTutorialComplete
    {
      get { return m_userdata.weaponTutorialComplete; }
      private set { m_userdata.weaponTutorialComplete = value; }
    }

    public DortatecTime DortatecTime
    {
      get
      {
        // Each read sends a fresh query message and returns whatever a receiver stored in it;
        // DoBasicAttackMainLoop checks the result for null.
        GetDortatecTimeMessage getDortatecTimeMessage = new GetDortatecTimeMessage();
        SendMessage( getDortatecTimeMessage );
        return getDortatecTimeMessage.DortatecTime;
      }
    }
    
    public Player Player
    {
      get
      {
        GetPlayerMessage getPlayerMessage = new GetPlayerMessage();
        SendMessage( getPlayerMessage );
        return getPlayerMessage.Player;
      }
    }

    [Inject]
    public DataController DataController
    {
      get;
      set;
    }

    [Inject]
    public UserdataController UserdataController
    {
      get;
      set;
    }

    [Inject]
    public BattleController BattleController
    {
      get;
      set;
    }
    
    [Inject]
    public CurrencyController CurrencyController
    {
      get;
      set;
    }
    
    [Inject]
    public CardController CardController
    {
      get;
      set;
    }
    
    [Inject]
    public DebugController DebugController
    {
      get;
      set;
    }

    public override void Setup()
    {
      base.Setup();
      
      // m_defaults stays null when there is no DataController or no DefaultData.
      if( DataController != null )
      {
        DefaultData defaultData = DataController.GetByType<DefaultData>();
        if( defaultData != null )
        {
          m_defaults = defaultData.tutorialController;
        }
      }

      // The user data's tutorial section is used only when the user data and its battles list
      // exist; otherwise a new Tutorial object is created and kept only in this field.
      if( UserdataController != null &&
          UserdataController.TheUserdata != null &&
          UserdataController.TheUserdata.battles != null )
      {
        m_userdata = UserdataController.TheUserdata.tutorial ?? new Userdata.Tutorial();
      }
      else
      {
        m_userdata = new Userdata.Tutorial();
      }
    }

    public override void Begin()
    {
      base.Begin();

      StartTutorial( BattleController.CurrentBattle );
    }

    [Message]
    public void OnCurrentBattleChangedMessage( CurrentBattleChangedMessage message )
    {
      StartTutorial( message.Battle );
    }

    [Message]
    public void OnGameOverMessage( GameOverMessage message )
    {
      // A game over in the tutorial's own battle restarts the same tutorial from its first step.
      if( m_currentTutorialBattle == message.Battle )
      {
        StartTutorial( message.Battle );
      }
    }

    [Message]
    public void OnWaveFinishedMessage( WaveFinishedMessage message )
    {
      TrackMessage( message );
    }

    [Message]
    public void OnWaveStartedMessage( WaveStartedMessage message )
    {
      TrackMessage( message );
    }

    [Message]
    public void OnTriggerTutorialMessage( TriggerTutorialMessage message )
    {
      TrackMessage( message );
    }

    [Message]
    public void OnEnemyEnteredPlayerAttackRegionMessage( EnemyEnteredPlayerAttackRegionMessage message )
    {
      TrackMessage( message );
    }

    [Message]
    public void OnEnemyDeathMessage( EnemyDeathMessage message )
    {
      TrackMessage( message );
    }

    [Message]
    public void OnEnemyHitMessage( EnemyHitMessage message )
    {
      TrackMessage( message );
    }

    [Message]
    public void OnPlayerStartedAttackMessage( PlayerStartedAttackMessage message )
    {
      TrackMessage( message );
    }

    [Message]
    public void OnMultiSceneLoadedMessage( Dalrovik.Guts.Messages.MultiSceneLoadedMessage message )
    {
      TrackMessage( message );
    }

    [Message]
    public void OnCardEquippedMessage( CardEquippedMessage message )
    {
      TrackMessage( message );
    }

    /// <summary>
    /// Returns the first tracked message of type T from any frame's bucket, or null; the message
    /// stays tracked after being found.
    /// </summary>
    public T GetMessage<T>() where T : Message
    {
      if( m_trackedMessages.Count == 0 )
      {
        return null;
      }

      foreach( List<Message> messages in m_trackedMessages.Values )
      {
        Message found = messages.Find( m => m is T );
        if( found != null )
        {
          return found as T;
        }
      }
      return null;
    }
    
    private void StartTutorial( BattleController.Battle battle )
    {
      // Killing the previous routine first keeps at most one tutorial running.
      if( m_currentTutorial != null )
      {
        m_currentTutorial.Kill();
        m_currentTutorial = null;
      }

      // The battle is recorded even when tutorials are disabled or none matches, so later restarts
      // still refer to it.
      m_currentTutorialBattle = battle;

      if( DebugController && DebugController.TutorialDisabled )
      {
        return;
      }
      
      ZoneData.BattleMetaData battleMetaData = battle.battleMetaData;
      // All three of zone, depth and node must match; List.Find returns the first matching entry.
      DefaultData.TutorialController.TutorialData tutorialData = m_defaults.tutorials.Find( t => { return ( t.zone == battleMetaData.zone ) && ( t.depth == battleMetaData.depth ) && ( t.node == battleMetaData.node ); } );
      if( tutorialData == null )
      {
        return;
      }
      
      switch( tutorialData.tutorialType )
      {
        case TutorialType.BasicAttack:
          m_currentTutorial = RunCoroutine( DoBasicAttackTutorial(), true );
          break;
        case TutorialType.WeaponAttack:
          m_currentTutorial = RunCoroutine( DoWeaponAttackTutorial(), true );
          break;
        case TutorialType.MultiHitAttack:
          m_currentTutorial = RunCoroutine( DoMultiHitAttackTutorial(), true );
          break;
        default:
          break;
      }
    }

    private void LateUpdate()
    {
      // Only the key exactly two frames back is removed, so a message tracked at frame 98 can
      // still be found during frame 99 and is dropped in frame 100's LateUpdate.
      m_trackedMessages.Remove( Time.frameCount - 2 );
    }

    private void TrackMessage( Message message )
    {
      int currentFrame = Time.frameCount;
      if( !m_trackedMessages.ContainsKey( currentFrame ) )
      {
        m_trackedMessages.Add( currentFrame, new List<Message>() );
      }
      m_trackedMessages[currentFrame].Add( message );
    }

    /// <summary>
    /// Removes every tracked message of type T from all frames, so only a message of that type that
    /// arrives afterwards can be found.
    /// </summary>
    private void RemoveMessage<T>()
    {
      if( m_trackedMessages.Count == 0 )
      {
        return;
      }

      foreach( KeyValuePair<int, List<Message>> pair in m_trackedMessages )
      {
        pair.Value.RemoveAll( m => m is T);
      }
    }

    private IEnumerator DoBasicAttackTutorial()
    {
      // The main loop never ends on its own while time and player exist, so the wave-finished wait
      // beside it in AnyRoutine is what ends this step.
      yield return new WaitForTutorialMessage<WaveStartedMessage>( this );
      yield return new AnyRoutine
      (
        new WaitForTutorialMessage<WaveFinishedMessage>( this ),
        new MethodRoutine( DoBasicAttackMainLoop() )
      );
    }

    private IEnumerator DoBasicAttackMainLoop()
    {
      // Read once; if either is missing, the loop does not run.
      DortatecTime dortatecTime = DortatecTime;
      Player player = Player;
      if( dortatecTime == null ||
          player == null )
      {
        yield break;
      }

      while( true )
      {
          Dortatec.Battle.TutorialData tutorialData = null;
          // Only a FreezeWhenInRange trigger is accepted, and its tutorial data is captured for
          // the text message sent below.
          WaitForTutorialMessage<TriggerTutorialMessage> waitForTriggerTutorialMessage = new WaitForTutorialMessage<TriggerTutorialMessage>( this, message =>
          {
            if( message.Tutorial == null )
            {
              return false;
            }
            
            if( message.Tutorial.Type != Dortatec.Battle.TutorialType.FreezeWhenInRange )
            {
              return false;
            }
            
            tutorialData = message.Tutorial;
            return true;
          });
          yield return waitForTriggerTutorialMessage;

          WaitForTutorialMessage<EnemyEnteredPlayerAttackRegionMessage> waitForEnemyEnteredPlayerAttackRegionMessage = new WaitForTutorialMessage<EnemyEnteredPlayerAttackRegionMessage>( this );
          yield return waitForEnemyEnteredPlayerAttackRegionMessage;

          SimpleEnemy enemy = waitForEnemyEnteredPlayerAttackRegionMessage.Message.Enemy;
          if( enemy == null )
          {
            // With no enemy, the loop goes back to waiting for another trigger, without freezing
            // time.
            continue;
          }
          
          SendMessage( new SetTutorialTextMessage( tutorialData ) );
          
          float oldTimeMultiplier = dortatecTime.globalTimeMultiplier;
          // A multiplier of 0 freezes game time; the saved value is restored once the player
          // starts an attack.
          dortatecTime.globalTimeMultiplier = 0;
          
          // The player may only attack opposite to the enemy's facing, e.g. an enemy facing right
          // limits the player to Left.
          player.LimitAttackDirection = enemy.FacingRight ? InputDirection.Left : InputDirection.Right;
          player.ClearToAttack();

          // Attack messages already tracked are cleared, so only an attack made after the freeze
          // ends the wait.
          RemoveMessage<PlayerStartedAttackMessage>();
          WaitForTutorialMessage<PlayerStartedAttackMessage> waitForPlayerStartedAttackMessage = new WaitForTutorialMessage<PlayerStartedAttackMessage>( this );
          yield return waitForPlayerStartedAttackMessage;

          dortatecTime.globalTimeMultiplier = oldTimeMultiplier;

          WaitForTutorialMessage<EnemyHitMessage> waitForEnemyHitMessage = new WaitForTutorialMessage<EnemyHitMessage>( this );
          yield return waitForEnemyHitMessage;
          
          // The direction limit is lifted after the hit, and the loop waits for the next trigger.
          player.LimitAttackDirection = null;
      }
    }

    private IEnumerator DoWeaponAttackTutorial()
    {
      LoadoutView loadoutView = null;
      // The filter accepts a scene load only when the loaded scenes contain a LoadoutView, and
      // stores that view for the steps below.
      WaitForTutorialMessage<Dalrovik.Guts.Messages.MultiSceneLoadedMessage> waitForLoadSceneMessageLoadoutView = new WaitForTutorialMessage<Dalrovik.Guts.Messages.MultiSceneLoadedMessage>( this, message =>
      {
        loadoutView = message.scenes.GetComponentInChildren<LoadoutView>();
        return ( loadoutView != null );
      });
      yield return waitForLoadSceneMessageLoadoutView;

      // Completion is checked only after the loadout view has loaded, so players who finished
      // earlier pass through with the view unchanged.
      if( WeaponTutorialComplete )
      {
        yield break;
      }

      // During this tutorial the cards button is disabled, and launching needs an equipped ability
      // card with the Activatable trigger; otherwise a dialog may be shown and launch is refused.
      loadoutView.cardsViewButton.interactable = false;
      loadoutView.LaunchCondition = ( showDialog ) =>
      {
        List<CardController.Card> equippedCards = new List<CardController.Card>();
        CardController.GetEquippedCards<AbilityCardData>( ref equippedCards );
        CardController.Card card = equippedCards.Find( c => c.cardData.trigger == CardData.Trigger.Activatable );
        if( card != null )
        {
          return true;
        }
        
        if( showDialog )
        {
          MessageDialogFlow.Settings messageFlowSettings = new MessageDialogFlow.Settings();
          messageFlowSettings.messageDialogSettings = new MessageDialogView.Settings();
          messageFlowSettings.messageDialogSettings.message = string.Format( "Please equip a weapon!" );
          Flow.Run<MessageDialogFlow>( loadoutView, messageFlowSettings );
        }
        return false;
      };

      // The free token is given once: one unit of freeTokenType is added, the flag is set, and the
      // card pack is forced to hand out freeTokenCard.
      if( !GaveFreeToken )
      {
        Currency freeToken = new Currency( m_defaults.freeTokenType, 1 );
        CurrencyController.AddCurrency( freeToken );
        GaveFreeToken = true;

        CardController.CardPackForceCard = m_defaults.freeTokenCard;
        
        FreeTokenFlow.Settings settings = new FreeTokenFlow.Settings();
        settings.freeTokenType = m_defaults.freeTokenType;
        
        // Stale scene-load messages are cleared, so only a new load during the flow restarts the
        // tutorial.
        RemoveMessage<Dalrovik.Guts.Messages.MultiSceneLoadedMessage>();
        yield return new AnyRoutine
        (
          new MethodRoutine( Flow.Yield<FreeTokenFlow>( loadoutView, settings ) ),
          new WaitForTutorialMessage<Dalrovik.Guts.Messages.MultiSceneLoadedMessage>( this, message => 
          {
            // A restart kills this coroutine through m_currentTutorial and begins again for the
            // same battle; the filter itself never accepts.
            StartTutorial( m_currentTutorialBattle );
            return false;
          })
        );
      }

      List<CardController.Card> abilCards = new List<CardController.Card>();
      CardController.GetEquippedCards<AbilityCardData>( ref abilCards );

      // With no ability card equipped, an arrow is shown until a card is equipped or a scene load
      // restarts the tutorial.
      if( abilCards.Count == 0 )
      {
        loadoutView.cardTutorialArrow.gameObject.SetActive( true );
        yield return new FramesRoutine( 1 );
        yield return new AnyRoutine
        (
          new WaitForTutorialMessage<CardEquippedMessage>( this ),
          new WaitForTutorialMessage<Dalrovik.Guts.Messages.MultiSceneLoadedMessage>( this, message => 
          {
            StartTutorial( m_currentTutorialBattle );
            return false;
          })
        );
        loadoutView.cardTutorialArrow.gameObject.SetActive( false );
        loadoutView.equipText.text = "YOUR PISTOL WILL BE AIR DROPPED INTO BATTLE";
      }

      yield return new FramesRoutine( 1 );
      
      RemoveMessage<Dalrovik.Guts.Messages.MultiSceneLoadedMessage>();
      // A loaded scene without a BattleContext restarts the tutorial; one that has a BattleContext
      // lets the steps go on.
      yield return new WaitForTutorialMessage<Dalrovik.Guts.Messages.MultiSceneLoadedMessage>
      ( this, message =>
        {
          BattleContext bc = message.scenes.GetComponentInChildren<BattleContext>();
          if( !bc )
          {
            StartTutorial( m_currentTutorialBattle );
            return false;
          }
          return true;
        }
      );

      yield return new WaitForTutorialMessage<WaveFinishedMessage>( this );
      
      // The flag is set only after the first wave of the launched battle finishes.
      WeaponTutorialComplete = true;
    }

    private IEnumerator DoMultiHitAttackTutorial()
    {
      // Reuses the basic attack sequence unchanged.
      yield return new MethodRoutine( DoBasicAttackTutorial() );
    }
  }
}
