// Written for the port from its callers in src/; the first commit has no source for this class.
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
