/*
 * Holds an amount for each CurrencyType, where a type with no entry counts as zero. Every query,
 * comparison and operator reads through GetAmount and walks all enum values, so missing and
 * explicit-zero entries behave the same. The arithmetic operators build new instances, while
 * SetAmount and Clamp change this instance in place. GetDominantCurrency picks the largest nonzero
 * amount, and IsCardType and IsMedals are judged from it. ToString writes amount-plus-initial
 * pairs, and GetCurrencyTypeFromAbbreviation maps an initial back to its type.
 */
using System;
using System.Collections.Generic;

using XmlElement = System.Xml.XmlElement;

using Dalrovik.Guts.PTree;

namespace Dortatec
{
	public class Currency
	{
		/// <summary>
		/// Sparse store: entries appear only through SetAmount, so any lookup must go through
		/// GetAmount to get the zero default.
		/// </summary>
		Dictionary<CurrencyType, ulong> m_currencyList = new Dictionary<CurrencyType, ulong>();
		
		public Currency() {}
		
		public Currency(CurrencyType type, ulong amount)
		{
			SetAmount(type, amount);
		}
		
		/// <summary>
		/// Copies by value over every enum type, so the copy has an explicit entry (possibly zero)
		/// for each type.
		/// </summary>
		public Currency(Currency data)
		{
			foreach (CurrencyType type in Enum.GetValues(typeof(CurrencyType)))
			{
				ulong amount = data.GetAmount(type);
				SetAmount(type, amount);
			}
		}
		
		/// <summary>
		/// Reads one value per currency, keyed by the enum name as text.
		/// </summary>
		public Currency(PTree data)
		{
			foreach (CurrencyType type in Enum.GetValues(typeof(CurrencyType)))
			{
				ulong amount = data.Get<ulong>(type.ToString());
				SetAmount(type, amount);
			}
		}
		
		public bool IsCardType
		{
			get
			{
				var dominantCurrency = GetDominantCurrency();
				CurrencyType dominantType = dominantCurrency.Key;
				bool isCardType =
					dominantType == CurrencyType.EpicKey ||
					dominantType == CurrencyType.RareToken ||
					dominantType == CurrencyType.CommonToken ||
					dominantType == CurrencyType.UncommonToken ||
					dominantType == CurrencyType.BurnerToken;
				return isCardType;
			}
		}

		public bool IsMedals
		{
			get
			{
				var dominantCurrency = GetDominantCurrency();
				CurrencyType dominantType = dominantCurrency.Key;
				bool isMedals = dominantType == CurrencyType.Medals;
				return isMedals;
			}
		}
		
		public static char GetAbbreviation(CurrencyType type)
		{
			// The abbreviation is the lower-cased first letter of the enum name, so a type named
			// Gold gives 'g'.
			return Char.ToLowerInvariant(type.ToString()[0]);
		}
		
		public static CurrencyType GetCurrencyTypeFromAbbreviation(char abbreviation)
		{
			// Returns the first type in Enum.GetValues order whose initial matches; if two types
			// share an initial, the later one is never returned. An unmatched character throws.
			foreach (CurrencyType type in Enum.GetValues(typeof(CurrencyType)))
			{
				if (abbreviation == GetAbbreviation(type))
				{
					return type;	
				}
			}
			throw new Exception("Unknown Currency Abbreviation: " + abbreviation);
		}
		
		/// <summary>
		/// TryGetValue leaves amount at zero when the type has no entry, which gives the zero
		/// default the whole class relies on.
		/// </summary>
		public ulong GetAmount(CurrencyType type)
		{
			ulong amount = 0;
			m_currencyList.TryGetValue(type, out amount);
			return amount;
		}
		
		public void SetAmount(CurrencyType type, ulong amount)
		{
			if (amount < 0)
			{
				throw new Exception("Currency::SetAmount is less than zero");
			}
			
			m_currencyList[type] = amount; 
		}
		
		public bool HasAmount(CurrencyType type)
		{
			return GetAmount(type) != 0;
		}
		
		/// <summary>
		/// Affordable only if every single type covers its price; one short type fails the whole
		/// check.
		/// </summary>
		public bool CanAfford(Currency price)
		{
			foreach (CurrencyType type in Enum.GetValues(typeof(CurrencyType)))
			{
				if (GetAmount(type) < price.GetAmount(type))
				{
					return false;	
				}
			}
			return true;
		}
		
		/// <summary>
		/// Lowers this instance to the limit and returns the excess. A type whose limit is zero is
		/// treated as unlimited and skipped. Example: 150 Gold with a limit of 100 leaves 100 here
		/// and returns 50 Gold.
		/// </summary>
		public Currency Clamp(Currency limit)
		{
			Currency remainder = new Currency();
			
			foreach (CurrencyType type in Enum.GetValues(typeof(CurrencyType)))
			{
				if (!limit.HasAmount(type))
				{
					continue;
				}
				ulong max = limit.GetAmount(type);
				ulong current = this.GetAmount(type);
				if (current > max)
				{
					ulong diff = current - max;
					remainder.SetAmount(type, diff);
					this.SetAmount(type, max);
				}
			}
			
			return remainder;
		}
		
		/// <summary>
		/// Only the types present in target's dictionary are checked, and only shortfalls are
		/// recorded. Example: holding 30 against a target of 50 records 20; holding 60 records
		/// nothing.
		/// </summary>
		public Currency AdditionalAmountNeeded(Currency target)
		{
			Currency needed = new Currency();
			foreach (KeyValuePair<CurrencyType, ulong> kvp in target.m_currencyList)
			{
				CurrencyType type = kvp.Key;
				ulong currentAmount = GetAmount(type);
				ulong targetAmount = kvp.Value;
				if (currentAmount < targetAmount)
				{
					needed.SetAmount(type, targetAmount - currentAmount);
				}
			}
			return needed;
		}
		
		public bool Any()
		{
			foreach (CurrencyType type in Enum.GetValues(typeof(CurrencyType)))
			{
				if (HasAmount(type))
				{
					return true;
				}
			}
			return false;
		}
		
		/// <summary>
		/// Starts from Gold at 0, so an empty currency reports Gold with amount 0.
		/// </summary>
		public KeyValuePair<CurrencyType, ulong> GetDominantCurrency()
		{
			KeyValuePair<CurrencyType, ulong> dominantPair =
				new KeyValuePair<CurrencyType, ulong>(CurrencyType.Gold, 0);

			foreach (CurrencyType type in Enum.GetValues(typeof(CurrencyType)))
			{
				ulong amount = GetAmount(type);
				// Zero amounts never win. Because the test is strict less-than, a tie goes to the
				// type that comes later in enum order.
				if (amount == 0 || amount < dominantPair.Value)
				{
					continue;
				}

				dominantPair = new KeyValuePair<CurrencyType, ulong>(type, amount);
			}
			return dominantPair;
		}

		public override bool Equals(object obj)
		{
			if (obj == null)
			{
				return false;	
			}
			
			Currency currency = obj as Currency;
			if (currency == null)
			{
				return false;
			}
			
			// Compares through GetAmount, so an explicit zero entry equals a missing one.
			// GetHashCode follows the same rule and stays consistent with this.
			foreach (CurrencyType type in Enum.GetValues(typeof(CurrencyType)))
			{
				if (GetAmount(type) != currency.GetAmount(type))
				{
					return false;
				}
			}
			
			return true;
		}
		
		public override int GetHashCode()
		{
			int hashCode = 0;
			
			foreach (CurrencyType type in Enum.GetValues(typeof(CurrencyType)))
			{
				// XOR of the per-type amount hashes, independent of which types have dictionary
				// entries.
				hashCode = hashCode ^ GetAmount(type).GetHashCode();
			}
			
			return hashCode;
		}
		
		public override string ToString()
		{
			string toString = String.Empty;
			
			// Zero amounts are skipped and no separator is added; for example, 100 Gold alone
			// gives "100g". A result with no text becomes "Empty".
			foreach (CurrencyType type in Enum.GetValues(typeof(CurrencyType)))
			{
				ulong amount = GetAmount(type);
				if (amount == 0)
				{
					continue;
				}
				
				toString += amount.ToString() + GetAbbreviation(type);
			}
			
			if (String.IsNullOrEmpty(toString))
			{
				return "Empty";
			}
			
			return toString;
		}
		
		public static string PrettyName(CurrencyType type)
		{
			return type.ToString();
		}
		
		/// <summary>
		/// Comma-separated amount and enum name per nonzero type; an all-zero currency yields an
		/// empty string, not "Empty".
		/// </summary>
		public string PrettyPrint()
		{
			string toString = String.Empty;
			int count = 0;
			
			foreach (CurrencyType type in Enum.GetValues(typeof(CurrencyType)))
			{
				ulong amount = GetAmount(type);
				if (amount == 0)
				{
					continue;
				}
				
				if (count > 0)
				{
					toString += ", ";
				}
				toString += amount + " " + PrettyName(type);
				count++;
			}
			return toString;
		}
		
		// operator overloads
		public static Currency operator+(Currency lhs, Currency rhs)
		{
			Currency newCurrency = new Currency();
			
			foreach (CurrencyType type in Enum.GetValues(typeof(CurrencyType)))
			{
				ulong amount = 
					lhs.GetAmount(type) + 
					rhs.GetAmount(type);
				newCurrency.SetAmount(type, amount);
			}
			
			return newCurrency;
		}
		
		public static Currency operator-(Currency lhs, Currency rhs)
		{
			Currency newCurrency = new Currency();
			
			foreach (CurrencyType type in Enum.GetValues(typeof(CurrencyType)))
			{
				ulong originalAmount = lhs.GetAmount(type);
				ulong subAmount = rhs.GetAmount(type);
				
				ulong newAmount = 0;
				// Subtraction is floored at zero per type, so 5 minus 8 gives 0 rather than
				// wrapping the unsigned value.
				if (originalAmount > subAmount)
				{
					newAmount = originalAmount - subAmount;
				}
				newCurrency.SetAmount(type, newAmount);
			}
			
			return newCurrency;
		}
		
		public static Currency operator*(Currency lhs, double rhs)
		{
			Currency newCurrency = new Currency();
			
			foreach (CurrencyType type in Enum.GetValues(typeof(CurrencyType)))
			{
				// Convert.ToUInt64 rounds to the nearest whole number, with halves going to the
				// even value; for example, 3 × 1.5 = 4.5 becomes 4.
				ulong amount = 
					System.Convert.ToUInt64(lhs.GetAmount(type) * rhs);
				newCurrency.SetAmount(type, amount);
			}
			
			return newCurrency;
		}
	}
}
