namespace Dalrovik.Guts.Messages
{
	/// <summary>
	/// Named MessageAttribute priorities, in dispatch order.
	/// </summary>
	public enum MessagePriority
	{
		Highest = 0,

		Default = int.MaxValue / 2,

		Low,

		VeryLow,

		Lowest,

		Last = int.MaxValue,
	}
}
