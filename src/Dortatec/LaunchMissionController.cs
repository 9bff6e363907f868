/*
 * Checks whether the current battle may be launched and, if it may, moves to that battle's
 * multi-scene. The switch hands over a list of per-component settings objects, each built from the
 * battle's data. Injected controllers supply three things: the current battle, the knowledge-base
 * restriction check and the scene transition. LaunchCurrentMission calls CanLaunchCurrentMission
 * before it builds anything, so a battle that fails the restriction check never starts a
 * transition.
 */
using UnityEngine;
using System.Collections.Generic;
using Dalrovik.Guts;
using Dalrovik.Guts.Messages;
using Dalrovik.Guts.Larva;
using Dalrovik.Guts.MultiScenes;
using Dortatec.Battle;

namespace Dortatec
{
  public class LaunchMissionController : MessageBehaviour
  {
    [Inject]
    public BattleController BattleController 
    { 
      get; 
      set; 
    }
    
    [Inject] 
    public MultiSceneController MultiSceneController 
    { 
      get; 
      set; 
    }
    
    [Inject] 
    public KnowledgeBaseController KnowledgeBaseController
    { 
      get; 
      set; 
    }
    
    public bool CanLaunchCurrentMission( out RestrictionType reason, out uint reasonValue )
    {
      // Out parameters must be set before any return, so these defaults are assigned first; a
      // missing battle therefore gives false with reason None and value 0.
      reason = RestrictionType.None;
      reasonValue = 0;
      if( BattleController == null || BattleController.CurrentBattle == null )
      {
        return false;
      }

      // Without a knowledge base no restriction is checked, so any current battle may launch.
      if( KnowledgeBaseController == null )
      {
        return true;
      }
      
      BattleController.Battle battle = BattleController.CurrentBattle;
      // On failure, reason comes from MeetsRestrictionForBattle and reasonValue is the battle
      // data's RestrictionTypeValue, which lets a caller report which limit blocked the launch.
      if( !KnowledgeBaseController.MeetsRestrictionForBattle( battle, out reason ) )
      {
        reasonValue = battle.battleMetaData.BattleData.RestrictionTypeValue;
        return false;
      }
      return true;
    }
    
    /// <summary>
    /// For callers that only need yes or no; the out values are thrown away.
    /// </summary>
    public bool CanLaunchCurrentMission()
    {
      RestrictionType reason = RestrictionType.None;
      uint reasonValue = 0;
      return CanLaunchCurrentMission( out reason, out reasonValue );
    }
    
    public bool LaunchCurrentMission()
    {
      // MultiSceneController is checked here too because the restriction check does not need it
      // but the transition below does.
      if( BattleController == null || BattleController.CurrentBattle == null || MultiSceneController == null )
      {
        return false;
      }

      if( !CanLaunchCurrentMission() )
      {
        return false;
      }
            
      BattleController.Battle battle = BattleController.CurrentBattle;
      // Every settings object takes the same BattleData, except GameController's, which gets the
      // whole battle; the list is untyped, so each scene component must pick out its own settings
      // type.
      List<object> settings = new List<object>();
      
      Dortatec.Battle.BattleData battleData = battle.battleMetaData.BattleData;
      
      BattleContext.Settings battleContextSettings = new BattleContext.Settings();
      battleContextSettings.battleData = battleData;
      
      WinConditionController.Settings battleConditionSettings = new WinConditionController.Settings();
      battleConditionSettings.battleData = battleData;
      
      DataControlledSpawner.Settings dataControllerSettings = new DataControlledSpawner.Settings();
      dataControllerSettings.battleData = battleData;
      
      GameController.Settings gameControllerSettings = new GameController.Settings();
      gameControllerSettings.battle = battle;
      
      Player.Settings playerSettings = new Player.Settings();
      playerSettings.battleData = battleData;
      
      MissionObjectiveView.Settings missionObjectiveViewSettings = new MissionObjectiveView.Settings();
      missionObjectiveViewSettings.battleData = battleData;
      
      PauseView.Settings pauseViewSettings = new PauseView.Settings();
      pauseViewSettings.battleData = battleData;
      
      settings.Add( battleContextSettings );
      settings.Add( battleConditionSettings );
      settings.Add( dataControllerSettings );
      settings.Add( gameControllerSettings );
      settings.Add( playerSettings );
      settings.Add( missionObjectiveViewSettings );
      settings.Add( pauseViewSettings );
      
      // True means only that the transition was requested with these settings.
      MultiSceneController.TransitionToMultiScene( battle.multiScene, settings );

      return true;
    }    
  }
}
