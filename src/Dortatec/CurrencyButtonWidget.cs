/*
 * Turns a Button into a pay or sell control for a Currency cost. Refresh shows the amount of the
 * cost's dominant currency with a matching icon, hides both for energy costs while energy is
 * infinite, and can lock the button by Condition. It runs on setup, on currency changes, and when
 * Cost or the disable flag is set. A click pays the cost, or adds it when ForSale is set, through
 * CurrencyController and then calls CompleteAction.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using Dalrovik.Guts;
using Dalrovik.Guts.Messages;
using Dalrovik.Guts.Larva;

namespace Dortatec {
//Makes sure we have a button to work with
[RequireComponent(typeof(Button))]
public class CurrencyButtonWidget : MessageBehaviour {

	public Image currencyIcon;
	public Text costLabel;
	public List<CurrencySpriteData> currencySprites = new List<CurrencySpriteData>();

	/// <summary>
	/// Refresh does nothing until Setup has run, because Cost and the disable flag can be set
	/// before the button is looked up.
	/// </summary>
	private bool isSetup = false;

	private bool m_disableButtonIfConditionNotMet = false;
	public bool DisableButtonIfConditionNotMet { get { return m_disableButtonIfConditionNotMet; } set { m_disableButtonIfConditionNotMet = value; Refresh(); } }

	private Currency m_cost;
	/// <summary>
	/// Reading an unset Cost creates an empty Currency through the setter; setting a value equal to
	/// the current one skips Refresh.
	/// </summary>
	public Currency Cost { get { if(m_cost == null) { Cost = new Currency(); } return m_cost; } set { if(value.Equals(m_cost)) { return; } m_cost = value; Refresh(); } }

	public bool ForSale { get; set; } 

	public System.Action<Currency> CannotAffordCallback { get; set; }
	/// <summary>
	/// Condition receives false when Refresh only checks availability, and true when a click is
	/// about to pay or redeem.
	/// </summary>
	public System.Func<bool, bool> Condition { get; set; }
	public System.Action<Currency> CompleteAction { get; set; }

	private Button m_button;

	[Inject] public CurrencyController CurrencyController { get; set; }

	public override void Setup() {
			base.Setup();
			// Without a controller no click listener is added, so the widget only displays the
			// cost.
			if (CurrencyController != null) {
				m_button = GetComponent<Button>();
				if (m_button != null) {
					m_button.onClick.AddListener(() => {
						ButtonClicked();
					});
				}
			}

			isSetup = true;

			Refresh();
		}

		[Message(MessagePriority.Lowest)]
		public void OnCurrencyChangedMessage(CurrencyChangedMessage message) {
			Refresh();
		}

		public virtual void Refresh() {
		if (!isSetup) {
			return;
		}

		var dominantCurrency = Cost.GetDominantCurrency();
		if (dominantCurrency.Key == CurrencyType.Energy && CurrencyController && CurrencyController.InfiniteEnergy) {
			currencyIcon.gameObject.SetActive(false);
			costLabel.gameObject.SetActive(false);
		}
		else if (dominantCurrency.Value > 0) {
			costLabel.gameObject.SetActive(true);
			costLabel.text = dominantCurrency.Value.ToString();

			if (currencySprites.Count > 0) {
				// If no sprite entry matches the type, the icon keeps its previous sprite.
				var currencySpriteData = currencySprites.Find(s => s.type == dominantCurrency.Key);
				if (currencySpriteData != null) {
					currencyIcon.sprite = currencySpriteData.sprite;
				}
			}
			else {
				currencyIcon.sprite = null;
			}

			currencyIcon.gameObject.SetActive(true);
		}
		else {
			costLabel.gameObject.SetActive(false);
			currencyIcon.gameObject.SetActive(false);
		}

		// The button is disabled while the condition fails and re-enabled once it passes again.
		if (m_button && DisableButtonIfConditionNotMet && Condition != null) {
			m_button.interactable = Condition.Invoke(false);
		}
	}

		protected virtual void ButtonClicked() {
		if (ForSale) {
			AttemptToRedeemCost(Cost);
		}
		else {
			AttemptToPayCost(Cost);
		}
	}
		
	protected void AttemptToPayCost(Currency cost) {
		if (CurrencyController == null) {
			return;
		}

		if (Condition != null && !Condition.Invoke(true)) {
			return;
		}


		// When PayCost returns false, the callback receives the cost and CompleteAction is
		// skipped.
		if (!CurrencyController.PayCost(cost)) {
			if (CannotAffordCallback != null) {
				CannotAffordCallback.Invoke(cost);
			}
			return;
		}

		if (CompleteAction != null) {
			CompleteAction.Invoke(cost);
		}
	}

	protected void AttemptToRedeemCost(Currency salePrice) {
		if (CurrencyController == null) {
			return;
		}

		if (Condition != null && !Condition.Invoke(true)) {
			return;
		}

		// Redeeming adds the sale price to the player's currency, with no affordability check.
		CurrencyController.AddCurrency(salePrice);

		if (CompleteAction != null) {
			CompleteAction.Invoke(salePrice);
		}
	}

	[System.Serializable]
	public class CurrencySpriteData {
		public CurrencyType type;
		public Sprite sprite;
	}
}
}
