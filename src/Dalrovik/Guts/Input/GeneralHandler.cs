/*
 * Defines a catch-all input handler that reports each press, hold or release as a
 * TouchedScreenMessage holding the event. InputController tries handlers in ascending Priority and
 * stops at the first true result, so this one gets an event only when no handler sorted before it
 * claimed it.
 */
using UnityEngine;
using Dalrovik.Guts.Input;
using Dalrovik.Guts.Messages;

namespace Dalrovik.Guts.Input {
	public class TouchedScreenMessage : Message {
		public readonly InputEvent inputEvent;

		public TouchedScreenMessage(InputEvent inputEvent) : base() {
			this.inputEvent = inputEvent;
                }
        }

        public class GeneralHandler : IInputHandler {
		public int Priority { get { return (int)InputPriority.General; } }

		//
		// Dependency
		//
		private MessageBus messages = null;

		//
		// Constructors
		//
		public GeneralHandler(MessageBus messages) {
			this.messages = messages;
                }

		public bool Handle(InputEvent inputEvent) {
			// With no bus the event stays unclaimed, and any handler after this one still gets it.
			if (messages == null) {
				return false;
                        }

			bool handled = false;

                        switch(inputEvent.state){
                                case InputState.Press:
                                case InputState.Hold:
                                case InputState.Release:
                                        messages.SendMessage(new TouchedScreenMessage(inputEvent));
					handled = true;
                                    break;

                                // Any other state, such as None, is passed on unclaimed.
                                default:
                                    break;
                        }
               
                        return handled;
               }
        }
}
