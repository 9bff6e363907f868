/*
 * Drives one ability button. Each refresh sends a message for the activatable state and finds the
 * entry whose card matches this button's card. It binds the click to that entry's activate action
 * and enables the button only while the ability is off cooldown. An optional slider mirrors the
 * cooldown.
 */
using Dalrovik.Guts.Messages;
using UnityEngine;
using UnityEngine.UI;

namespace Dortatec
{
    public class AbilityButton : CardSelectionWidget
    {
        public Slider cooldownBar;

        [Message]
        public void OnActivatableChangedMessage(ActivatableChangedMessage message)
        {
            Refresh();
        }

        public override void Refresh()
        {
            base.Refresh();

            if (Card == null || !(Card.cardData is AbilityCardData))
            {
                m_button.interactable = false;
                return;
            }

            GetActivatableStateMessage msg = new GetActivatableStateMessage();
            SendMessage(msg);

            var abilities = msg.State.abilities;
            var abilityState = abilities.Find(a => a.card == Card);

            if (abilityState == null)
            {
                m_button.interactable = false;
                return;
            }

            m_button.interactable = true;

            // Cleared first so that repeated refreshes replace the handler instead of stacking
            // another one each time.
            OnClick.RemoveAllListeners();
            if (abilityState.activateAction != null)
            {
                OnClick.AddListener(delegate { abilityState.activateAction(); });
            }

            // Only an exact zero enables the button; a cooldown of 0.3, for example, leaves it
            // disabled with the bar at 0.3.
            m_button.interactable = abilityState.cooldownPercent == 0 ? true : false;

            if (cooldownBar != null)
            {
                cooldownBar.value = abilityState.cooldownPercent;
            }
        }
    }    
}
