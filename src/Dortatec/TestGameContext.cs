/*
 * Test context that wires the core controllers and goes straight into one battle. InstallBindings
 * creates or fetches the controllers and binds them for injection. Begin then finds the zone whose
 * battle list references battleDataFile and transitions to that zone's multiscene with settings
 * for each battle component. While scenes load, it strips event systems, audio listeners and test
 * spline movers from each new scene root.
 */
using UnityEngine;
using System.Collections.Generic;
using Dalrovik.Guts;
using Dalrovik.Guts.Messages;
using Dalrovik.Guts.MultiScenes;
using Dalrovik.Guts.PTree;
using Dalrovik.Platform.Coroutines;
using Dortatec.Battle;

namespace Dortatec
{
    public class TestGameContext : MessageContext
    {
        public DataSet allData;
        public TextAsset battleDataFile;

        MultiSceneController m_multiSceneController;

        DataController m_dataController;

        PauseController m_pauseController;
        DortatecTime m_dortatecTime;

        #region Methods

        public override void InstallBindings()
        {
            base.InstallBindings();

            Bind<MessageBus>(new MessageBus());

            var coroutines = this.gameObject.AddComponent<Coroutines>();
            // Coroutines run in the FixedUpdate phase here. Battle coroutines therefore advance in
            // step with the physics tick rather than once per rendered frame.
            coroutines.SetPhase(Coroutines.Phase.FixedUpdate);
            Bind<Coroutines>(coroutines);

            m_dataController = this.gameObject.AddComponent<DataController>();
            Bind<DataController>(m_dataController);
            DataController.Settings dataSettings = new DataController.Settings();
            dataSettings.dataset = this.allData;
            Bind<DataController.Settings>(dataSettings);

            StatController stat = this.gameObject.GetOrAddComponent<StatController>();
            Bind<IStatController>(stat);

            // This component is fetched but not added, so it must already be on this object. If it
            // is missing, the field is null and TransitionToBattle returns without doing anything.
            m_multiSceneController = GetComponent<MultiSceneController>();
            Bind<MultiSceneController>(m_multiSceneController);

            m_pauseController = this.gameObject.GetOrAddComponent<PauseController>();
            Bind<PauseController>(m_pauseController);

            m_dortatecTime = this.gameObject.GetOrAddComponent<DortatecTime>();
            Bind<DortatecTime>(m_dortatecTime);
        }

        public override void Setup()
        {
            base.Setup();
            Application.targetFrameRate = 60;
        }

        public override void Begin()
        {
            base.Begin();

            TransitionToBattle();
        }

        #endregion

        /// <summary>
        /// The loaded scene's event systems and audio listeners are destroyed, so only the ones
        /// already present remain and none are duplicated. Event systems are destroyed with their
        /// whole GameObject, while listeners and movers lose only the component.
        /// </summary>
        [Message(MessagePriority.Default)]
        public void OnLoadSceneMessage(LoadSceneMessage message)
        {
            if (message.root != null)
            {
                UnityEngine.EventSystems.EventSystem[] eventSystems = message.root.GetComponentsInChildren<UnityEngine.EventSystems.EventSystem>();
                foreach (var eventSystem in eventSystems)
                {
                    Object.Destroy(eventSystem.gameObject);
                }

                AudioListener[] audioListeners = message.root.GetComponentsInChildren<AudioListener>();
                foreach (var listener in audioListeners)
                {
                    Object.Destroy(listener);
                }

                TestSplineMover[] testMovers = message.root.GetComponentsInChildren<TestSplineMover>();
                foreach (var testMover in testMovers)
                {
                    Object.Destroy(testMover);
                }
            }
        }

        void TransitionToBattle()
        {
            if (battleDataFile == null || m_multiSceneController == null || m_dataController == null)
                return;

            List<ZoneData> allZones = new List<ZoneData>();

            // Collects every ZoneData from the data set. The zones are searched in the order they
            // are returned, and the first battle whose file is the same asset wins.
            m_dataController.GetByType(ref allZones);
            BattleData battleData = null;
            MultiSceneData multiScene = null;
            BattleController.Battle battle = null;
            foreach (var zone in allZones)
            {
                var meta = zone.battles.Find(el => el.battleFile == battleDataFile);
                if (meta != null)
                {
                    battleData = meta.BattleData;
                    multiScene = zone.multiScene;
                    battle = new BattleController.Battle() { battleMetaData = meta, multiScene = multiScene };
                    break;
                }
            }

            if (battleData == null || multiScene == null)
                return;

            // Each controller in the battle multiscene receives its own settings type through this
            // list. All of them share the single parsed BattleData instance, while GameController
            // gets the Battle with its metadata and multiscene.
            List<System.Object> battleSettings = new List<object>();
            BattleContext.Settings settings = new BattleContext.Settings();
            settings.battleData = battleData;
            WinConditionController.Settings winSettings = new WinConditionController.Settings();
            winSettings.battleData = battleData;
            DataControlledSpawner.Settings spawnerSettings = new DataControlledSpawner.Settings();
            spawnerSettings.battleData = battleData;
            Player.Settings playerSettings = new Player.Settings();
            playerSettings.battleData = battleData;
            GameController.Settings gameSettings = new GameController.Settings();
            gameSettings.battle = battle;

            battleSettings.Add(settings);
            battleSettings.Add(winSettings);
            battleSettings.Add(spawnerSettings);
            battleSettings.Add(playerSettings);
            battleSettings.Add(gameSettings);

            m_multiSceneController.TransitionToMultiScene(multiScene, battleSettings);
        }
    }
}
