/*
 * Makes each child CurrencyWidget that has a Button open the store filtered to that widget's
 * currency type. Store shown and dismissed messages track whether the store is open. A click while
 * the store is hidden runs StoreFlow from the root view; a click while it is visible sends a
 * StoreFilterMessage so the open store changes its filter instead.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Dalrovik.Guts;
using Dalrovik.Guts.Larva;
using Dalrovik.Guts.Messages;
using Dalrovik.Guts.MultiScenes;

namespace Dortatec {
/// <summary>
/// Simple class that will transition you to another view if the currency is clicked
/// </summary>
public class CurrencyPanelWidget : MessageBehaviour {
	[Inject] public RootView RootView { get; set; }
	[Inject] public CurrencyController CurrencyController { get; set; }

	[Data(typeof(IMultiScene))]
	public string storeMultiScene;

	public System.Action<string, List<object>> OnTransitionToStoreClicked { set {}}

	private List<CurrencyWidget> m_currencyWidgets = new List<CurrencyWidget>();
	private List<Button> m_currencyButtons = new List<Button>();

	//Energy countdown
	public Text energyCountdownText;
	private Dalrovik.Platform.Coroutines.IRoutine m_energyCountdownRoutine = null;

	public override void Setup() {

		base.Setup();

		m_currencyWidgets = new List<CurrencyWidget>(GetComponentsInChildren<CurrencyWidget>());
		foreach (var widget in m_currencyWidgets) {
			var button = widget.gameObject.GetComponent<Button>();
			if (button == null) {
				continue;
			}
			// The filter is the enum name of the currency type, captured for each widget; for
			// example, CurrencyType.Energy gives "Energy".
			var filterName = widget.currencyType.ToString();
			button.onClick.AddListener(() => {
				GoToStoreFlow(filterName);
			}); 

			m_currencyButtons.Add(button);
		}
	}

	//is the store visible
	private bool storeVisible = false;
	
	/// <summary>
	/// Only these two handlers change storeVisible, so until a shown message arrives the store is
	/// treated as closed.
	/// </summary>
	[Message(MessagePriority.Lowest)]
	public void OnStoreShownMessage(StoreShownMessage message) {
		storeVisible = true;
	}

	[Message(MessagePriority.Lowest)]
	public void OnStoreDismissedMessage(StoreDismissedMessage message) {
		storeVisible = false;
	}

	private void GoToStoreFlow(string filterName) {
		if (storeVisible == false) {
			var settings = new StoreModalView.Settings();
			settings.filterName = filterName;
			Flow.Run<StoreFlow>(RootView, settings);
		}
		else {
			SendMessage(new StoreFilterMessage(filterName));
		}
	}
}
}
