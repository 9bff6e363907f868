/*
 * Fills test store item widgets from fixed parallel arrays, where index i of every array describes
 * item i.
 */
using UnityEngine;

public class UITestIAPGen : MonoBehaviour {

	public UITestIAPItem[] iapItems;
	public Sprite[] iapIcons;

	int[] iapIconIndexes = {9, 6, 8, 3, 0, 2, 12, 11, 10, 7, 5, 4, 1, 13 };
	float[] iapPrices = {1.99f, 4.99f, 9.99f, .99f, 1.99f, 4.99f, .99f, 19.99f, 49.99f, 99.99f, 9.99f, 19.99f, 49.99f, 4.99f };
	int[] iapContents = {15, 45, 110, 2500, 7500, 25000, 1, 250, 750, 1875, 75000, 225000, 600000, 1 };
	string[] iapTitles = {"PILE OF MEDALS", "CASE OF MEDALS", "MOUNTAIN OF MEDALS", "PILE OF GOLD", "CASE OF GOLD", "MOUNTAIN OF GOLD", "REFILL ENERGY", "VAULT OF MEDALS", "CARRIER OF MEDALS", "MEGA MEDALS", "VAULT OF GOLD", "CARRIER OF GOLD", "MEGA GOLD", "INFINITE ENERGY" };

	public void GenerateIAP () {
		for(int i=0; i<iapItems.Length; i++)
		{
			// An icon index outside iapIcons skips that item completely and leaves its widget
			// unchanged; for example, index 13 needs at least 14 icons.
			if(iapIconIndexes[i] > -1 && iapIconIndexes[i] < iapIcons.Length)
			{
				iapItems[i].SetInfo(iapIcons[iapIconIndexes[i]], iapTitles[i], iapPrices[i], iapContents[i]);
			}
		}
	}

}
