/*
 * Declares three payload-free bus messages that signal changes to experience rank, XP and level.
 */
using UnityEngine;
using Dalrovik.Guts.PTree;

namespace Dortatec 
{
	public class ExperienceRankChangedMessage : Dalrovik.Guts.Messages.Message
	{
		
	}

	public class ExperienceXpChangedMessage : Dalrovik.Guts.Messages.Message
	{
		
	}

	public class ExperienceLevelChangedMessage : Dalrovik.Guts.Messages.Message
	{
		
	}
}
