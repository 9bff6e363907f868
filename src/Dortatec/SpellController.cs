/*
 * Creates spell objects by type and places them on the current level spline at an offset from the
 * player's spline position. The player is taken from PlayerSpawnedMessage.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Dalrovik.Guts;
using Dalrovik.Guts.Larva;
using Dalrovik.Guts.Messages;

namespace Dortatec
{
   public class SpellController : MessageBehaviour
   {
      [Serializable]
      public class SpellPrefab
      {
         public Battle.SpellType type;
         public Spell prefab;
      }
      public List<SpellPrefab> spellPrefabs = new List<SpellPrefab>();

      private Player m_player = null;

      [Inject]
      public FolderManager FolderManager { get; set; }

      public override void Setup()
      {
         base.Setup();
      }

      [Message(MessagePriority.Default)]
      public void OnPlayerSpawnedMessage(PlayerSpawnedMessage message)
      {
         m_player = message.Player;         
      }

      /// <summary>
      /// Returns null when no prefab matches the type, when the player is not yet known, or when
      /// the new object has no Spell component, in which case that object is destroyed. The spawn
      /// point is the player's spline position plus spawnOffset.
      /// </summary>
      public Spell SpawnSpell(Battle.SpellType type, float spawnOffset)
      {
         Spell spellPrefab = GetSpellPrefab(type);
         if(spellPrefab == null)
         {
            return null;
         }

         if(m_player == null)
         {
            return null;
         }

         float playerDist = m_player.splineFollower.GetPositionOnSpline();
         float spawnDist = playerDist + spawnOffset;

         GameObject go = spellPrefab.gameObject.InstantiatePrefab(FolderManager.GetFolder(Folder.Spells).transform);
         Spell spell = go.GetComponent<Spell>();
         if(spell == null)
         {
            GameObject.Destroy(go);
            return null;
         }

         Vector3 spawnPos = LevelSpline.GetCurentSpline().GetSplinePos(spawnDist);
         go.transform.position = spawnPos;

         return spell;
      }

      /// <summary>
      /// The first entry whose type matches wins.
      /// </summary>
      private Spell GetSpellPrefab(Battle.SpellType type)
      {
         if(spellPrefabs == null ||
            spellPrefabs.Count == 0)
         {
            return null;
         }

         SpellPrefab spell = spellPrefabs.Find(s => s.type == type);
         if(spell == null)
         {
            return null;
         }

         return spell.prefab;
      }
   }
}
