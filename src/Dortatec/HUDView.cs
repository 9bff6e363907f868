using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;
using System;

using Dalrovik.Guts;
using Dortatec.Battle;
using Dalrovik.Guts.Larva;
using Dalrovik.Guts.Messages;

namespace Dortatec
{
	/// <summary>
	/// Battle overlay: score and combo, countdown, objective, pause, hit and miss flashes,
	/// extraction point arrows and timed HUD alerts.
	/// </summary>
	public class HUDView : ExtendedRootView
	{
		#region Reference Fields
		public ModalView pauseMenu;
		public Button pauseButton;
		public Text scoreLabel;
		public GameObject comboDisplay;
		public Text comboLabel;
		public Text timeLabel;
		public GameObject missedDisplay;
		public GameObject hitFlash;
		public ExtractionPointWidget extractionPointPanelRight;	// the panel that lets you know where the extraction point is in relation to the player
		public ExtractionPointWidget extractionPointPanelLeft;	// the panel that lets you know where the extraction point is in relation to the player
		public TutorialElement tutorialElement;
		public GameObject epicKeyDisplay;

		// Mission Objective UI Fields
		public GameObject objectiveContainer;
		public Text objectiveLabel;

		// Score Goal Label fields
		public GameObject goalContainer;
		public Text scoreGoalLabel;
		#endregion

		#region Serialized Fields
		public float missedDisplayTime = 0.5f;
		public float hitFlashTime = 0.5f;

		[Serializable]
		public class HUDElement
		{
			public HudElementType type;
			public GameObject element;
			public string soundEffect;
		}
		[Serializable]
		public class TutorialElement
		{
			public GameObject element;
			public Text label;

			public void SetActive(bool value)
			{
				element.SetActive(value);
				label.gameObject.SetActive(value);
			}
		}
		public List<HUDElement> hudElements = new List<HUDElement>();
		#endregion

		#region Injects
		[Inject]
		public AudioController AudioController { get; set; }

		[Inject]
		public GameController GameController { get; set; }
		/// <summary>
		/// Pause is offered only with a PauseController, while not already paused and before game
		/// over.
		/// </summary>
		private bool PauseMenuEnabled
		{
			get
			{
				if(PauseController == null)
				{
					return false;
				}
				if(PauseController.Paused)
				{
					return false;
				}
				if(GameController != null
				&& GameController.IsGameOver)
				{
					return false;
				}
				return true;
			}
		}

		#endregion

		private Dalrovik.Platform.Coroutines.IRoutine m_missedDisplayRoutine = null;
		private Dalrovik.Platform.Coroutines.IRoutine m_hitFlashRoutine = null;

		#region Monobehaviour Methods

		public override void Setup()
		{
			base.Setup();

			if (missedDisplay != null)
				missedDisplay.SetActive(false);

			if (hitFlash != null)
				hitFlash.SetActive(false);

			ClickAction(pauseButton, ShowPauseMenu);
			// The pause button also answers the back button.
			AddBackButton(pauseButton, true);		// give the pause button back button functionality
			Refresh();
		}

		public override void Begin()
		{
			base.Begin();

			SetupExtractionPointPanel();
			// The timer is refreshed every 0.1 seconds rather than every frame.
			RunCoroutine(DoRefreshTime());

			Flow.Run<MissionObjectiveFlow>(this);
		}

		public override void Update()
		{
			base.Update();

			// Only enabled when not paused and the game is running
			pauseButton.interactable = PauseMenuEnabled;
			RefreshObjective();
		}

		#endregion

		#region OnMessage Methods

		/// <summary>
		/// Update the score UI every time the score or combo changes.
		/// </summary>
		[Message(MessagePriority.VeryLow)]
		public void OnScoringChangedMessage(ScoringChangedMessage message)
		{
			RefreshScore();
		}

		/// <summary>
		/// Run the miss display flash when the player is missed.
		/// </summary>
		[Message(MessagePriority.VeryLow)]
		public void OnPlayerMissMessage(PlayerMiss message)
		{
			RunMissedDisplayRoutine();
		}

		/// <summary>
		/// Run the hit flash when the player gets hit.
		/// </summary>
		[Message(MessagePriority.VeryLow)]
		public void OnPlayerHitMessage(PlayerHitMessage message)
		{
			RunHitFlashRoutine();
		}

		[Message(MessagePriority.VeryLow)]
		public void OnApplicationChanged(ApplicationChangedMessage message)
		{
			// Pause works as a counter, so every Increment needs a matching Decrement.
			switch(message.state)
			{
				// Pause the game immediately when the player gets a phone
				// call or the app is closed
				case ApplicationController.State.LoseFocus:
					PauseController.Increment();
					break;
				// Block input until the user closes the pause menu
				case ApplicationController.State.GainFocus:
					// Releases the hold taken on LoseFocus; if the pause menu cannot open, nothing
					// else holds the game.
					PauseController.Decrement();
					if(!PauseMenuEnabled)
					{
						return;
					}
					// Takes a new hold that WaitForPauseMenuAndDecrementPause releases once the
					// pause flow ends, so play stays blocked until the player leaves the menu.
					PauseController.Increment();
					RunCoroutine(
						WaitForPauseMenuAndDecrementPause()
						);
					break;
			}
		}

		[Message(MessagePriority.VeryLow)]
		public void OnGetContinueFlowMessage(GetContinueFlowMessage message)
		{
			// don't interfeir with a continue flow thats already running
			if(message.Flow != null) 
				return;

			Currency cost = message.Cost;
			if(cost == null)
			{
				return;
			}
			var settings = new ContinueFlow.Settings();
			// Copies the cost so the flow gets its own Currency.
			settings.cost = new Currency(cost);
			message.Flow = Flow.Run<ContinueFlow>(this, settings);
		}

		[Message(MessagePriority.VeryLow)]
		public void OnAddHudElementMessage(AddHudElementMessage message)
		{
			ShowHudElement(message.HudElementType, message.Duration);
		}

		[Message(MessagePriority.VeryLow)]
		public void OnSetTutorialTextMessage(SetTutorialTextMessage message)
		{
			if (string.IsNullOrEmpty(message.Text))
				tutorialElement.SetActive(false);
			else
			{
				tutorialElement.label.text = message.Text;
				tutorialElement.SetActive(true);
			}
		}

		[Message(MessagePriority.VeryLow)]
		public void OnPlayerCollectedAirDropMessage(PlayerCollectedAirDropMessage message)
		{
			// The key display only ever turns on here; once shown it stays for the rest of the
			// battle.
			if(epicKeyDisplay.activeInHierarchy)
				return;

			if(message.AirDrop is EpicKeyAirDrop)
				epicKeyDisplay.SetActive(true);
		}
		#endregion

		#region Helper Methods

		public void Refresh()
		{
			RefreshScore();
			RefreshTime();
			RefreshObjective();
		}

		public void ShowPauseMenu()
		{
			if(!PauseMenuEnabled)
			{
				return;
			}
			Flow.Run<PauseFlow>(this);
		}

		/// <summary>
		/// Releases one pause hold after the pause flow finishes; callers must have incremented
		/// first.
		/// </summary>
		public IEnumerator WaitForPauseMenuAndDecrementPause()
		{
			yield return Flow.Yield<PauseFlow>(this);
			PauseController.Decrement();
		}

		/// <summary>
		/// Make score UI active when combo is non-zero
		/// </summary>
		private void RefreshScore()
		{
			// ask the game state for the current score state
			GetScoreStateMessage msg = new GetScoreStateMessage();
			SendMessage(msg);

			// Combo of 1 or less hides the display; each multiple of 10 fires the threshold
			// animation, e.g. combo 20.
			if(comboDisplay.activeInHierarchy)
			{
				if(msg.State.combo <= 1)
				{
					comboDisplay.SetActive(false);
					Animator anim = comboDisplay.GetComponent<Animator>();
					if(anim != null)
					{
						anim.SetTrigger("ComboOut");
					}
				}else if (msg.State.combo % 10 == 0)
				{
					Animator anim = comboDisplay.GetComponent<Animator>();
					if(anim != null)
					{
						anim.SetTrigger("ComboThreshold");
					}
				}
			}else{
				// Turn on the combo display if the combo is > 0
				if(msg.State.combo > 0)
				{
					// Activated before the trigger so the Animator is active when it receives
					// ComboIn.
					comboDisplay.SetActive(true);
					Animator anim = comboDisplay.GetComponent<Animator>();
					if(anim != null)
					{
						anim.SetTrigger("ComboIn");
					}
				}
			}
			
			// refresh the score labels
			int score = Convert.ToInt32(msg.State.score);
			// "#,#" prints nothing for zero, so zero and below fall back to "0"; 12345 shows as
			// "12,345".
			scoreLabel.text = score > 0 ? score.ToString("#,#") : "0";
			
			// refresh the combo labels
			comboLabel.text = msg.State.combo.ToString();
		}

		private IEnumerator DoRefreshTime()
		{
			while (true)
			{
				RefreshTime();
				yield return new Dalrovik.Platform.Coroutines.TimeRoutine(0.1f);
			}
		}

		/// <summary>
		/// Convert the current time from the game state to mm:ss format
		/// </summary>
		private void RefreshTime()
		{
			// ask the game state for the current time state
			GetTimeStateMessage msg = new GetTimeStateMessage();
			SendMessage(msg);

			// update the UI if the time message isn't null
			if(msg.RemainingTime == null)
			{
				timeLabel.text = string.Empty;
				return;
			}

			// get the time in mm:ss format
			TimeSpan ts = TimeSpan.FromSeconds(
				Mathf.CeilToInt(msg.RemainingTime.Value)
				);
			timeLabel.text = string.Format("{0}:{1:D2}", ts.Minutes, ts.Seconds);
		}

		private void RefreshObjective()
		{
			// ask the game state for the current battle requirements
			GetBattleRequirementsStateMessage msg = new GetBattleRequirementsStateMessage();
			SendMessage(msg);

			// Runs every frame from Update, so each branch rewrites its labels constantly.
			switch(msg.State.battleType)
			{
				// Battle types that just need to display how many left to achieve goal
				case BattleType.Collect:
					objectiveContainer.gameObject.SetActive(true);
					// Shows units left, e.g. target 10 and current 7 gives 3; both are unsigned, so
					// an overshoot wraps to a large number.
					objectiveLabel.text = string.Format("{0}", msg.State.targetBattleTypeValue - msg.State.currentBattleTypeValue);
					break;
				case BattleType.WaveCompletion:
					objectiveContainer.gameObject.SetActive(true);
					objectiveLabel.text = string.Format("{0}", msg.State.targetBattleTypeValue - msg.State.currentBattleTypeValue);
					break;

				// Display score goal and number of enemies left in the wave
				case BattleType.Score:
					objectiveContainer.gameObject.SetActive(true);
					goalContainer.SetActive(true);
					scoreGoalLabel.text = msg.State.targetBattleTypeValue > 0 ? msg.State.targetBattleTypeValue.ToString("#,#") : "0";
					// A negative enemy total means an endless wave.
					if(msg.State.totalEnemies < 0)
					{
						objectiveLabel.text = "INFINITE";
					}else{
						// Kills are clamped to 0..total so the count never goes below zero, e.g.
						// 12 total and 15 kills shows 0.
						float killsLeft = (float)msg.State.totalEnemies - Mathf.Clamp(msg.State.currentEnemiesKilled, 0, msg.State.totalEnemies);
						objectiveLabel.text = killsLeft.ToString();
					}
					break;

				default: 
					objectiveContainer.gameObject.SetActive(false);
					break;
			}
			
			
		}

		private void ShowHudElement(Dortatec.Battle.HudElementType type, float duration)
		{
			RunCoroutine(DoShowHudElement(type, duration));
		}

		private IEnumerator DoShowHudElement(Dortatec.Battle.HudElementType type, float duration)
		{

			// Unknown element types are ignored silently.
			HUDElement hudElement = hudElements.Find(h => h.type == type);
			if(hudElement == null)
			{
				yield break;
			}

			// play the sound
			if(AudioController != null)
			{
				AudioController.PlaySound(hudElement.soundEffect); 
			}
			// display the element
			hudElement.element.SetActive(true);
			// wait
			yield return new Dalrovik.Platform.Coroutines.TimeRoutine(duration);
			// hide the element
			hudElement.element.SetActive(false);
		}

		/// <summary>
		/// Runs the missed display routine, displaying it for
		/// missedDisplayTime seconds each time. If the time
		/// is already running, it will restart it from the
		/// beginning.
		/// </summary>
		private void RunMissedDisplayRoutine()
		{
			if(missedDisplay == null)
			{
				return;
			}
			
			// Restarts the flash: the running routine is killed and the display reset so the new
			// one gets the full duration.
			if (m_missedDisplayRoutine != null)
			{
				m_missedDisplayRoutine.Kill();
 				m_missedDisplayRoutine = null;
 				missedDisplay.SetActive(false);
			}
			m_missedDisplayRoutine = RunCoroutine(StartMissedDisplay());
		}

		private IEnumerator StartMissedDisplay()
		{
			missedDisplay.SetActive(true);
			yield return new Dalrovik.Platform.Coroutines.TimeRoutine (missedDisplayTime);
			missedDisplay.SetActive(false);
		}

		/// <summary>
		/// Runs the hit flash routine, displaying it for
		/// hitFlashTime seconds each time. If the time
		/// is already running, it will restart it from the
		/// beginning.
		/// </summary>
		private void RunHitFlashRoutine()
		{
			if(hitFlash == null)
			{
				return;
			}

			// Same restart rule as the missed display: a new hit resets the timer.
			if (m_hitFlashRoutine != null)
			{
				m_hitFlashRoutine.Kill();
 				m_hitFlashRoutine = null;
 				hitFlash.SetActive(false);
			}
			m_hitFlashRoutine = RunCoroutine(StartHitFlash());
		}
		
		private IEnumerator StartHitFlash()
		{
			hitFlash.SetActive(true);
			yield return new Dalrovik.Platform.Coroutines.TimeRoutine (hitFlashTime);
			hitFlash.SetActive(false);
		}

		/// <summary>
		/// Setup the look of the extraction point panel.
		/// The panel displays to tell the player where
		/// the extraction point is relative to them.
		/// </summary>
		private void SetupExtractionPointPanel()
		{
			// Get extraction point
			var msg = new GetExtractionPointStateMessage();
			SendMessage(msg);
			if(msg.Distance == null)
			{
				extractionPointPanelLeft.gameObject.SetActive(false);
				extractionPointPanelRight.gameObject.SetActive(false);
				return;
			}
			float distance = msg.Distance.Value;
			// Negative distance means the point lies behind the player and shows the left panel;
			// zero counts as ahead.
			bool behindPlayer = distance < 0f;
			extractionPointPanelLeft.gameObject.SetActive(behindPlayer);
			extractionPointPanelRight.gameObject.SetActive(!behindPlayer);
		}
		#endregion
	}
}
