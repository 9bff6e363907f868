/*
 * A currency button that buys one more card slot. Setup assigns the inherited Condition,
 * CompleteAction and CannotAffordCallback to this class's handlers, then Refresh copies the slot
 * cost from the injected CardController. Card-limit and card-acquired messages repeat that
 * refresh. A completed purchase calls IncreaseCardLimit and sends a BoughtSomethingMessage with
 * the cost.
 */
using UnityEngine;
using Dalrovik.Guts;
using Dalrovik.Guts.Larva;
using Dalrovik.Guts.Messages;
using Dortatec;


namespace Dortatec
{
    public class PurchaseCardSlotWidget : CurrencyButtonWidget
    {
        [Inject]
        public  CardController  CardController { get; set; }
        [Inject]
        public  RootView        RootView { get; set; }
        

        public PurchaseCardSlotWidget()
        {   
        }

        public override void Setup()
        {
            base.Setup();

            Condition = PurchaseCondition;
            CompleteAction = PurchaseClicked;
            CannotAffordCallback = CannotAfford;
                                                
            // Runs once here so that Cost is set before any message arrives.
            Refresh();
        }

        [Message(MessagePriority.Default)]
        public void OnCardLimitChangedMessage(CardLimitChangedMessage message)
        {
            Refresh();
        }
        
        [Message(MessagePriority.Default)]
        public void OnCardAcquiredMessage(CardAcquiredMessage message)
        {
            Refresh();
        }
        

        // Refreshes everything
        public override void Refresh()
        {
            base.Refresh();
          
            // Without an injected CardController, Cost keeps whatever value it already had.
            if(CardController != null)
            {
                Cost = CardController.SlotCost;
            }
        }
        
        /// <summary>
        /// Returns false when no CardController is injected or the slot limit is at its maximum.
        /// </summary>
        private bool PurchaseCondition( bool showDialog)
        {
            if(CardController == null)
            {
                return false;
            }
            if(CardController.AtSlotLimitMax)
            {
                return false;
            }
             
            return true;
        }
        
        private void PurchaseClicked(Currency cost)
        {
            Debug.Log("PurchaseCardSlotWidget::PurchaseClicked");
            
            // A missing controller makes the click a no-op, so no message is sent.
            if(CardController == null)
                return;
            
            CardController.IncreaseCardLimit();
            
            BoughtSomethingMessage message = new BoughtSomethingMessage("Buy Slot", cost);
            SendMessage(message);
        }
        
        
        void CannotAfford(Currency cost)
        {
            // Opens NotEnoughCurrencyFlow on the injected RootView with a fixed message and the
            // cost that could not be paid.
            NotEnoughCurrencyFlow.Settings settings = new NotEnoughCurrencyFlow.Settings();
            
            settings.message = "YOU DO NOT HAVE ENOUGH ??? TO BUY ANOTHER SLOT RIGHT NOW.";
            settings.currency = cost;
            
            Flow.Run<NotEnoughCurrencyFlow>(RootView, settings);
        }

        
    }
}
