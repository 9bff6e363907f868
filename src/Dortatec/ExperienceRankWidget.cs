/*
 * Shows the player's rank as a one-based number with a matching icon, refreshed on setup and on
 * each rank change.
 */
using System.Collections.Generic;
using Dalrovik.Guts;
using Dalrovik.Guts.Larva;
using Dalrovik.Guts.Messages;
using UnityEngine;
using UnityEngine.UI;

namespace Dortatec
{
    public class ExperienceRankWidget : MessageBehaviour
    {
        #region Injections

        [Inject]
        public ExperienceController ExperienceController { get; set; }
        #endregion Injections

        public Image rankIcon;
        public Text rankLabel;

        public List<Sprite> rankSprites = new List<Sprite>();

        public override void Setup()
        {
            base.Setup();
            Refresh();
        }

        [Message]
        public void OnExperienceRankChangedMessage(ExperienceRankChangedMessage Message)
        {
            Refresh();
        }

        public void Refresh()
        {
            if(ExperienceController == null)
            {
                return;
            }

            int rank = ExperienceController.Rank;

            if(rankSprites.Count > 0)
            {
                // Out-of-range ranks reuse the nearest end: rank 7 with five sprites shows sprite
                // 4, and a negative rank shows sprite 0. An empty list leaves the icon unchanged.
                int index = Mathf.Clamp(rank, 0, rankSprites.Count - 1);

                rankIcon.sprite = rankSprites[index];
            }

            // Rank is zero-based, so rank 0 reads "1".
            rankLabel.text = (rank + 1).ToString();
        }
    }
}
