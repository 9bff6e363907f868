/*
 * Loadout screen shown before a mission. It fills ability and skill slot widgets from the equipped
 * cards, shows level-up or rank-up purchase buttons and the launch button with its cost, builds a
 * row of hearts from health, and sets a tip line. Setup applies the tutorial layout and fills the
 * screen, and Begin wires the button callbacks. Message handlers call Refresh or
 * UpdateLoadoutStats when cards, experience or stats change. Tapping a slot and then a card in the
 * scroll view equips or unequips that card, and purchases the player cannot afford hand off to
 * other flows.
 */
using UnityEngine;
using UnityEngine.UI;
using Dalrovik.Guts;
using Dalrovik.Guts.Larva;
using Dalrovik.Guts.Messages;
using Dalrovik.Platform.Coroutines;
using Dortatec.Battle;
using Dalrovik.Guts.Loading;
using Dalrovik.Guts.MultiScenes;
using Dalrovik.Platform.Core;
using Dalrovik.Platform.Fuse;
using System;
using System.Collections;
using System.Collections.Generic;

namespace Dortatec
{
	public class LoadoutView 	: ExtendedRootView
	{
		public CurrencyPanelWidget 			currencyPanel;

		public Button 						backButton;
		public CurrencyButtonWidget			launchMissionButton;

		public Button 						closeTrayButton;
		public Button 						cardsViewButton;

		public CurrencyButtonWidget			levelUpButton;
		public CurrencyButtonWidget			rankUpButton;

		public CardScrollViewWidget			cardScrollView;

		public Text 						rankLabel;

		public GameObject 					skillPanel;
		public GameObject 					airDropPanel;
		public GameObject 					skillLine;
		public GameObject					airDropLine;

		public List< CardSelectionWidget >	abilityButtons = new List<CardSelectionWidget>();
		public List< CardSelectionWidget >	skillButtons = new List<CardSelectionWidget>();

		public Text							equipText;
		public List<string> 				equipStrings = new List<string>();
		public Color 						equipTextValidColor;
		public Color 						equipTextInvalidColor;

		/// <summary>
		/// Optional extra gate, checked first by LaunchMissionButtonCondition with its showDialog
		/// flag. A false result blocks the launch.
		/// </summary>
		public Func<bool, bool>             LaunchCondition { get; set; }

		public Image 						cardButtonHolder;
		public Image 						cardTutorialArrow;

		public GameObject 					heartsContent;
		public GameObject 					heartPrefab;
		/// <summary>
		/// Destination passed to TransitionToView when the cards view button is clicked.
		/// </summary>
		[Data(typeof(IMultiScene))]
		public string						cardsViewMultiScene;
		[Inject]
		public BattleController		    	BattleController { get; set; }
		[Inject]
		public CardController		    	CardController { get; set; }
		[Inject]
		public ExperienceController 		ExperienceController	{ get; set; }
		[Inject]
		public DebugController              DebugController { get; set; }
		[Inject]
		public LaunchMissionController      LaunchMissionController { get; set; }
		[Inject]
		public TutorialController      TutorialController { get; set; }

		[Inject]
		public IStatController StatController {get;set;}

		/// <summary>
		/// Slot last tapped, which OnCardSelected equips into. It is cleared when the tray is
		/// closed.
		/// </summary>
		private CardSelectionWidget			m_selectedCardSlot = null;
		/// <summary>
		/// Whether the free token had been given. OnStoreShownMessage uses it to re-apply the
		/// tutorial layout once, when that state turns true.
		/// </summary>
		private bool						m_ranCardTutorial;

		public override void Setup()
		{
			base.Setup();
			if(TutorialController != null)
			{
				m_ranCardTutorial = TutorialController.GaveFreeToken;
			}
			CheckTutorial();
			UpdateLoadoutStats();
			Refresh();

			// Example: with freeEnergyCutoffLevel 3, players at level 4 or above trigger the
			// incentivized video ad check for energy.
			if(DataController != null && ExperienceController != null && ExperienceController.Level >= DataController.GetByType< DefaultData >().player.freeEnergyCutoffLevel + 1)
			{
				var fuseInterface = ServiceRegistry.GetService< IFuseService >();
				if(fuseInterface != null)
				{
					fuseInterface.CheckForIncentivizedVideoAds("energy");
				}
			}

		}

		public override void Begin()
		{
			base.Begin();
			SetupCallbacks();

			// In automation mode, a sequence waits one second of unscaled time and then clicks the
			// launch button.
			if ( DebugController != null && DebugController.Automation )
			{
				SequenceRoutine entireSequence = new SequenceRoutine();
		        entireSequence.Add( new WaitForUnscaledTime(1.0f) );
		        entireSequence.Add( new LambdaRoutine(() =>
		        {
					launchMissionButton.GetComponent< Button >().Click();
		        }));
				
		        RunCoroutine( entireSequence, true );
			}
		}
			
		/// <summary>
		/// Coroutine form of the automated launch: waits on a one-second TimeRoutine, then clicks
		/// the launch button.
		/// </summary>
		private IEnumerator WaitAndLaunchMission()
		{
			yield return new TimeRoutine( 1.0f );
			launchMissionButton.GetComponent< Button >().Click();
		}

		/// <summary>
		/// All handlers share the default priority, so they run relative to other listeners by
		/// that value.
		/// </summary>
		[Message( MessagePriority.Default )]
		public void OnCardEquippedMessage( CardEquippedMessage Message )
		{
			Refresh();
		}

		[Message( MessagePriority.Default )]
		public void OnCardUnequippedMessage( CardUnequippedMessage Message )
		{
			Refresh();
		}

		[Message( MessagePriority.Default )]
		public void OnExperienceXpChangedMessage( ExperienceXpChangedMessage Message )
		{
			Refresh();
		}

		[Message( MessagePriority.Default )]
		public void OnExperienceLevelChangedMessage( ExperienceLevelChangedMessage Message )
		{
			Refresh();
		}

		[Message( MessagePriority.Default )]
		public void OnExperienceRankChangedMessage( ExperienceRankChangedMessage Message )
		{
			Refresh();
		}

		[Message( MessagePriority.Default )]
		public void OnForceIntoGameplayMessage( ForceIntoGameplayMessage Message )
		{
			// Launches directly with an empty Currency, without going through
			// launchMissionButton's Condition or cost handling.
			LaunchMissionButtonClickedCanAfford( new Currency() );
		}

		[Message( MessagePriority.Default )]
		public void OnStatsChangedMessage( StatsChangedMessage Message )
		{
			UpdateLoadoutStats();
		}
			
		/// <summary>
		/// Slots are filled in order: slot i gets equipped card i and any extra slots get null. For
		/// example, 3 ability slots with 2 equipped cards leave the third slot empty. Cards beyond
		/// the slot count are not shown.
		/// </summary>
		public void Refresh()
		{
			if ( CardController == null )
			{
				return;
			}

			List< CardController.Card > equippedAbilityCards = new List< CardController.Card >();
			CardController.GetEquippedCards< AbilityCardData >( ref equippedAbilityCards );

			for ( int i = 0; i < abilityButtons.Count; i++ )
			{
				CardSelectionWidget widget = abilityButtons[i];
				if ( i < equippedAbilityCards.Count )
				{
					widget.Card = equippedAbilityCards[i];
				}
				else
				{
					widget.Card = null;
				}
			}

			List< CardController.Card > equippedSkillCards = new List< CardController.Card >();
			CardController.GetEquippedCards< SkillCardData >( ref equippedSkillCards );

			for ( int i = 0; i < skillButtons.Count; i++ )
			{
				CardSelectionWidget widget = skillButtons[i];
				if ( i < equippedSkillCards.Count )
				{
					widget.Card = equippedSkillCards[i];
				}
				else
				{
					widget.Card = null;
				}
			}

			// Both buttons start hidden and at most one is shown. Level-up wins when both are
			// possible.
			levelUpButton.gameObject.SetActive( false );
			rankUpButton.gameObject.SetActive( false );

			if ( ExperienceController != null )
			{
				// The rank is shown one-based, so rank 0 is displayed as 1.
				rankLabel.text = ( ExperienceController.Rank + 1 ).ToString();
				levelUpButton.Cost = ExperienceController.LevelUpCost;
				rankUpButton.Cost = ExperienceController.RankUpCost;

				if ( ExperienceController.CanLevelUp )
				{
					levelUpButton.gameObject.SetActive( true );
				}
				else if ( ExperienceController.CanRankUp )
				{
					rankUpButton.gameObject.SetActive( true );
				}
			}

			Currency launchCurrency = new Currency();

			// The launch cost comes from DefaultData.player.launchCost. Without a DataController
			// it falls back to 1 Energy.
			if(DataController != null)
			{
				var data = DataController.GetByType< DefaultData >();
				var cost = data.player.launchCost;
				launchCurrency.SetAmount(cost.type, (ulong)cost.amount);
			}
			else
			{
				launchCurrency.SetAmount( CurrencyType.Energy, 1 );
			}

			launchMissionButton.Cost = launchCurrency;

			if ( LaunchMissionController != null )
			{
				Button missionButton = launchMissionButton.GetComponent< Button >();

				// The button is interactable only when the current mission can be launched, and
				// the cost widget is refreshed only in that case.
				missionButton.interactable = LaunchMissionController.CanLaunchCurrentMission();

				if ( missionButton.interactable )
				{
					launchMissionButton.Refresh();
				}

			}

			SetEquipTipMessage();
		}

		private void SetupCallbacks()
		{
			ClickAction( backButton, BackButtonClicked );

			ClickAction( closeTrayButton, CloseTrayButtonClicked );
			ClickAction( cardsViewButton, CardsViewButtonClicked );

			cardScrollView.OnCardSelectedAction += OnCardSelected;

			// Each slot listener records the tapped slot and switches the scroll view to the
			// matching card type.
			foreach ( CardSelectionWidget cardSelection in abilityButtons )
			{
				cardSelection.OnClick.AddListener( () =>
				{
					AbilityCardSlotSelected(cardSelection);
				});
			}

			foreach ( CardSelectionWidget cardSelection in skillButtons )
			{
				cardSelection.OnClick.AddListener( () =>
				{
					SkillCardSlotSelected(cardSelection);
				});
			}

			if ( currencyPanel != null )
			{
				currencyPanel.OnTransitionToStoreClicked = TransitionToView;
			}

			// Each purchase button gets a Condition, an action run after a successful purchase,
			// and a callback for when the cost cannot be paid.
			levelUpButton.Condition = LevelUpButtonCondition;
			levelUpButton.CompleteAction = LevelUpButtonClicked;
			levelUpButton.CannotAffordCallback = LevelUpButtonCannotAfford;

			rankUpButton.Condition = RankUpButtonCondition;
			rankUpButton.CompleteAction = RankUpButtonClicked;
			rankUpButton.CannotAffordCallback = RankUpButtonCannotAfford;

			launchMissionButton.Condition = LaunchMissionButtonCondition;
			launchMissionButton.CompleteAction = LaunchMissionButtonClickedCanAfford;
			launchMissionButton.CannotAffordCallback = LaunchMissionButtonClickedTooExpensive;
		}

		private void BackButtonClicked()
		{
			Debug.Log( "EnterMissionButtonClicked" );
			TransitionToPreviousView( null );

		}
			
		/// <summary>
		/// Launch is allowed only if LaunchCondition, when set, passes, a LaunchMissionController
		/// exists, and it can launch the current mission.
		/// </summary>
		private bool LaunchMissionButtonCondition( bool showDialog )
		{
			if ( LaunchCondition != null && !LaunchCondition( showDialog ) )
			{
				return false;
			}
			if ( LaunchMissionController == null )
			{
				return false;
			}

			if ( !LaunchMissionController.CanLaunchCurrentMission() )
			{
				return false;
			}

			return true;
		}

		private void LaunchMissionButtonClickedCanAfford( Currency cost )
		{
			Debug.Log( "LaunchMissionButtonClicked" );
			if ( LaunchMissionController == null )
			{
				return;
			}

			LaunchMissionController.LaunchCurrentMission();
		}

		/// <summary>
		/// Example: with freeEnergyCutoffLevel 5, a level 4 player gets AutoEnergyFlow and a level
		/// 5 player gets NoEnergyFlow.
		/// </summary>
		private void LaunchMissionButtonClickedTooExpensive( Currency cost )
		{
			Debug.Log( "LaunchMissionButtonClickedTooExpensive" );
			if ( ExperienceController == null || DataController == null)
			{
				return;
			}

			int level = ExperienceController.Level;
			int freeEnergyCutoffLevel = DataController.GetByType< DefaultData >().player.freeEnergyCutoffLevel;

			// if the player is < freeEnergyCutoffLevel, give him free energy
			if (level < freeEnergyCutoffLevel)
			{
				Flow.Run< AutoEnergyFlow >(this);
			}
			else
			{
				Flow.Run< NoEnergyFlow >(this);
			}
		}

		private void AbilityCardSlotSelected( CardSelectionWidget cardSelection )
		{
			m_selectedCardSlot = cardSelection;
			cardScrollView.CurrentCardType = CardScrollViewWidget.CardType.Ability;
		}

		private void SkillCardSlotSelected( CardSelectionWidget cardSelection )
		{
			m_selectedCardSlot = cardSelection;
			cardScrollView.CurrentCardType = CardScrollViewWidget.CardType.Skill;
		}

		private void CloseTrayButtonClicked()
		{
			m_selectedCardSlot = null;
		}

		/* This will be called in a callback to
		 * the "OnCardSelectedAction" action in CardScrollViewWidget.
		*/
		private void OnCardSelected( CardController.Card card )
		{
			// Tapping the card already in the slot unequips it. Any other card is equipped in
			// place of the slot's current card, which is null for an empty slot.
			if ( m_selectedCardSlot == null || CardController == null )
			{
				return;
			}

			if ( card == m_selectedCardSlot.Card )
			{
				CardController.UnequipCard( card );
			}
			else
			{
				CardController.EquipCard( card, m_selectedCardSlot.Card );
			}
		}

		private void CardsViewButtonClicked()
		{
			Debug.Log( "CardsViewButtonClicked" );
			TransitionToView( cardsViewMultiScene, null );
		}

		private bool LevelUpButtonCondition( bool showDialog )
		{
			if ( ExperienceController == null )
			{
				return false;
			}

			if ( !ExperienceController.CanLevelUp )
			{
				return false;
			}

			return true;
		}

		// fill up currLevel's xp so that currLevel becomes currLevel +1
		private void LevelUpButtonClicked( Currency cost )
		{
			Debug.Log( "LevelUpButtonClicked" );
			if ( ExperienceController == null )
			{
				return; 
			}

			// Adds exactly the xp still missing, for example 40 when 40 remain, then reports the
			// purchase with its cost in a BoughtSomethingMessage.
			int remainingLevelXp = ExperienceController.LevelXpRemaining;
			ExperienceController.AddXp( remainingLevelXp);

			BoughtSomethingMessage boughtMessage = new BoughtSomethingMessage( "Level Up", cost);
			SendMessage( boughtMessage );

		}

		private void LevelUpButtonCannotAfford( Currency cost )
		{
			NotEnoughCurrencyFlow.Settings settings = new NotEnoughCurrencyFlow.Settings();
			// The text always names Energy; the actual cost is passed separately in
			// settings.currency.
			settings.message = "YOU DO NOT HAVE ENOUGH " + CurrencyType.Energy.ToString().ToUpper() + " TO INCREASE YOUR LEVEL RIGHT NOW.";
			settings.currency = cost;
			Flow.Run< NotEnoughCurrencyFlow >( this, settings );
		}

		private bool RankUpButtonCondition( bool showDialog )
		{
			if ( ExperienceController == null )
			{
				return false;
			}

			if ( !ExperienceController.CanRankUp )
			{
				return false;
			}

			return true;
		}

		// increase player rank
		private void RankUpButtonClicked( Currency cost )
		{
			Debug.Log( "RankUpButtonClicked" );
			if ( ExperienceController == null )
			{
				return;
			}

			// The rank is raised before the purchase is reported with its cost.
			ExperienceController.AddRank();

			BoughtSomethingMessage boughtMessage = new BoughtSomethingMessage( "Rank Up", cost);

			SendMessage( boughtMessage );
		}

		private void RankUpButtonCannotAfford( Currency cost )
		{
			NotEnoughCurrencyFlow.Settings settings = new NotEnoughCurrencyFlow.Settings();
			settings.message = "YOU DO NOT HAVE ENOUGH " + CurrencyType.Energy.ToString().ToUpper() + " TO INCREASE YOUR RANK RIGHT NOW.";
			settings.currency = cost;
			Flow.Run< NotEnoughCurrencyFlow >( this, settings );
		}

		[Message( MessagePriority.Default )]
		public void OnStoreShownMessage( StoreShownMessage Message )
		{
			// Runs once, when the free token has been given since Setup: it re-applies the
			// tutorial layout and refreshes.
			if(!m_ranCardTutorial && TutorialController.GaveFreeToken)
			{
				m_ranCardTutorial = true;
				CheckTutorial();
				Refresh();
			}
		}
		/// <summary>
		/// Until the free token has been given, the skill and air-drop panels, their lines and the
		/// cards button are hidden and the card holder is made transparent. The cards button is
		/// interactable only after the weapon tutorial. Nothing changes without a
		/// TutorialController.
		/// </summary>
		private void CheckTutorial()
		{
			if(TutorialController != null)
			{
				if(!TutorialController.GaveFreeToken)
				{
					skillPanel.SetActive(false);
					airDropPanel.SetActive(false);
					skillLine.SetActive(false);
					airDropLine.SetActive(false);
					cardsViewButton.gameObject.SetActive(false);
					cardButtonHolder.color = Color.clear;
				}
				else
				{
					skillPanel.SetActive(true);
					airDropPanel.SetActive(true);
					skillLine.SetActive(true);
					airDropLine.SetActive(true);
					cardsViewButton.gameObject.SetActive(true);
					cardButtonHolder.color = Color.white;
				}
				cardsViewButton.interactable = TutorialController.WeaponTutorialComplete;
			}
		}
		/// <summary>
		/// Clears the hearts row, then adds one heart per point of health, so 3 health gives 3
		/// hearts and 0 gives none.
		/// </summary>
		private void UpdateLoadoutStats()
		{
			if(StatController != null && heartsContent != null)
			{
				var heartsTransform = heartsContent.transform;
				heartsTransform.DestroyAllChildren();
				for(int i = 0; i < StatController.Health; i++ )
				{
					Loader.InstantiatePrefab(heartPrefab, heartsTransform, null, true);
				}
			}
		}

		private void SetEquipTipMessage()
		{
			CheckTutorial();

			// Tip priority: the default text is replaced by the battle's LoadoutInfoMessage when
			// it is non-empty, otherwise by a random equip string. A level restriction then
			// overrides the tip in the invalid color.
			string tip = "TAP ON SKILLS OR AIR DROPS TO EQUIP CARDS";
			Color color = equipTextValidColor;

			// use battles info message if it exist
			if ( BattleController != null )
			{
				BattleController.Battle battle = BattleController.CurrentBattle;
				BattleData battleData = battle.battleMetaData.BattleData;
				if (battleData != null && battleData.LoadoutInfoMessage != string.Empty)
				{
					tip = battleData.LoadoutInfoMessage;
						
				}
				// otherwise grab a random string
				else
				{
					tip = GetRandomEquipText();
				}
			}

			// check the battles restrictions
			if ( LaunchMissionController != null )
			{
				RestrictionType restrictionType = RestrictionType.None;
				uint restrictionVal = 0;
				// Only HeroLevel changes the tip. For example, restrictionVal 7 shows "YOU MUST BE
				// LEVEL 7 TO PLAY THIS MISSION!". Other restriction types keep the tip.
				if ( !LaunchMissionController.CanLaunchCurrentMission( out restrictionType, out restrictionVal ) )
				{
					switch ( restrictionType )
					{
						case RestrictionType.None:
							// Do nothing, we just move on to the tip.
							break;
						case RestrictionType.HeroLevel:
							tip = string.Format( "YOU MUST BE LEVEL {0} TO PLAY THIS MISSION!", restrictionVal );
							color = equipTextInvalidColor;
							break;
						case RestrictionType.Costume:
							break;
						case RestrictionType.Weapon:
							break;
						case RestrictionType.Ability:
							break;
						case RestrictionType.Skill:
							break;
					}
				}
			}

			equipText.text = tip;
			equipText.color = color;
		}

		/// <summary>
		/// Returns empty for a null or empty list. Otherwise Random.Range(int, int) excludes its
		/// upper bound, so the index falls in 0..Count-1.
		/// </summary>
		private string GetRandomEquipText()
		{
			if ( equipStrings == null )
			{
				return String.Empty;
			}
			if ( equipStrings.Count == 0)
			{
				return String.Empty;
			}

			int randomIndex = UnityEngine.Random.Range(0,equipStrings.Count);
			return equipStrings[randomIndex];

		}
	}
}
