/*
 * Fills a container with one AbilityButton per ability in the activatable state and assigns each
 * button its card. Setup empties the container and then builds it. Refresh builds only into an
 * empty container, so later change messages leave the set of buttons as it is and each button
 * updates itself.
 */
using Dalrovik.Guts.Messages;
using Dalrovik.Guts.Larva;
using Dalrovik.Guts;

namespace Dortatec
{
    public class AbilityButtonsWidget : MessageBehaviour
    {
        public AbilityButton abilityButtonPrefab;
        public UnityEngine.GameObject content;

        public override void Setup()
        {
            base.Setup();

            if (content != null)
            {
                content.transform.DestroyAllChildren();
            }

            Refresh();
        }

        [Message]
        public void OnActivatableChangedMessage(ActivatableChangedMessage message)
        {
            Refresh();
        }

        #region Refresh
        public void Refresh()
        {
            // Any existing child stops the build. Three abilities produce three buttons once, and
            // a later refresh with four abilities still shows three until Setup runs again.
            if (content.transform.childCount > 0 || abilityButtonPrefab == null)
            {
                return;
            }

            var activatableMessage = new GetActivatableStateMessage();
            SendMessage(activatableMessage);

            var activatable = activatableMessage.State;

            foreach (var ability in activatable.abilities)
            {
                UnityEngine.GameObject abilityGameObject = abilityButtonPrefab.gameObject.InstantiatePrefab(content.transform);
                if (abilityGameObject == null)
                {
                    continue;
                }
                AbilityButton ab = abilityGameObject.GetComponent<AbilityButton>();
                if (ab == null)
                {
                    continue;
                }
                ab.Card = ability.card;
            }
        }
        #endregion
    }
}
