/*
 * Sets up a test scene's bindings and spawns a player. InstallBindings adds or finds the needed
 * components on this GameObject and binds them, including a DataController settings object
 * carrying allData and the local StatController stub as IStatController. Begin then runs
 * LoadPlayer, which instantiates the assigned player prefab under this transform, files it into
 * the Friendlies folder through the injected FolderManager property, and binds the new Player.
 */
using UnityEngine;
using Dalrovik.Guts;
using Dalrovik.Guts.Messages;
using Dalrovik.Platform.Coroutines;

namespace Dortatec.Tests.Art
{
    public class AnimationTestContext : MessageContext
    {
        public DataSet allData = null;

        [Dalrovik.Guts.Larva.Inject] public FolderManager FolderManager { get; set; }

        public Player player;

        public override void InstallBindings()
        {
            base.InstallBindings();

            // Coroutines - 2
            Coroutines coroutines = gameObject.AddComponent<Coroutines>();
            Bind<Coroutines>(coroutines);

            // Messages
            Bind<MessageBus>(new MessageBus());

            // Data (API)
            DataController dataController = gameObject.AddComponent<DataController>();
            Bind<DataController>(dataController);
            
            DataController.Settings dataSettings = new DataController.Settings();
            dataSettings.dataset = allData;
            Bind<DataController.Settings>(dataSettings);

            FolderManager folderManager = gameObject.GetOrAddComponent<FolderManager>();
            Bind<FolderManager>(folderManager);

            // Joes
            StatController statController = gameObject.GetOrAddComponent<StatController>();
            // Bound under the interface, so consumers asking for IStatController receive this
            // stub.
            Bind<IStatController>(statController);

            PauseController pauseController = gameObject.GetOrAddComponent<PauseController>();
            Bind<PauseController>(pauseController);

            DortatecTime dortatecTime = gameObject.GetOrAddComponent<DortatecTime>();
            Bind<DortatecTime>(dortatecTime);
        }

        public override void Begin()
        {
            base.Begin();

            LoadPlayer();
        }

        private void LoadPlayer()
        {
            if (player == null)
            {
                Debug.LogError("No player specified!", this);
                return;
            }

            GameObject playerResource = player.gameObject.InstantiatePrefab(transform);
            if (playerResource == null)
            {
                Debug.LogError("Player \"" + player.name + "\" could not be loaded!", player);
                return;
            }

            FolderManager.Folder(playerResource, Folder.Friendlies);
            Bind<Player>(playerResource.GetComponent<Player>());
        }

        /// <summary>
        /// Stub stat provider that returns fixed values, 3 health and 5 attack range, and passes
        /// base stat and currency values through unchanged.
        /// </summary>
        public class StatController : MessageContext, IStatController
        {
            public int Health
            {
                get
                {
                    return 3;
                }
            }

            public float AttackRange
            {
                get
                {
                    return 5f;
                }
            }

            public float GetStat(CardData.Stat.Type statType, float baseValue)
            {
                return baseValue;
            }

            public Currency GetCurrencyStat(Currency baseCurrency)
            {
                return baseCurrency;
            }
        }
    }
}
