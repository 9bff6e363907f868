using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;
using Dalrovik.Platform.Coroutines;

namespace Dortatec
{
	/// <summary>
	/// Card-pack prize screen: tap the pack open, reveal a card plus extras, then pay for one extra
	/// card, either handed out at random or won through a shuffle game.
	/// </summary>
	public class UIGashapon : MonoBehaviour 
	{
		public enum GashaponType
		{
			GashaponType_One,
			GashaponType_Three,
		}

		public enum GashaponState
		{
			GashaponState_Idle,
			GashaponState_ShowingPack,
			GashaponState_CardRevealed,
			GashaponState_ShufflingExtraCards,
			GashaponState_Done,
		}

		public GashaponType gashaponType;
		public Vector2 cardPosition;
		public Vector2 extraCardPositions;
		public RectTransform [] extraCards;
		public RectTransform [] extraCardBacks;
		public GashaponState gashaponState;
		public GameObject cardPack;
		public string [] cardTitles;
		public Text [] extraCardTitles;
		public GameObject card;
		public Text cardTitle;
		public GameObject youWonLabel;
		public GameObject extraCardLabel;
		public GameObject youWonExtraCardLabel;
		public GameObject pickCardLabel;
		public GameObject tapPackLabel;
		public GameObject payForExtraCardButton;
		public GameObject greyOutPanel;
		public GameObject gashaponSystem;

		int numTaps;
		/// <summary>
		/// Four taps open the pack; the count goes back to zero after opening.
		/// </summary>
		int numTapsToOpen = 4;
		int maxShuffles = 20;
		int numShuffles = 0;
		float shuffleSpeed = 2000f;

		// Use this for initialization
		void Start () 
		{
		}
		
		// Update is called once per frame
		void Update () 
		{
		}

		public void ShowPack()
		{
			numShuffles = 0;

			gashaponSystem.SetActive(true);

			gashaponState = GashaponState.GashaponState_ShowingPack;
		}

		public void TapPack()
		{
			// The player is opening the card pack.
			numTaps++;

			// If you've tapped enough times, open the pack!
			if(numTaps >= numTapsToOpen)
			{
				numTaps = 0;

				RevealCard();
			}
		}

		public void RevealCard()
		{
			gashaponState = GashaponState.GashaponState_CardRevealed;

			// The card pack has been opened and it's showing the player what card they won.
			cardPack.SetActive(false);
			card.SetActive(true);
			// Titles are drawn with replacement, so duplicates can appear.
			cardTitle.text = cardTitles[Random.Range(0, cardTitles.Length)];

			tapPackLabel.SetActive(false);
			youWonLabel.SetActive(true);

			RevealExtraCards();
		}

		public void RevealExtraCards()
		{
			// The player also won extra cards, show those.
			extraCardLabel.SetActive(true);

			for(int index = 0; index < extraCards.Length; index++)
			{
				extraCards[index].gameObject.SetActive(true);
				// extraCardTitles must be at least as long as extraCards.
				extraCardTitles[index].text = cardTitles[Random.Range(0, cardTitles.Length)];
			}

			payForExtraCardButton.SetActive(true);
		}
		
		// This function is for when the player clicks
		// anywhere offscreen to continue to the next screen.
		// Obnoxious, but works for testing :}
		public void ClickedBackground()
		{
			// Only a finished round resets; clicks in any other state are ignored.
			if(gashaponState == GashaponState.GashaponState_Done)
			{
				gashaponState = GashaponState.GashaponState_Idle;
				card.SetActive(false);
				youWonExtraCardLabel.SetActive(false);
				cardPack.SetActive(true);
				youWonLabel.SetActive(false);
				tapPackLabel.SetActive(true);

				for(int index = 0; index < extraCards.Length; index++)
				{
					extraCards[index].gameObject.SetActive(false);
					extraCardBacks[index].gameObject.SetActive(false);
				}
				
				gashaponSystem.SetActive(false);
			}
		}

		public void PayForExtraCard()
		{
			// if its a one shot... they got one!
			if(gashaponType == GashaponType.GashaponType_One)
			{
				// The upper bound is exclusive, so this yields 0 to 2 and assumes three extra
				// cards.
				int card = Random.Range(0, 3);

				for(int index = 0; index < extraCards.Length; index++)
				{
					if(index != card)
						extraCards[index].gameObject.SetActive(false);
				}

				youWonExtraCardLabel.SetActive(true);
				extraCardLabel.SetActive(false);

				gashaponState = GashaponState.GashaponState_Done;
			}
			// They paid to play the shuffle game.
			else if(gashaponType == GashaponType.GashaponType_Three)
			{
				for(int index = 0; index < extraCards.Length; index++)
				{
					extraCardBacks[index].gameObject.SetActive(true);
				}
				// Started by name, which lets DoNextShuffle chain further rounds by name as well.
				StartCoroutine("ShuffleCards");
			}

			payForExtraCardButton.SetActive(false);
		}

		/// <summary>
		/// The index comes from the clicked card; its back is hidden so the picked card shows face
		/// up.
		/// </summary>
		public void PickCard(int index)
		{
			int card = index;

			for(int i = 0; i < extraCards.Length; i++)
			{
				if(i != card)
					extraCards[i].gameObject.SetActive(false);
			}
			
			pickCardLabel.SetActive(false);
			extraCardBacks[card].gameObject.SetActive(false);

			youWonExtraCardLabel.SetActive(true);
			extraCardLabel.SetActive(false);

			gashaponState = GashaponState.GashaponState_Done;
		}

		#region ShuffleEvents
		// This function swaps the positions of two random cards
		IEnumerator ShuffleCards()
		{
			// Get two random card indices
			int card1 = Random.Range(0, 3);
			// Indices 0 to 2 assume exactly three cards; the loop below needs at least two to end.
			int card2 = Random.Range(0, 3);
			int largerCard = 0;
			int smallerCard = 0;

			// Make sure they aren't the same
			while(card2 == card1)
				card2 = Random.Range(0, 3);

			// Figure out which one is further right
			if(extraCards[card1].anchoredPosition.x > extraCards[card2].anchoredPosition.x)
			{
				largerCard = card1;
				smallerCard = card2;
			}
			else
			{
				largerCard = card2;
				smallerCard = card1;
			}
			
			// Load it up
			bool shuffleComplete = false;
			float totalDistance = Mathf.Abs(extraCards[card2].anchoredPosition.x - 
			                                extraCards[card1].anchoredPosition.x);
			float distanceShuffled = 0;
			Debug.Log(totalDistance);

			while(! shuffleComplete)
			{
				// shhhhhhuff..over
				float shuffleAmount = Mathf.Min(shuffleSpeed * Time.deltaTime, 
				                                  totalDistance - distanceShuffled);
				
				distanceShuffled += shuffleAmount;
				
				extraCards[largerCard].anchoredPosition -= Vector2.right * shuffleAmount;
				extraCards[smallerCard].anchoredPosition += Vector2.right * shuffleAmount;
				
				if(distanceShuffled >= totalDistance)
				{
					shuffleComplete = true;
					numShuffles++;

					// After 20 swaps the player is asked to pick instead of another round
					// starting.
					if(numShuffles >= maxShuffles)
					{
						pickCardLabel.SetActive(true);
						extraCardLabel.SetActive(false);
					}
					else
					{
						StartCoroutine("DoNextShuffle");
					}
					
					yield return true;
				}
				else
				{
					yield return false;
				}
			}
		}

		// Wait 1/100th of a second before the next shuffle
		IEnumerator DoNextShuffle()
		{
			// Short pause between swaps; each swap runs as a fresh coroutine.
			yield return new TimeRoutine(.01f);

			StartCoroutine("ShuffleCards");
		}
		#endregion ShuffleEvents
	}
}
