/*
 * Tells the player they lack a currency and offers the store. Show works out the currency, puts
 * its display name into the message and opens the confirmation dialog. Yes opens the store,
 * filtered to that currency, over the still-open dialog, then closes the dialog once the store is
 * dismissed.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Dalrovik.Guts.Larva;
using Dalrovik.Guts;

namespace Dortatec
{
	public class NotEnoughCurrencyFlow : ExtendedFlow
	{
		public class Settings
		{
			public string message;
			public Currency currency;
			/// <summary>
			/// When set, this overrides the currency taken from currency, which may then be null.
			/// </summary>
			public CurrencyType? currencyType;
			public string yesButtonText = "STORE";
			public string noButtonText = "CANCEL";
		}

		[Inject]
		public Settings Defaults { get; set; }

		private CurrencyType currencyType;
		private WaitForModal waitForModal;

		public override IEnumerator Show()
		{
			if (Defaults == null)
			{
				Debug.LogError("NotEnoughCurrencyFlow Defaults must not be null.");
				yield break;
			}

			if (Defaults.currencyType.HasValue)
			{
				currencyType = Defaults.currencyType.Value;
			}
			else // Figure out the currency type if it's not passed in
			{
				currencyType = Defaults.currency.GetDominantCurrency().Key;
			}

			string message = Defaults.message;
			// The message must be non-null; ??? is replaced only when a DataController is
			// available.
			if (DataController != null && message.Contains ("???")) {
				DefaultData.UIStrings strings = DataController.GetByType<DefaultData> ().uiStrings;
				string displayName = strings.GetCurrencyDisplayName (currencyType);
				message = message.Replace ("???", displayName);
			}

			ConfirmationDialogView.Settings settings = new ConfirmationDialogView.Settings();
			settings.message = message;
			settings.noButtonCallback = noButtonCallback;
			settings.noButtonText = Defaults.noButtonText;
			settings.yesButtonCallback = yesButtonCallback;
			settings.yesButtonText = Defaults.yesButtonText;
			waitForModal = ShowModal(Modals.confirmationDialogView, settings);
			yield return waitForModal;
		}

		private bool noButtonCallback()
		{
			return true;
		}

		private bool yesButtonCallback()
		{
			RunCoroutine(ShowStoreCoroutine());
			// False keeps the dialog open under the store; ShowStoreCoroutine closes it
			// afterwards.
			return false;
		}

		private IEnumerator ShowStoreCoroutine()
		{
			StoreModalView.Settings settings = new StoreModalView.Settings();
			// The enum name must equal a StoreButtonData filterName for the store's FilterStore to
			// click a button.
			settings.filterName = currencyType.ToString();
			yield return ShowModal(Modals.storeView, settings);
			if (waitForModal != null && waitForModal.Modal != null)
			{
				waitForModal.Modal.Close();
			}
		}
	}
}
