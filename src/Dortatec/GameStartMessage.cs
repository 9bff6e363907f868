using Dalrovik.Guts;
using Dalrovik.Guts.Assets;
using Dalrovik.Guts.Input;
using Dalrovik.Guts.Larva;
using Dalrovik.Guts.Messages;
using Dalrovik.Guts.PTree;
using Dalrovik.Guts.Services;
using Dalrovik.Guts.UI;
using Dalrovik.Guts.Util;
using Dalrovik.Platform;
using UnityEngine;
using Dortatec.Battle;
using Dalrovik.Guts.Services.Cloud;
using Dalrovik.Guts.Services.Cloud.Save;
using Dalrovik.Guts.Services.CrossPromotion;
using Dalrovik.Guts.Services.UniqueCodes;

namespace Dortatec
{
	/// <summary>
	/// Carries the battle that is starting.
	/// </summary>
	public class GameStartMessage : Message {
		public GameStartMessage(BattleController.Battle battle) { Battle = battle; }
		public BattleController.Battle Battle { get; private set; }
	}
}
