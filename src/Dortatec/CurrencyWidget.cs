/*
 * Shows one currency balance in a UI Text and keeps it current. Setup caches the energy defaults
 * from the DataController's DefaultData and then draws once. Each CurrencyChangedMessage redraws
 * through the same Refresh.
 */
using UnityEngine;
using UnityEngine.UI;

using Dalrovik.Guts;
using Dalrovik.Guts.Messages;
using Dalrovik.Guts.Larva;

namespace Dortatec
{
	public class CurrencyWidget : MessageBehaviour
    {
        /// <summary>
        /// Stays null when the DataController or its DefaultData is missing; Refresh then shows
        /// energy without a maximum.
        /// </summary>
        DefaultData.CurrencyController m_defaults = null;

        public CurrencyType currencyType;
        public Text label=null;

        [Inject] public CurrencyController CurrencyController { get; set; }
        [Inject] public DataController DataController { get; set; }

        public override void Setup()
        {
            base.Setup();

            if( DataController != null )
            {
                DefaultData defaultData = DataController.GetByType<DefaultData>();
                if( defaultData != null )
                {
                    m_defaults = defaultData.currencyController;
                }
            }

            Refresh();
        }

        [Message(MessagePriority.Default)]
        public void OnCurrencyChangedMessage(CurrencyChangedMessage message)
        {
            Refresh();
        }

        public void Refresh()
        {
            //fail fast.
            if( CurrencyController == null || label == null )
            {
                return;
            }

            //hardcoded infinity?
            if( currencyType == CurrencyType.Energy && CurrencyController.InfiniteEnergy )
            {
                label.text = "Unlimited";
                return;
            }

            //figure out the units to show.
            ulong amount = CurrencyController.Currency.GetAmount(currencyType);
            // Energy with known defaults shows the amount over the maximum, e.g. amount 3 and
            // MaxEnergy 5 give "3/5". Other currencies, and energy without defaults, show the bare
            // amount.
            if( currencyType == CurrencyType.Energy && !CurrencyController.InfiniteEnergy && m_defaults != null)
            {
                ulong max = m_defaults.MaxEnergy;
                label.text = string.Format("{0}/{1}", amount, max);
            }
            else
            {
                label.text = string.Format("{0}", amount);
            }
        }
    }
}
