/*
 * Zone data listing one multiscene and the battles that can be played in it. Each BattleMetaData
 * keeps the battle's text file and caches zone, depth and node from it, so lists can be shown and
 * searched without parsing. The full BattleData is built from the file's text only when requested.
 */
using System;
using System.Collections.Generic;
using Dalrovik.Guts;
using Dalrovik.Guts.Larva;
using Dalrovik.Guts.Messages;
using Dalrovik.Guts.MultiScenes;
using Dalrovik.Guts.PTree;
using Dalrovik.Platform.Coroutines;
using UnityEngine;
using Dortatec.Battle;

namespace Dortatec
{
    public class ZoneData : Data
    {
        [Serializable]
        public class BattleMetaData
        {
            /// <summary>
            /// These fields are duplicated in BattleData
            /// </summary>
            [ReadOnly] public Zone zone;
            [ReadOnly] public int depth;
            [ReadOnly] public int node;

            [ReadOnly] public TextAsset battleFile;

            public BattleMetaData(TextAsset file)
            {
                battleFile = file;

                // The file is parsed once here to copy zone, depth and node. A null file gives
                // null data, and reading its Zone then throws.
                var data = BattleData;
                zone = data.Zone;
                depth = (int)data.Depth;
                node = (int)data.Node;
            }

            /// <summary>
            /// Read only and the only way to access the BattleData. It is instantiated from
            /// the file each time it is accessed.
            /// </summary>
            public BattleData BattleData
            {
                get
                {
                    if (battleFile == null)
                        return null;

                    PTree tree = PTree.Parse(battleFile.text);
                    return new BattleData(tree);
                }
            }

            public string Key
            {
                get
                {
                    if (battleFile == null)
                        return null;

                    // For example, zone Jungle with depth 0 and node 4 gives "Jungle-0-4". The
                    // result is null whenever no file is set.
                    string key = string.Format("{0}-{1}-{2}", zone.ToString(), depth, node);
                    return key;
                }
            }
        }

        public Zone zone;

        public MultiSceneData multiScene;

        public List<BattleMetaData> battles;

    }
}
