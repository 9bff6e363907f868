namespace Dalrovik.Guts.Messages
{
	/// <summary>
	/// Sent by MultiSceneController when a transition to another multi-scene starts, before the
	/// old one is torn down.
	/// </summary>
	public class MultiSceneTransitionMessage : Message
	{
	}
}
