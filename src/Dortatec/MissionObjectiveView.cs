/*
 * Modal that shows the battle objective text and marks when equipped cards add extra enemies.
 * Setup wires the resume button to close the modal, shows the objective from the injected
 * BattleData and checks the ExtraEnemies stat. Under debug automation, Begin presses resume by
 * itself. The in and out animations come from the game object's animate-in and animate-out
 * helpers.
 */
using System.Collections;
using UnityEngine.UI;
using Dortatec.Battle;
using Dalrovik.Guts;
using Dalrovik.Guts.Larva;
using Dalrovik.Guts.Messages;
using Dalrovik.Platform.Coroutines;
using Dalrovik.Guts.PTree;
using System.Collections.Generic;
using UnityEngine;

namespace Dortatec
{
    public class MissionObjectiveView : ModalView
    {
		public class Settings {
            public BattleData battleData;
        }
        
		#region Setup
        
        [Inject]
        public Settings Defaults { get; set; }
        
         [Inject]
        public RootView RootView { get; set; }
        
        [Inject]
        public DebugController DebugController { get; set; }
		
		[Inject]
        public IStatController StatController { get; set; }
        
        public Button resumeButton;
        
        public Text objectiveLabel;
        
        public Text plusLabel;
        
        public Image extraEnemiesImage;

        #endregion Setup
        
        
        #region ModalView Implementation

        public override void Setup()
        {
            base.Setup();
            
            ClickAction(resumeButton, Close);
			var rootView = RootView as ExtendedRootView;
            if(rootView != null) {
                // Add a back button for android
                rootView.AddBackButton(resumeButton);
            }
			
			// When Settings are injected they must carry a BattleData, since BattleText is read
			// from it directly.
			if (Defaults != null) {
				objectiveLabel.text = Defaults.battleData.BattleText;
			}	
			
			CheckEquippedCards();
        }
	

        public override void Begin()
        {

            base.Begin();
            
            if(DebugController != null && DebugController.Automation) 
            {
                // Waits one second through WaitForUnscaledTime and then clicks resume, so
                // automated runs get past the modal without input.
                var seqRoutine = new SequenceRoutine();
                seqRoutine.Add(new WaitForUnscaledTime(1f));
                seqRoutine.Add(new LambdaRoutine(() => resumeButton.Click()));
                RunCoroutine(seqRoutine);
            }
        }
        
        #endregion ModalView Implementation
        
        void CheckEquippedCards()
        {
            if (StatController == null) {
                return;
            }
            
            float extraEnemies = StatController.GetStat(CardData.Stat.Type.ExtraEnemies, 0f);
            // A stat of 0.5 shows nothing, while 1 or more shows both the image and the plus
            // label. Neither is hidden here, so below 1 they keep whatever state they already had.
            if (extraEnemies >= 1f) {
                extraEnemiesImage.gameObject.SetActive(true);
                plusLabel.gameObject.SetActive(true);
            }                       
        }
        

        public override IEnumerator AnimateIn()
        {
            yield return gameObject.WaitForAnimateIn();
        }

        public override IEnumerator AnimateOut()
        {
            yield return gameObject.WaitForAnimateOut();
        }
    }
}
