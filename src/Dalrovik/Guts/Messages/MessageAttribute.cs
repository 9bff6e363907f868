using System;

namespace Dalrovik.Guts.Messages
{
	/// <summary>
	/// Marks a public one-parameter method as a MessageBus handler. Handlers of one message are
	/// called in ascending priority, so a smaller value is called first.
	/// </summary>
	[AttributeUsage(AttributeTargets.Method, AllowMultiple=false, Inherited=true)]
	public class MessageAttribute : Attribute
	{
		/// <summary>
		/// Dispatch order among the handlers of one message; smaller is earlier.
		/// </summary>
		public int priority;

		/// <summary>
		/// Uses MessagePriority.Default.
		/// </summary>
		public MessageAttribute() : this(MessagePriority.Default)
		{
		}

		public MessageAttribute(MessagePriority priority) : this((int)priority)
		{
		}

		public MessageAttribute(int priority)
		{
			this.priority = priority;
		}
	}
}
