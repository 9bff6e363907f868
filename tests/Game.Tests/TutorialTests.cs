using System.Linq;
using Dortatec;
using UnityEngine.UI;
using Xunit;

namespace Game.Tests
{
	/// <summary>
	/// On the booted game: the tutorials DefaultData.tutorialController names, as
	/// TutorialController drives them: BasicAttack in the first battle (Jungle-0-0), WeaponAttack in
	/// the loadout of the second (Jungle-0-1) and in its battle, and the store's Cards tab locked
	/// until that tutorial gives its free token.
	/// </summary>
	public class TutorialTests : GameTest
	{
		/// <summary>
		/// A profile past the first battle, with the second (the WeaponAttack tutorial's) current.
		/// </summary>
		static void AtTheSecondBattle(Userdata u)
		{
			u.battles.battles["Jungle-0-0"] = new Userdata.Battle { locked = false, score = 100 };
			u.battles.battles["Jungle-0-1"] = new Userdata.Battle { locked = false };
			u.battles.currentBattle = "Jungle-0-1";
		}

		/// <summary>
		/// Boots into the loadout (<see cref="LoadoutScenes.Boot"/>; the battle levels are the given
		/// data's, or empty without it) and steps until the loadout is up.
		/// </summary>
		LoadoutView BootIntoTheLoadout(DataSet data = null)
		{
			if (data != null)
				BattleScene.Register(data);
			else
			{
				data = Host.GameData.Load();
				RegisterEmptyLevels("Jungle", "HUD");
			}
			RegisterEmptyLevels("MissionSummary");
			m_root = LoadoutScenes.Boot(data, "LoadoutMultiScene");
			return Shown<LoadoutView>();
		}

		/// <summary>
		/// BasicAttack: when the first Grunt comes into reach, time freezes, the HUD shows the
		/// battle file's tutorial text and the player may attack only toward the Grunt: a tap on the
		/// other side does nothing; a tap toward it starts the attack, which brings time back, and
		/// the hit lifts the limit.
		/// </summary>
		[Fact]
		public void BasicAttackFreezesTimeAndLimitsTheAttackToTheEnemysSide()
		{
			if (FreshGame.Run(this)) return;

			BattleTests.Launch();
			DortatecTime time = BattleTests.InBattle<DortatecTime>();
			Player player = BattleTests.Player();
			StepUntil(() => time.globalTimeMultiplier == 0, 3000);
			bool right = player.ValidTargetRight != null;
			SimpleEnemy enemy = (SimpleEnemy)(right ? player.ValidTargetRight : player.ValidTargetLeft);
			float position = enemy.PositionOnSpline;
			Step(30);

			Assert.Equal(position, enemy.PositionOnSpline);
			HUDView hud = BattleTests.InBattle<HUDView>();
			Assert.True(hud.tutorialElement.element.activeSelf);
			Assert.Equal("TAP THE SIDE OF THE ENEMY TO ATTACK!", hud.tutorialElement.label.text);
			Assert.Equal(right ? InputDirection.Right : InputDirection.Left, player.LimitAttackDirection);
			Assert.Equal(right, !enemy.FacingRight);

			BattleTests.Tap(!right);
			Assert.False(player.IsAttacking);
			Assert.Equal(0f, time.globalTimeMultiplier);

			BattleTests.Tap(right);
			Assert.Equal(1f, time.globalTimeMultiplier);
			StepUntil(() => player.LimitAttackDirection == null, 120);
		}

		/// <summary>
		/// Before the WeaponAttack tutorial has given its free token (here in the first battle's
		/// loadout) the store's Cards tab is locked and the loadout hides its cards button.
		/// </summary>
		[Fact]
		public void TheStoresCardsTabIsLockedUntilTheFreeToken()
		{
			if (FreshGame.Run(this)) return;

			LoadoutView view = BootIntoTheLoadout();
			Click(m_root.GetComponentInChildren<CurrencyPanelWidget>().GetComponentsInChildren<CurrencyWidget>().First());
			StoreModalView store = Shown<StoreModalView>();

			Assert.False(store.cardButton.interactable);
			Assert.True(store.cardsLockedText.enabled);
			Assert.False(view.cardsViewButton.gameObject.activeSelf);
			Assert.False(TheUserdata.tutorial.gaveFreeToken);
		}

		/// <summary>
		/// WeaponAttack in the second battle's loadout: the tutorial gives a Common token at once
		/// (ClaimCardView, which cannot be closed); claiming opens the store on its Cards tab, now
		/// open, where the token buys a pack forced to the Pistol. Launch is then refused with
		/// "Please equip a weapon!" while the arrow points at the slot; once the Pistol is
		/// equipped the arrow goes, the text tells of the air drop and launch opens the battle. The
		/// cards button stays off until the tutorial is complete.
		/// </summary>
		[Fact]
		public void WeaponAttackGivesAFreeTokenForThePistolAndHoldsTheLaunchUntilAWeaponIsEquipped()
		{
			if (FreshGame.Run(this)) return;

			SavedProfile.Save(AtTheSecondBattle);
			LoadoutView view = BootIntoTheLoadout();
			ClaimCardView claim = Shown<ClaimCardView>();
			Assert.Equal(1UL, Amount(CurrencyType.CommonToken));
			Assert.True(TheUserdata.tutorial.gaveFreeToken);
			Assert.False(claim.closeButton.interactable);

			claim.claimButton.Click();
			StoreModalView store = Shown<StoreModalView>();
			Assert.Equal("Cards", store.GetComponentsInChildren<Text>().Single(t => t.name == "Tab").text);
			Click(store.GetComponentInChildren<PurchaseCardPackWidget>());
			Assert.Equal(m_root.GetComponent<DataController>().Get<CardData>("Pistol").Guid, Assert.Single(TheUserdata.cards.cards.Values).cardDataGuid);
			Assert.Equal(0UL, Amount(CurrencyType.CommonToken));
			store.closeButton.Click();
			Gone<ClaimCardView>();

			Click(view.launchMissionButton);
			MessageDialogView dialog = Shown<MessageDialogView>();
			Assert.Equal("Please equip a weapon!", dialog.messageLabel.text);
			Assert.True(view.cardTutorialArrow.gameObject.activeSelf);
			dialog.okButton.Click();
			Gone<MessageDialogView>();

			Click(view.abilityButtons[0]);
			view.cardScrollView.content.GetComponentInChildren<CardWidget>().button.Click();
			Step(3);
			Assert.False(view.cardTutorialArrow.gameObject.activeSelf);
			Assert.Equal("YOUR PISTOL WILL BE AIR DROPPED INTO BATTLE", view.equipText.text);
			Assert.True(view.cardsViewButton.gameObject.activeSelf);
			Assert.False(view.cardsViewButton.interactable);

			Click(view.launchMissionButton);
			Shown<GameController>();
			Assert.False(TheUserdata.tutorial.weaponTutorialComplete);
		}

		/// <summary>
		/// WeaponAttack in its battle: with the token given and the Pistol equipped, the tutorial
		/// only holds the cards button until the battle launched from the loadout has played out its
		/// waves; then it is complete.
		/// </summary>
		[Fact]
		public void WeaponAttackIsCompleteWhenItsBattlesWavesAreDone()
		{
			if (FreshGame.Run(this)) return;

			DataSet data = Host.GameData.Load();
			string pistol = data.items.OfType<CardData>().Single(c => c.name == "Pistol").Guid;
			SavedProfile.Save(u =>
			{
				AtTheSecondBattle(u);
				u.tutorial.gaveFreeToken = true;
				u.cards.cards["pistol"] = new Userdata.Card { cardDataGuid = pistol };
				u.cards.equippedCards.Add("pistol");
			});
			LoadoutView view = BootIntoTheLoadout(data);
			Step(3);
			Assert.False(view.cardsViewButton.interactable);

			Click(view.launchMissionButton);
			StepUntil(() => BattleTests.Player() != null, 60);
			Assert.True(BattleTests.Fight().won);
			Assert.True(TheUserdata.tutorial.weaponTutorialComplete);
		}
	}
}
