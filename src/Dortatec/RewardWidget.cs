/*
 * Displays a single reward as an icon and a number, either a currency amount or an XP amount.
 * Setting Currency or XP clears the other and redraws through Refresh, which Setup also calls.
 * Both setters return early when the value is unchanged.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Dalrovik.Guts;
using Dalrovik.Guts.Messages;

namespace Dortatec
{
    public class RewardWidget : MessageBehaviour
    {
        [Serializable]
        public class CurrencySpriteData
        {
            public CurrencyType type;
            public Sprite sprite;
        }

        public Sprite xpSprite;
        public List<CurrencySpriteData> currencySprites = new List<CurrencySpriteData>();
        public Image icon;
        public Text label;

        private Currency m_currency;
        /// <summary>
        /// Nullable so that "no XP" differs from an XP of zero.
        /// </summary>
        private uint? m_xp;

        public Currency Currency
        {
            get { return m_currency; }

            set
            {
                // object.Equals treats two nulls or the same reference as equal and otherwise
                // defers to the type's Equals, so an equal value skips the redraw.
                if( object.Equals(value, m_currency) )
                {
                    return;
                }

                m_xp = null;
                m_currency = value;
                Refresh();
            }
        }

        public uint? XP
        {
            get { return m_xp; }

            set
            {
                if( m_xp == value )
                {
                    return;
                }

                m_currency = null;
                m_xp = value;
                Refresh();
            }
        }

        public override void Setup()
        {
            base.Setup();
            Refresh();
        }

        public void Refresh()
        {
            // Currency takes precedence when set, and only its dominant entry is shown; e.g. a
            // Currency built for one type shows that type's amount and sprite.
            if( m_currency != null )
            {
                KeyValuePair<CurrencyType, ulong> dominantCurrency = Currency.GetDominantCurrency();
                label.text = dominantCurrency.Value.ToString();

                if( currencySprites.Count > 0 )
                {
                    CurrencySpriteData spriteData = currencySprites.Find( s => s.type == dominantCurrency.Key );
                    // If no sprite matches the type, the icon keeps its previous sprite.
                    if( spriteData != null )
                    {
                        icon.sprite = spriteData.sprite;
                    }
                }
                else
                {
                    icon.sprite = null;
                }

                icon.enabled = true;
            }
            else if( m_xp != null )
            {
                icon.sprite = xpSprite;
                label.text = m_xp.Value.ToString();
                icon.enabled = true;
            }
        }
    }
}
