/*
 * Declares immutable messages for purchases, card upgrades, card sales, closing of the no-energy
 * view, and in-app purchase results. Each one's properties have private setters and are assigned
 * only in its constructor. The two nested enums classify how the energy view was dismissed and how
 * a purchase ended.
 */
using Dalrovik.Guts.Messages;
using Dortatec.Battle;

namespace Dortatec
{
	public class BoughtSomethingMessage : Message
	{ 
		public BoughtSomethingMessage(string description, Currency cost) { Description = description; Cost = cost; }
		public string Description { get; private set; }
		public Currency Cost { get; private set; }
	}

	public class BoughtCardMessage : Message
	{
		public BoughtCardMessage(CardController.Card card, Currency cost) { Card = card; Cost = cost; }
		public CardController.Card Card { get; private set; }
		public Currency Cost { get; private set; }
	}

	public class UpgradeCardMessage : Message
	{
		public UpgradeCardMessage(CardController.Card card, Currency cost) { Card = card; Cost = cost; }
		public CardController.Card Card { get; private set; }
		public Currency Cost { get; private set; }
	}

	public class SellCardMessage : Message
	{
		public SellCardMessage(CardController.Card card, Currency salePrice) { Card = card; SalePrice = salePrice; }
		public CardController.Card Card { get; private set; }
		public Currency SalePrice { get; private set; }
	}

	public class NoEnergyViewClosedMessage : Message
	{
		
		/// <summary>
		/// Records which action dismissed the no-energy view; VideoAvailable is carried alongside
		/// whichever value is chosen.
		/// </summary>
		public enum HowType
		{
			Video,
			SpentMedals,
			PurchasedInfiniteEnergy,
			Closed
		}

		public NoEnergyViewClosedMessage(HowType how, bool videoAvailable) { How = how; VideoAvailable = videoAvailable; }

		public HowType How { get; private set; }

		public bool VideoAvailable { get; private set; }
	}

	public class IAPMessage : Message
	{
		public enum ResultType
		{
			Success,
			Cancel,
			Failed
		}

		/// <summary>
		/// The USD amount travels as a string, not a number, so receivers get it exactly as it was
		/// passed in.
		/// </summary>
		public IAPMessage(ResultType result, string productName, string usd) { Result = result; ProductName = productName; USD = usd; }

		public ResultType Result { get; private set; }
		public string ProductName { get; private set; }
		public string USD { get; private set; }
	}
}
