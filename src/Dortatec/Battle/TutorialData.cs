/*
 * Builds a tutorial entry from a PTree. Type stays null when the "Type" value is missing or fails
 * to convert, and Text is read as given.
 */
using Dalrovik.Guts;
using Dalrovik.Guts.PTree;
using UnityEngine;
using Dortatec.Battle;

namespace Dortatec.Battle {
	public class TutorialData
	{
		public TutorialData(PTree data)
		{
			TutorialType type;
			if(data.TryGetAndConvert<TutorialType>("Type", out type)) {
				Type = type;
			}
            
			Text = data.Get<string>("Text");
		}
		
		public TutorialType? Type { get; private set; }
		
		public string Text { get; private set; }
	}
}
