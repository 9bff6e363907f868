/*
 * Holds one store product as read from native JSON. Each property maps to a numeric-string key
 * from "1" to "8", and these keys must match the ones the native side writes.
 */
using Newtonsoft.Json;

namespace Dalrovik.Platform.IAP
{
	public sealed class Product
	{
		[ JsonProperty( "1" ) ]
		public string ProductName { get; set; }

		[ JsonProperty( "2" ) ]
		public string ProductId { get; set; }

		[ JsonProperty( "3" ) ]
		public float Price { get; set; }

		[ JsonProperty( "4" ) ]
		public float USDPrice { get; set; }

		[ JsonProperty( "5" ) ]
		public string CurrencyCode { get; set; }

		[ JsonProperty( "6" ) ]
		public string PriceString { get; set; }

		[ JsonProperty( "7" ) ]
		public string Title { get; set; }

		[ JsonProperty( "8" ) ]
		public string Description { get; set; }
	}
	
}
