/*
 * Sets up the level's shared services: each controller is taken from this GameObject or added to
 * it, then bound so that members marked Inject in other behaviours receive that instance.
 */
using Dalrovik.Guts;
using Dalrovik.Guts.Loading;
using UnityEngine;

namespace Dortatec
{
    public class LevelBridge : MessageContext
    {
        #region MessageContext Implementation
        public override void InstallBindings()
        {
            base.InstallBindings();

            // GetOrAddComponent reuses a component already on the object, so the bridge ends up
            // with one instance of each controller.
            PauseController pauseController = gameObject.GetOrAddComponent<PauseController>();
            Bind<PauseController>(pauseController);

            DortatecTime dortatecTime = gameObject.GetOrAddComponent<DortatecTime>();
            Bind<DortatecTime>(dortatecTime); 

            GameAudioResponder gameAudioResponder = gameObject.GetOrAddComponent<GameAudioResponder>();
            Bind<GameAudioResponder>(gameAudioResponder);

            GameController gameController = gameObject.GetOrAddComponent<GameController>();
            Bind<GameController>(gameController);
        }
        #endregion MessageContext Implementation
    }
}
