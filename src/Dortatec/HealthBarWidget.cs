/*
 * Keeps one active heart icon per hit point in a container, refreshed on setup and on each scoring
 * change. A refresh reuses existing children first, switching them on or off as needed. It
 * instantiates the prefab only for the hearts that are still missing.
 */
using Dalrovik.Guts;
using Dalrovik.Guts.Messages;
using UnityEngine;

namespace Dortatec
{
    public class HealthBarWidget : MessageBehaviour
    {
        public GameObject heartIconPrefab;
        public GameObject content;

        /// <summary>
        /// Starts at -1 so the first refresh runs even when hp is 0.
        /// </summary>
        private int m_activeHeartCount = -1;

        public override void Setup()
        {
            base.Setup();
            Refresh();
        }

        [Message]
        public void OnScoringChangedMessage(ScoringChangedMessage message)
        {
            Refresh();
        }

        public void Refresh()
        {
            if (content == null)
            {
                return;
            }

            GetScoreStateMessage msg = new GetScoreStateMessage();
            SendMessage(msg);
            int neededHeartCount = msg.State.hp;

            // When hp is unchanged, the walk over the children is skipped.
            if (neededHeartCount == m_activeHeartCount)
            {
                return;
            }

            // first count how many hearts are actually active (i.e. we don't want to make any assumptions)
            m_activeHeartCount = 0;
            // Counts active children in order, turning off any beyond the needed count and turning
            // on inactive ones while short. With five active children and 3 hp, children 3 and 4
            // are turned off.
            for (int i = 0, count = content.transform.childCount; i < count; ++i)
            {
                GameObject child = content.transform.GetChild(i).gameObject;

                bool isActive = child.activeSelf;
                if (isActive)
                {
                    m_activeHeartCount++;
                }

                if (m_activeHeartCount > neededHeartCount)
                {
                    child.SetActive(false);
                    m_activeHeartCount--;
                }
                else if (m_activeHeartCount < neededHeartCount)
                {
                    if (!isActive)
                    {
                        child.SetActive(true);
                        m_activeHeartCount++;
                    }
                }
            }

            if (m_activeHeartCount == neededHeartCount)
            {
                return;
            }

            // With two children and 4 hp the loop ends at 2, so two more hearts are instantiated.
            int heartsToDisplay = neededHeartCount - m_activeHeartCount;

            if (heartsToDisplay <= 0)
            {
                Debug.LogError("HealthBarWidget::Refresh(): Hearts to display is negative.", gameObject);
                return;
            }

            for (int i = 0; i < heartsToDisplay; ++i)
            {
                heartIconPrefab.gameObject.InstantiatePrefab(content.transform);
                m_activeHeartCount++;
            }
        }
    }
}
