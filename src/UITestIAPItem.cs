/*
 * Writes an icon, title, price and amount into UI fields, skipping any field that is null and any
 * value that is null, empty or zero.
 */
using UnityEngine;
using UnityEngine.UI;

public class UITestIAPItem : MonoBehaviour {

	public Image icon;
	public Text title;
	public Text content;
	public Text price;

	public void SetInfo(Sprite newIcon, string newTitle, float newPrice, int newContent){
		if (newIcon != null && icon != null) {
			icon.sprite = newIcon;
		}
		if (newTitle != string.Empty && title != null) {
			title.text = newTitle;
		}
		if (newPrice != 0 && price != null) {
			// The price is prefixed with a dollar sign and formatted by the current culture.
			price.text = "$" + newPrice.ToString();
		}
		if (newContent != 0 && content != null) {
			content.text = newContent.ToString ();
		}
	}
}
