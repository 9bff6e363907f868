namespace Dalrovik.Guts.Messages
{
	/// <summary>
	/// Named MessageAttribute priorities, in dispatch order. Default is the int value 1073741823
	/// (int.MaxValue / 2) that many handlers write out.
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
