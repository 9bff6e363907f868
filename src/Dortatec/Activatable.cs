/*
 * Tracks the player's equipped activatable ability cards, their cooldowns, and whether each is
 * active for the current weapon. Begin caches the Player and loads abilities from the injected
 * CardController, keeping only cards whose trigger is Activatable. FixedUpdate counts cooldowns
 * down while the game is not paused. ActivateAbility applies a card's effects and restarts its
 * cooldown. The message handlers report state for display and update the active flags when the
 * weapon changes, and ActivatableChangedMessage announces changes.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using Dalrovik.Guts.Messages;
using Dalrovik.Guts.Larva;

namespace Dortatec
{
    public class Activatable : Dalrovik.Guts.MessageBehaviour
    {
        public class ActivatableState
        {
            public class Data
            {
                public CardController.Card card;
                /// <summary>
                /// Yields the card's MainEffectType only for Activatable-trigger cards, otherwise
                /// None.
                /// </summary>
                public CardData.EffectType EffectType
                {
                    get
                    {
                        CardData cardData = card.cardData;
                        return cardData.trigger == CardData.Trigger.Activatable ? card.cardData.MainEffectType : CardData.EffectType.None;
                    }
                }
                /// <summary>
                /// Fraction of the cooldown still left, from 0 to 1; 0 means ready or no cooldown.
                /// </summary>
                public float cooldownPercent;
                /// <summary>
                /// Invoking it calls ActivateAbility for this card, so the cooldown check still
                /// applies.
                /// </summary>
                public Action activateAction;
                public Data()
                {
                }
            }

            public List<Data> abilities = new List<Data>();
        }

        private class AbilityData
        {
            /// <summary>
            /// Defaults to false and is set only in OnPlayerEquippedWeaponChangedMessage;
            /// IsCardStatActive requires it.
            /// </summary>
            public bool IsActive { get; set; }
            public CardController.Card card;
            public CardData.EffectType EffectType
            {
                get
                {
                    CardData cardData = card.cardData;
                    return cardData.trigger == CardData.Trigger.Activatable ? card.cardData.MainEffectType : CardData.EffectType.None;
                }
            }

            /// <summary>
            /// Seconds left before the ability can fire again; 0 means ready, and FixedUpdate skips
            /// it.
            /// </summary>
            public float cooldownRemaining;
        }

        private List<AbilityData> m_abilities = new List<AbilityData>();
        Player m_player;

        [Inject]
        public Dalrovik.Guts.PauseController PauseController { get; set; }
        [Inject]
        public CardController CardController { get; set; }
        [Inject]
        public IStatController StatController { get; set; }
        [Inject]
        public GameController GameController { get; set; }

        /// <summary>
        /// The Player must be on the same GameObject, since ActivateWeapon calls it without a null
        /// check.
        /// </summary>
        public override void Begin()
        {
            base.Begin();
            m_player = GetComponent<Player>();
            LoadAbilities();
        }

        [Message(MessagePriority.Default)]
        public void OnGetActivatableStateMessage(GetActivatableStateMessage message)
        {
            foreach (AbilityData abilityDatum in m_abilities)
            {
                // The card is copied into a local so each lambda captures its own card rather than
                // the loop variable.
                AbilityData abilityDataClosure = abilityDatum;
                CardController.Card card = abilityDataClosure.card;
                ActivatableState.Data abilityState = new ActivatableState.Data();
                abilityState.card = card;

                float cooldown = card.GetStat<AbilityCardData>(CardData.Stat.Type.EffectCooldown, 0f);
                // For example, a cooldown of 10 with 2.5 remaining gives 0.25; a cooldown stat of
                // 0 yields 0 and avoids dividing by zero.
                abilityState.cooldownPercent =  cooldown > 0f ? Mathf.Clamp(abilityDataClosure.cooldownRemaining / cooldown, 0f, 1f) : 0f;
                abilityState.activateAction = () => ActivateAbility(card);
                // Entries are appended to the state object carried by the message rather than
                // replacing it.
                message.State.abilities.Add(abilityState);
            }
        }

        [Message(MessagePriority.Default)]
        public void OnPlayerEquippedWeaponChangedMessage(PlayerEquippedWeaponChangedMessage message)
        {
            Player.Weapon weapon = message.Weapon;
            foreach (AbilityData abilityDatum in m_abilities)
            {
                // Only Pistol and Sword effects change IsActive; if a card has both, the last one
                // in its effects list decides.
                foreach (CardData.EffectType effectType in abilityDatum.card.cardData.effects)
                {
                    switch (effectType)
                    {
                    case CardData.EffectType.Pistol:
                        abilityDatum.IsActive = weapon == Player.Weapon.Pistol;
                        break;
                    case CardData.EffectType.Sword:
                        abilityDatum.IsActive = weapon == Player.Weapon.Sword;
                        break;
                    }
                }
            }

            SendMessage(new ActivatableActiveStateMessage());
            SendMessage(new ActivatableChangedMessage());
        }

        void FixedUpdate()
        {
            if (PauseController.Paused)
            {
                return;
            }

            bool changed = false;

            foreach (AbilityData abilityDatum in m_abilities)
            {
                AbilityData abilityDataClosure = abilityDatum;
                float prevCooldownRemaining = abilityDataClosure.cooldownRemaining;

                // Ready abilities are skipped so they neither change nor mark the state as
                // changed.
                if (prevCooldownRemaining == 0f)
                {
                    continue;
                }

                // Clamped at zero, e.g. 0.01 remaining minus a 0.02 step becomes 0, which makes
                // the ability ready.
                abilityDataClosure.cooldownRemaining = Mathf.Max(0f, abilityDataClosure.cooldownRemaining - Time.deltaTime);

                if (abilityDataClosure.cooldownRemaining != prevCooldownRemaining)
                {
                    changed = true;
                }
            }

            // At most one change message per step, and only when some cooldown actually moved.
            if (changed)
            {
                SendMessage(new ActivatableChangedMessage());
            }
        }

        public void ActivateAbility(CardController.Card cardToActivate)
        {
            AbilityData ability = m_abilities.Find(a => a.card == cardToActivate);
            if (ability == null)
            {
                return;
            }

            // An ability still cooling down ignores the request, as do cards not in the list.
            if (ability.cooldownRemaining > 0f)
            {
                return;
            }

            // Effects are applied in list order; any effect other than Pistol, Sword and
            // GiveHearts does nothing here.
            foreach (CardData.EffectType effectType in ability.card.cardData.effects)
            {
                switch (effectType)
                {
                case CardData.EffectType.Pistol:
                case CardData.EffectType.Sword:
                    ActivateWeapon(ability);
                    break;
                case CardData.EffectType.GiveHearts:
                    GiveHearts(ability);
                    break;
                }
            }

            // The cooldown restarts after the effects run, even if no weapon was equipped for lack
            // of ammo; a missing stat leaves it at 0, so the ability is ready again at once.
            ability.cooldownRemaining = ability.card.GetStat<AbilityCardData>(CardData.Stat.Type.EffectCooldown, 0f);
        }

        public bool IsCardStatActive(CardController.Card card, CardData.Stat.Type statType)
        {
            AbilityData ability = m_abilities.Find(a => a.card == card);
            if (ability == null)
            {
                return false;
            }

            if (!ability.IsActive)
            {
                return false;
            }

            // Returns on the first BuffAttackRange effect, true only when the queried stat is
            // AttackRange.
            foreach (CardData.EffectType effectType in ability.card.cardData.effects)
            {
                switch (effectType)
                {
                    case CardData.EffectType.BuffAttackRange:
                        return statType == CardData.Stat.Type.AttackRange;
                }
            }

            return false;
        }

        void GiveHearts(AbilityData abilityData)
        {
            if (GameController == null)
            {
                return;
            }

            CardController.Card card = abilityData.card;
            // Stats are floats truncated toward zero, e.g. 2.9 hearts becomes 2.
            int hearts = (int)card.GetStat<AbilityCardData>(CardData.Stat.Type.Heart, 0f);
            int heartOverfill = (int)card.GetStat<AbilityCardData>(CardData.Stat.Type.HeartOverfill, 0f);

            GameController.AddHp(hearts, heartOverfill);
        }

        void ActivateWeapon(AbilityData abilityData)
        {
            CardController.Card card = abilityData.card;

            // With no ammo stat the weapon is not equipped at all.
            float ammo = card.GetStat<AbilityCardData>(CardData.Stat.Type.Ammo, 0f);
            if (ammo == 0)
            {
                return;
            }

            int realAmmo = (int)ammo;
            if (StatController != null)
            {
                // The card's ammo is the base value given to StatController, which may adjust it;
                // the result is truncated to an int.
                realAmmo = (int)StatController.GetStat(CardData.Stat.Type.Ammo, ammo);
            }

            // Chooses by the card's MainEffectType, not by the effect being iterated in
            // ActivateAbility.
            switch (abilityData.EffectType)
            {
                case CardData.EffectType.Pistol:
                {
                    m_player.EquipPistol(realAmmo);
                    break;
                }
                case CardData.EffectType.Sword:
                {
                    m_player.EquipSword(realAmmo);
                    break;
                }
            }
        }

        void LoadAbilities()
        {
            // Clearing first makes a reload replace earlier entries and reset every cooldown to 0.
            m_abilities.Clear();

            if (CardController != null)
            {
                List<CardController.Card> equippedAbilities = new List<CardController.Card>();
                CardController.GetEquippedCards<AbilityCardData>(ref equippedAbilities);

                foreach (CardController.Card abilityCard in equippedAbilities)
                {
                    AbilityData abilityData = new AbilityData();
                    abilityData.card = abilityCard;

                    // Cards whose trigger isn't Activatable report None and are left out.
                    if (abilityData.EffectType == CardData.EffectType.None)
                    {
                        continue;
                    }

                    abilityData.cooldownRemaining = 0f;

                    m_abilities.Add(abilityData);
                }
            }

            // Sent even when CardController is missing and the list stays empty.
            SendMessage(new ActivatableChangedMessage());
        }
    }
}
