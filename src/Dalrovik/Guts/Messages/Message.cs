/*
 * Empty base class; bus handlers must take a subclass of it.
 */
using UnityEngine;

namespace Dalrovik.Guts.Messages
{
	public class Message
	{
	}
}
