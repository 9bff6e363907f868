/*
 * Payload-free bus message that only signals a currency change.
 */
using Dalrovik.Guts.PTree;
using UnityEngine;

namespace Dortatec 
{
	public class CurrencyChangedMessage : Dalrovik.Guts.Messages.Message
	{
		
	}
}
