/*
 * Pause modal that shows the battle objective and offers resume, quit, and music and sound-effect
 * volume sliders. Resume closes the modal, and quit starts a QuitFlow whose quit callback closes
 * this view. Slider changes go straight to AudioController, and the in and out animations wait on
 * Animator state names set in the inspector.
 */
using UnityEngine.UI;
using Dalrovik.Guts;
using Dalrovik.Guts.Larva;
using Dortatec.Battle;

namespace Dortatec
{
    public class PauseView : ModalView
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
        public AudioController AudioController { get; set; }
        
        public Button resumeButton;

        public Button quitButton;
        
        public Text objectiveLabel;
        
        public Slider musicSlider;
        
        public Slider SFXSlider;
        
        public string animateInState;
        public string AnimateOutState;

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
            ClickAction(quitButton, () => {
                var settings = new QuitFlow.Settings();
                settings.quitCallback = () => {
                    Close();
                };
                // Runs QuitFlow from the root view; this view closes through quitCallback when
                // QuitFlow invokes it.
                Flow.Run<QuitFlow>(GetRoot(), settings);
            });
            
            if (Defaults != null) {
				objectiveLabel.text = Defaults.battleData.BattleText;
			}
            
            musicSlider.onValueChanged.AddListener(MusicSliderChanged);
            SFXSlider.onValueChanged.AddListener(SFXSliderChanged);
            
            // The listeners are added first, so assigning the stored volumes raises onValueChanged
            // when they differ from the slider value and writes the same values back to
            // AudioController.
            if (AudioController != null) {
                musicSlider.value = AudioController.MusicVolume;
                SFXSlider.value = AudioController.SoundVolume;
            }
        }

        public override System.Collections.IEnumerator AnimateIn()
        {
            yield return gameObject.WaitForState (animateInState);
        }

        public override System.Collections.IEnumerator AnimateOut()
        {
            // Waits to enter the out state and then to leave it, so AnimateOut ends only after
            // that state has finished.
            yield return gameObject.WaitForState (AnimateOutState);
            yield return gameObject.WaitForStateExit (AnimateOutState);
        }
        
        #endregion ModalView Implementation
        
        
        // Methods
        
        void MusicSliderChanged(float value) 
		{
			UnityEngine.Debug.Log("SFXSliderChanged");
            // Without an AudioController the slider moves but no volume changes.
            if( AudioController != null) {
                AudioController.MusicVolume = value;
            }
        }
        
        void SFXSliderChanged(float value) 
		{
			UnityEngine.Debug.Log("SFXSliderChanged");
            if( AudioController != null) {
                AudioController.SoundVolume = value;
            }
        }
    }
}
