/*
 * Shows the player's experience level and a progress bar toward the next level. At the level cap
 * it also shows a max-level label, plus a rank-up label when a rank increase is available. It
 * refreshes on setup and on every XP, level and rank change message.
 */
using Dalrovik.Guts;
using Dalrovik.Guts.Larva;
using Dalrovik.Guts.Messages;
using UnityEngine;
using UnityEngine.UI;

namespace Dortatec
{
    public class ExperienceLevelWidget : MessageBehaviour
    {
        #region Injections

        [Inject]
        public ExperienceController ExperienceController { get; set; }
        #endregion Injections

        public Text leveLabel;
        public Slider progressBar;
        public Text maxLevelLabel;
        public Text rankUpLabel;

        public override void Setup()
        {
            base.Setup();
            Refresh();
        }

        [Message]
        public void OnExperienceXpChangedMessage(ExperienceXpChangedMessage Message)
        {
            Refresh();
        }

        [Message]
        public void OnExperienceLevelChangedMessage(ExperienceLevelChangedMessage Message)
        {
            Refresh();    
        }

        [Message]
        public void OnExperienceRankChangedMessage(ExperienceRankChangedMessage Message)
        {
            Refresh();   
        }

        public void Refresh()
        {
            if (ExperienceController == null)
            {
                return;
            }

            progressBar.value = ExperienceController.LevelPercent;

            // Level is zero-based, so level 0 is shown as "1".
            leveLabel.text = (ExperienceController.Level + 1).ToString();
            
            // Hide any max level or rank up indicators until later
            maxLevelLabel.gameObject.SetActive(false);
            // rankUpLabel may be unassigned and is null-checked at each use; maxLevelLabel is used
            // without a check.
            if (rankUpLabel != null)
            {
                rankUpLabel.gameObject.SetActive(false);
            }

            // If we cant' level up any further, display the max level widget
            if (!ExperienceController.CanLevelUp)
            {
                maxLevelLabel.gameObject.SetActive(true);

                // If our rank can increase, then display the RankUp indicator
                if (ExperienceController.CanRankUp && rankUpLabel != null)
                {
                    // The rank-up label shows only together with max level, because both
                    // !CanLevelUp and CanRankUp must hold.
                    rankUpLabel.gameObject.SetActive(true);
                }
            }
        }
    }
}
