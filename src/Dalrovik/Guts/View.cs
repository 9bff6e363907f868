/*
 * Makes View a MessageContext that adds nothing beyond its base class.
 */
using UnityEngine;
using UnityEngine.UI;
using Dalrovik.Guts.Messages;
using Dalrovik.Platform.Coroutines;

namespace Dalrovik.Guts {
	public class View : MessageContext {
		public View() : base() { }
        }
}
