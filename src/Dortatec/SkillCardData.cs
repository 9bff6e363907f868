/*
 * A card data type with no members beyond CardData.
 */
using Dalrovik.Guts;
using Dortatec.Battle;
using UnityEngine;

namespace Dortatec
{
	public class SkillCardData : CardData
	{

	}
}
