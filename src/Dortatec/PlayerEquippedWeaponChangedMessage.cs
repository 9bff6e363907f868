/*
 * Message carrying a Player.Weapon, fixed at construction, to announce which weapon the player now
 * has equipped.
 */
using UnityEngine;
using Dalrovik.Guts.Messages;
using Dortatec;

namespace Dortatec
{
    public class PlayerEquippedWeaponChangedMessage : Message
    {
        public PlayerEquippedWeaponChangedMessage(Player.Weapon weapon)
        {
            Weapon = weapon;
        }

        public Player.Weapon Weapon
        {
            get;
            private set;
        }
    }
}
