/*
 * Base for modal flows that pauses the game while the subclass's Show coroutine runs. Setup clears
 * Done and loads ModalData. Run increments the pause counter, waits on Show, decrements the
 * counter, marks the flow Done and removes it from the message bus.
 */
using System.Collections;

using Dalrovik.Guts;
using Dalrovik.Guts.Larva;
using Dalrovik.Guts.Messages;
using Dalrovik.Guts.PTree;

namespace Dortatec
{
    // Extend Flow from my game, provides some extra niceties
    public abstract class ExtendedFlow : Flow
    {
		
		#region Setup

		ModalData modals;

		[Inject]
		public DataController DataController { get; set; }

		[Inject]
        public PauseController PauseController { get; set; }

        public bool Done { get; private set; }

        public ModalData Modals
        {
            get
            {
                return modals;
            }
        }

        #endregion Setup

        
        #region Controller Implementation

        public override void Setup()
        {
            base.Setup();
			
			Done = false;
			
            if (DataController != null) {
                modals = DataController.GetByType<ModalData>();
            }
            
            // Falls back to an empty ModalData when DataController is missing or has none, so
            // Modals is non-null after Setup.
            if (modals == null) {
				modals = new ModalData();
			}	
		}

        public override IEnumerator Run()
        {
            if(PauseController != null)
            {
                // The Increment here and the Decrement after Show bracket the flow, so each run
                // adds one and removes one.
                PauseController.Increment();
            }
            
            yield return Show();
            
            if(PauseController != null)
            {
                PauseController.Decrement();
            }
            
            Done = true;

            // The bus holds every flow it has registered, so the finished flow leaves it here.
            if(Messages != null)
            {
                Messages.Remove(this);
            }
        }

        #endregion Controller Implementation
        
        
        // Methods

        public abstract IEnumerator Show();
        
        protected ExtendedFlow() 
        {
		}
    }
}
