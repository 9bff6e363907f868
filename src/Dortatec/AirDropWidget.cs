/*
 * Shows the distance to the air drop on one side of the screen, refreshed every frame from Update.
 * The widget marked right appears only for a signed distance of zero or more, and the left one
 * only for zero or less. Neither appears when there is no drop.
 */
using Dalrovik.Guts;
using UnityEngine;
using UnityEngine.UI;

namespace Dortatec
{
    public class AirDropWidget : MessageBehaviour
    {
        public bool right; // If false, we're going left
        public GameObject container;
        public Text label;

        private string m_baseString;

        public override void Setup()
        {
            base.Setup();

            // The label's authored text is kept as the format string, so it must be captured
            // before Refresh overwrites the label.
            m_baseString = label.text;

            if(isActiveAndEnabled)
            {
                Refresh();
            }
        }

        public void Refresh()
        {
            GetAirDropStateMessage stateMessage = new GetAirDropStateMessage();
            SendMessage(stateMessage);

            float? signedDistance = stateMessage.Distance;

            bool visible = true;

            if(!signedDistance.HasValue)
            {
                visible = false;
            }
            else if(right)
            {
                if(signedDistance.Value < 0.0f)
                {
                    visible = false;
                }
            }
            else // drop to the left
            {
                if(signedDistance.Value > 0.0f)
                {
                    visible = false;
                }
            }

            if(!visible)
            {
                container.SetActive(false);
                return;
            }

            container.SetActive(true);

            float distance = Mathf.Abs(signedDistance.Value);
            // A distance of -12.7 with a base of "{0}" gives "12", which becomes "12m" after the
            // suffix.
            label.text = string.Format(m_baseString, (int)distance);
            label.text += 'm';
        }

        public void Update()
        {
            Refresh();
        }
    }
}
