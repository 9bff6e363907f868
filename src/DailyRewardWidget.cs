/*
 * Holds the text and image references that DailyRewardView fills in for one reward day.
 */
using UnityEngine;
using UnityEngine.UI;

public class DailyRewardWidget : MonoBehaviour
{
	public Text rewardTypeText;
	public Text dayLabel;
	public Text rewardCountText;
	public Image rewardIcon;
}
