/*
 * One purchase record, decoded from native JSON keys "1" and "2".
 */
using Newtonsoft.Json;

namespace Dalrovik.Platform.IAP
{

	public sealed class PurchasedProduct
	{
		[ JsonProperty( "1" ) ]
		public string ProductName { get; set; }

		[ JsonProperty( "2" ) ]
		public bool IsSandbox { get; set; }
	}
}
