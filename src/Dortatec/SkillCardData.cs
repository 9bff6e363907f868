using Dalrovik.Guts;
using Dalrovik.Guts.Services;
using Dortatec.Battle;
using UnityEngine;

namespace Dortatec
{
	/// <summary>
	/// Adds nothing to CardData; it exists so skill cards form their own type.
	/// </summary>
	public class SkillCardData : CardData
	{

	}
}
