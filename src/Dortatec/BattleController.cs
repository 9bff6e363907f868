/*
 * Builds the runtime map of zones and battles from ZoneData assets and keeps it in step with saved
 * battle progress. The persisted Userdata.Battles holds the real state: methods write scores, lock
 * flags, depths and seen flags there first, then call UpdateZones or UpdateBattles to copy those
 * values onto the runtime Zone and Battle objects. Setup picks the userdata and calls LoadBattles,
 * which has to happen before any query because the lists stay empty until then. CompleteBattle
 * drives progression: it records the score, unlocks follow-up nodes, advances the zone depth,
 * chooses the next battle, saves and broadcasts BattleCompletedMessage.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Dalrovik.Guts;
using Dalrovik.Guts.Larva;
using Dalrovik.Guts.Messages;
using Dortatec.Battle;

namespace Dortatec
{
    public class BattleController : MessageBehaviour
    {
        #region Properties
        
        [Inject]
        public UserdataController UserdataController { get; set; }
        
        [Inject]
        public DataController DataController { get; set; }
        
        public List<Zone> Zones { get { return m_zones; } }
        public List<Battle> Battles { get { return m_battles; } }
        
        /// <summary>
        /// The selected battle; the setter persists its key to userdata and broadcasts
        /// CurrentBattleChangedMessage.
        /// </summary>
        public Battle CurrentBattle
        {
            get
            {
                return m_currentBattle;
            }
            set
            {
                // Assigning the current value or a locked battle is silently ignored, so callers
                // must unlock a battle before selecting it.
                if(m_currentBattle == value)
                    return;
                
                if(value != null && value.locked)
                    return;
                
                m_currentBattle = value;
                if(m_currentBattle != null)
                {
                    // Persisting the key lets LoadBattles restore the selection next session; null
                    // is stored as an empty string, which LoadBattles treats as no saved
                    // selection.
                    m_userdata.currentBattle = m_currentBattle.Key;
                }
                else
                {
                    m_userdata.currentBattle = string.Empty;
                }
                SendMessage(new CurrentBattleChangedMessage(m_currentBattle));
            }
        }
        
        #endregion
        
        #region Classes
        
        /// <summary>
        /// Runtime view of one battle node: static metadata from ZoneData plus score, completed and
        /// locked flags copied from userdata.
        /// </summary>
        public class Battle
        {
            public Zone zone;
            public ZoneData.BattleMetaData battleMetaData;
            public MultiSceneData multiScene;
            public int score;
            public bool completed;
            public bool locked;
            
            public string Key
            {
                get
                {
                    // Key is null when there is no metadata; LoadBattles and UpdateBattles check
                    // for null before using it to look up userdata.
                    if(battleMetaData == null)
                        return null;
                    return battleMetaData.Key;
                }
            }
        }
        
        /// <summary>
        /// Runtime view of a zone; depth, furthestDepth and seen are refreshed from userdata by
        /// UpdateZones, and battles keeps the order they had in the ZoneData asset.
        /// </summary>
        public class Zone
        {
            public Dortatec.Battle.Zone zone;
            public int depth;
            public int furthestDepth;
            public bool seen;
            
            public List<Battle> battles = new List<Battle>();
            
            /// <summary>
            /// The zone's name doubles as its key in the userdata zones dictionary.
            /// </summary>
            public string Key { get { return zone.ToString(); } }
        }
        
        /// <summary>
        /// Input to CompleteBattle: the finished battle and its score state, whose total score and
        /// reward currency drive progression.
        /// </summary>
        public class Completion
        {
            public Battle battle;
            public ScoreController.BattleCompleteScoreState scoreState;
        }
        
        #endregion
        
        #region Members
        
        private Battle m_currentBattle;
        private List<Zone> m_zones = new List<Zone>();
        private List<Battle> m_battles = new List<Battle>();
        /// <summary>
        /// Persisted battle and zone progress; every change goes here first and is then copied onto
        /// the runtime objects.
        /// </summary>
        private Userdata.Battles m_userdata;
        
        #endregion
        
        // Use this for initialization
        public override void Setup()
        {
            base.Setup();
            // Without saved data a fresh Userdata.Battles is used, so loading still works but
            // starts with no progress.
            if(UserdataController != null && UserdataController.TheUserdata != null && UserdataController.TheUserdata.battles != null)
            {
            	m_userdata = UserdataController.TheUserdata.battles;
            }
            else
            {
                m_userdata = new Userdata.Battles();
            }
            LoadBattles();
        }

        /// <summary>
        /// Queries for an unknown zone return 0, and the node queries below return -1 or false.
        /// </summary>
        public int GetCurrentDepthForZone(Dortatec.Battle.Zone zone)
        {
            Zone z = m_zones.Find(x => x.zone == zone);
            if(z == null)
                return 0;
            
            return z.depth;
        }
        
        public int GetFurthestDepthForZone(Dortatec.Battle.Zone zone)
        {
            Zone z = m_zones.Find(x => x.zone == zone);
            if(z == null)
                return 0;
           
            return z.furthestDepth;
        }

        /// <summary>
        /// Counts the unlocked battles in the zone, at any depth.
        /// </summary>
        public int GetActiveNodesInZoneCount(Dortatec.Battle.Zone zone)
        {
            Zone z = m_zones.Find(x => x.zone == zone);
            if(z == null)
                return 0;
            
            int count = 0;
            foreach(Battle battle in z.battles)
            {
                if(battle.locked)
                    continue;
                
                count++;
            }
            
            return count;
        }
        
        /// <summary>
        /// Scans the zone's battles from the end of its list and returns the node of the first
        /// unlocked battle at the zone's current depth, or -1 when none qualifies.
        /// </summary>
        public int GetFurthestNodeInZone(Dortatec.Battle.Zone zone)
        {
            Zone z = m_zones.Find(x => x.zone == zone);
            if(z == null)
                return -1;
            
            foreach(Battle battle in z.battles.AsEnumerable().Reverse())
            {
                if(battle.locked)
                    continue;
                
                if(battle.battleMetaData.depth != z.depth)
                    continue;
                
                return battle.battleMetaData.node;
            }
            
            return -1;
        }
        
        /// <summary>
        /// Same scan as GetFurthestNodeInZone, but selects the battle found; since only unlocked
        /// battles are picked, the CurrentBattle setter accepts it.
        /// </summary>
        public bool SelectFurthestNodeInZone(Dortatec.Battle.Zone zone)
        {
            Zone z = m_zones.Find(x => x.zone == zone);
            if(z == null)
                return false;
            
            foreach(Battle battle in z.battles.AsEnumerable().Reverse())
            {
                if(battle.locked)
                    continue;
                
                if(battle.battleMetaData.depth != z.depth)
                    continue;
                
                CurrentBattle = battle;
                return true;
            }
            return false;
        }
        
        /// <summary>
        /// Moves the zone's depth by delta, clamped to 0 through furthestDepth; with depth 2 and
        /// furthestDepth 3, a delta of +5 gives 3 and -1 gives 1. Returns false when clamping
        /// leaves the depth unchanged.
        /// </summary>
        public bool ChangeDepthForZone(Dortatec.Battle.Zone zone, int delta)
        {
            Zone z = m_zones.Find(x => x.zone == zone);
            if(z == null)
                return false;
            
            int currentDepth = z.depth;
            int newDepth = currentDepth + delta;
            
            newDepth = Mathf.Clamp(newDepth, 0, z.furthestDepth);
            if(currentDepth == newDepth)
                return false;
            
            string zoneKey = z.Key;
            // Creates the zone's userdata entry on demand so the new depth can be stored.
            if (!m_userdata.zones.ContainsKey(zoneKey))
            {
                m_userdata.zones[zoneKey] = new Userdata.Zone();
            }
            Userdata.Zone uz = m_userdata.zones[zoneKey];
            
            uz.depth = newDepth;
            
            // The runtime depth is refreshed before SelectFurthestNodeInZone runs, because that
            // method filters on the zone's depth.
            UpdateZones();
            
            SelectFurthestNodeInZone(zone);
            
            return true;
        }
        
        /// <summary>
        /// Falls back to the zone's name whenever the data controller, default data or a matching
        /// display name entry is missing.
        /// </summary>
        public string GetZoneDisplayName(Dortatec.Battle.Zone zone)
        {
            string displayName = zone.ToString();
            if(DataController == null)
                return displayName;
            
            DefaultData defaultData = DataController.GetByType<DefaultData>();
            if(defaultData == null)
                return displayName;
            
            DefaultData.UIStrings.ZoneDisplayName zdn = defaultData.uiStrings.zoneDisplayNames.Find(z => z.zone == zone);
            if(zdn == null)
                return displayName;
            return zdn.displayName;
        }


        /// <summary>
        /// Checks both the runtime flag and the stored flag so that repeated calls write nothing
        /// and skip the refresh.
        /// </summary>
        public void MarkZoneAsSeen(Dortatec.Battle.Zone zone)
        {
            Zone z = m_zones.Find(x => x.zone == zone);
            if(z == null)
                return;
            if(z.seen)
                return;
            
            string zoneKey = z.Key;
            if (!m_userdata.zones.ContainsKey(zoneKey))
            {
                m_userdata.zones[zoneKey] = new Userdata.Zone();
            }
            Userdata.Zone uz = m_userdata.zones[zoneKey];
            if(uz.seen)
                return;
                
            uz.seen = true;
            UpdateZones();
        }
        
        public bool HasZoneBeenSeen(Dortatec.Battle.Zone zone)
        {
            Zone z = m_zones.Find(x => x.zone == zone);
            if(z == null)
                return false;
            return z.seen;
        }
        
        #region Battle Loading
        
        /// <summary>
        /// Orders ZoneData by zone value so zones are built and listed in that order.
        /// </summary>
        private int SortZones(ZoneData x, ZoneData y)
        {
            return x.zone.CompareTo(y.zone);
        }
        
        /// <summary>
        /// Orders battles by zone, then depth, then node; LoadBattles relies on this to treat
        /// m_battles[0] as the first battle of the game.
        /// </summary>
        private int SortBattles(Battle x, Battle y)
        {
            ZoneData.BattleMetaData xMeta = x.battleMetaData;
            ZoneData.BattleMetaData yMeta = y.battleMetaData;

            int zc = xMeta.zone.CompareTo(yMeta.zone);
            if(zc != 0)
                return zc;
            
            int dc = xMeta.depth.CompareTo(yMeta.depth);
            if(dc != 0)
                return dc;
            
            return xMeta.node.CompareTo(yMeta.node);
        }
        
        /// <summary>
        /// Builds one Zone per ZoneData and one Battle per metadata entry, adding each battle to
        /// both the flat list and its zone. It then applies saved state and restores or chooses the
        /// current battle. Nothing is loaded when there is no data controller.
        /// </summary>
        private void LoadBattles()
        {
            if(DataController == null)
                return;
            
            List<ZoneData> zones = new List<ZoneData>();
            DataController.GetByType<ZoneData>(ref zones);
            
            zones.Sort(SortZones);
            
            for(int i = 0, l = zones.Count; i < l; i++)
            {
                ZoneData z = zones[i];
                
                Zone zone = new Zone();
                zone.zone = z.zone;
                
                zone.depth = 0;
                zone.furthestDepth = 0;
                zone.seen = false;
                
                foreach(ZoneData.BattleMetaData bmd in z.battles)
                {
                    Battle b = new Battle();
                    b.zone = zone;
                    b.battleMetaData = bmd;
                    b.multiScene = z.multiScene;
                    
                    string battleKey = b.Key;
                    // A saved score above 0 marks the battle completed; a saved entry with a score
                    // of 0 leaves completed false.
                    if (battleKey != null && m_userdata.battles.ContainsKey(battleKey))
                    {
                        Userdata.Battle ub = m_userdata.battles[battleKey];
                        
                        b.score = ub.score;
                        if (b.score > 0)
                        {
                            b.completed = true;
                        }
                    }
                    
                    m_battles.Add(b);
                    zone.battles.Add(b);
                }
                
                m_zones.Add(zone);
            }

            // Only the flat list is sorted; each zone's own list keeps the asset order.
            m_battles.Sort(SortBattles);

            UpdateZones();
            // UpdateBattles locks every battle without a saved entry, so on a first run all
            // battles start locked.
            UpdateBattles();

            if(!string.IsNullOrEmpty(m_userdata.currentBattle))
            {
                // If the saved key no longer matches a battle, or that battle is locked, the
                // setter leaves CurrentBattle null and the fallback below runs.
                CurrentBattle = m_battles.Find(b => b.Key == m_userdata.currentBattle);
            }

            // Unlocks the first sorted battle in userdata, refreshes the lock flags so the setter
            // will accept it, selects it and marks its zone as seen.
            if(CurrentBattle == null && m_battles.Count > 0)
            {
                Battle firstBattle = m_battles[0];
                
                Userdata.Battle battleUserdata = GetBattleUserdata(firstBattle);
                battleUserdata.locked = false;

                UpdateBattles();

                CurrentBattle = firstBattle;
                MarkZoneAsSeen(firstBattle.zone.zone);
            }
        }
        
        /// <summary>
        /// Copies saved lock flags onto every battle; a battle with no key or no saved entry is
        /// locked.
        /// </summary>
        private void UpdateBattles()
        {
            foreach(Battle b in m_battles)
            {
                string key = b.Key;
                if (key != null && m_userdata.battles.ContainsKey(key))
                {
                    Userdata.Battle ub = m_userdata.battles[key];
                    b.locked = ub.locked;
                }
                else
                {
                    b.locked = true;
                }
            }
        }
        
        /// <summary>
        /// Zones without a saved entry keep their current values, which start at depth 0,
        /// furthestDepth 0 and not seen.
        /// </summary>
        private void UpdateZones()
        {
            foreach(Zone z in m_zones)
            {
                string zoneKey = z.Key;
                if (m_userdata.zones.ContainsKey(zoneKey))
                {
                    Userdata.Zone uz = m_userdata.zones[zoneKey];
                    z.depth = uz.depth;
                    z.furthestDepth = uz.furthestDepth;
                    z.seen = uz.seen;
                }
            }
        }
        
        #endregion

        /// <summary>
        /// Records a finished battle and advances progression; returns false without changes when
        /// the completion, its battle or its metadata is missing.
        /// </summary>
        public bool CompleteBattle(Completion completion)
        {
            if(completion == null || 
               completion.battle == null || 
               completion.battle.battleMetaData == null)
                return false;
            
            Battle battle = completion.battle;
            Userdata.Battle battleUserdata = GetBattleUserdata(battle);
                
            int newScore = completion.scoreState.TotalScore;
            
            // Keeps the best score: an old 500 with a new 300 stays 500. The runtime score is only
            // raised together with the stored one.
            if (newScore > battleUserdata.score)
            {
                battle.score = newScore;
                battleUserdata.score = newScore;
            }
            
            battle.completed = true;
            
            // Earning any epic key locks the battle in both places; UnlockBattles then skips it
            // because it is both completed and locked.
            if(completion.scoreState.rewardCurrency.GetAmount(CurrencyType.EpicKey) > 0)
            {
                battle.locked = true;
                battleUserdata.locked = true;
            }
            
            // Order matters: UnlockBattles refreshes lock flags so the CurrentBattle setter will
            // accept the next node. MoveToNextDepth refreshes the zone depth, which
            // SelectFurthestNodeInZone filters on.
            UnlockBattles(completion);
            
            MoveToNextDepth(completion);
            SelectNextBattle(completion);
                
            UpdateZones();
            UpdateBattles();
            
            if (UserdataController != null)
            {
                UserdataController.Save();
            }

            SendMessage(new BattleCompletedMessage(completion.battle, completion.scoreState));
            
            return true;
        }
        
        /// <summary>
        /// Returns the stored entry for a battle, creating an empty one first if the key is absent.
        /// </summary>
        private Userdata.Battle GetBattleUserdata(Battle battle)
        {
            string battleKey = battle.Key;
            if (!m_userdata.battles.ContainsKey(battleKey))
            {
                m_userdata.battles[battleKey] = new Userdata.Battle();
            }
            return m_userdata.battles[battleKey];
        }
        
        private void UnlockBattles(Completion completion)
        {
            if(completion == null || completion.battle == null || completion.battle.battleMetaData == null)
                return;
            BattleData battleData = completion.battle.battleMetaData.BattleData;
            OnCompletion onCompletion = battleData.OnCompletion;
            
            if(onCompletion == null || onCompletion.UnlockNodes == null || onCompletion.UnlockNodes.Count == 0)
                return;
            
            // Each node is matched by zone, depth and node number; nodes with no match are logged
            // and skipped.
            foreach(NodeData node in onCompletion.UnlockNodes)
            {
                Battle unlockBattle = m_battles.Find(x => x.zone.zone == node.Zone && x.battleMetaData.depth == node.Depth && x.battleMetaData.node == node.Node);
                if(unlockBattle == null)
                {
                    Debug.LogWarning(string.Format("BattleController::UnlockBattles: Could not find battle: {0}-{1}-{2}", node.Zone.ToString(), node.Depth, node.Node));
                    continue;
                }
                
                // A completed and locked battle, such as one locked by an epic key reward, stays
                // locked.
                if(unlockBattle.completed && unlockBattle.locked)
                    continue;
                
                Userdata.Battle ub = GetBattleUserdata(unlockBattle);
                ub.locked = false;
            }
            
            UpdateBattles();
        }
        
        /// <summary>
        /// Selects the node named by SelectNode. The setter ignores it if that node is still
        /// locked.
        /// </summary>
        private void SelectNextBattle(Completion completion)
        {
            if(completion == null || completion.battle == null || completion.battle.battleMetaData == null)
                return;
            BattleData battleData = completion.battle.battleMetaData.BattleData;
            OnCompletion onCompletion = battleData.OnCompletion;
            
            // With no completion rules, only a battle that just became locked is left for the
            // furthest unlocked node at the zone's current depth; otherwise the selection stays as
            // it is.
            if(onCompletion == null)
            {
                // Edge case: we beat a battle but there is more battles below us...
                if(completion.battle.locked)
                {
                    SelectFurthestNodeInZone(completion.battle.zone.zone);
                }
                return;
            }
                
            NodeData node = onCompletion.SelectNode;
            if(node == null)
            {
                // Edge case: we beat a battle but there is more battles below us...
                if(completion.battle.locked)
                {
                    SelectFurthestNodeInZone(completion.battle.zone.zone);
                }
                return;
            }
            
            Battle nextBattle = m_battles.Find(x => x.zone.zone == node.Zone && x.battleMetaData.depth == node.Depth && x.battleMetaData.node == node.Node);
            if(nextBattle == null)
            {
                Debug.LogWarning(string.Format("BattleController::UnlockBattles: Could not find battle: {0}-{1}-{2}", node.Zone.ToString(), node.Depth, node.Node));
                return;
            }
            CurrentBattle = nextBattle;
        }
        
        /// <summary>
        /// Moves the zone forward to MoveToDepth and raises furthestDepth to match; a battle at
        /// depth 1 with MoveToDepth 2 sets depth 2 and furthestDepth to the larger of 2 and its old
        /// value.
        /// </summary>
        private void MoveToNextDepth(Completion completion)
        {
            if(completion == null || completion.battle == null || completion.battle.battleMetaData == null)
                return;
            BattleData battleData = completion.battle.battleMetaData.BattleData;
            OnCompletion onCompletion = battleData.OnCompletion;
            
            if(onCompletion == null || !onCompletion.MoveToDepth.HasValue)
                return;
            
            uint newDepth = onCompletion.MoveToDepth.Value;
            
            // Only forward moves are applied; a target at or below the battle's depth is ignored.
            if(newDepth <= battleData.Depth){
                return;
            }
            
            string zoneKey = completion.battle.zone.Key;
            if (!m_userdata.zones.ContainsKey(zoneKey))
            {
                m_userdata.zones[zoneKey] = new Userdata.Zone();
            }
            Userdata.Zone uz = m_userdata.zones[zoneKey];
            
            uz.depth = (int) newDepth; 
            uz.furthestDepth = Mathf.Max(uz.depth, uz.furthestDepth);
            
            UpdateZones();
        }
        
    }
}
