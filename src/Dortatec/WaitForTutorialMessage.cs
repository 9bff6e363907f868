/*
 * Coroutine step that polls a TutorialController on each Step until it returns a message of type T
 * that passes the optional predicate. It then stores that message in Message and completes.
 */
using UnityEngine;
using Dortatec.Battle;
using Dalrovik.Guts;
using Dalrovik.Guts.Messages;
using Dalrovik.Guts.Larva;
using Dalrovik.Platform.Coroutines;
using Dalrovik.Guts.PTree;

namespace Dortatec
{
	public class WaitForTutorialMessage<T> : BasicRoutine where T : Message
    	{
        TutorialController m_tutorialController;
        System.Predicate<T> m_predicate;

        public WaitForTutorialMessage(TutorialController tutorialController, System.Predicate<T> predicate = null)
        {
            m_tutorialController = tutorialController;
            m_predicate = predicate;
        }

        public T Message { get; private set; }
			
        public override void Step()
        {
            if(Done)
            {
                return;
            }

            if(m_tutorialController == null)
            {
                // Without a controller the routine completes at once and Message stays null, so
                // callers must check it.
                state = RoutineState.Completed;
                return;
            }

            var message = m_tutorialController.GetMessage<T>();
            if(message == null)
            {
                return;
            }

            // A rejected message is skipped, and polling continues on the next Step.
            if(m_predicate != null && !m_predicate(message))
            {
                return;
            }

            Message = message;
            state = RoutineState.Completed;
        }
	}
}
