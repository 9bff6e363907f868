/*
 * Lays out map nodes at random spots inside a margin-bounded area of mapRect and links consecutive
 * nodes with lines. Start computes that area and a minimum spacing of a fifth of the screen width.
 * PlaceNodesRandomly picks spaced points, assigns them to nodes from left to right, and aims and
 * measures each line. Pressing Space unlocks currNodeIndex: a coroutine grows line nodeIndex-1
 * over lerpTime seconds, then swaps the node's sprite and advances the index.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;

namespace Dortatec
{
	public class UIMap : MonoBehaviour 
	{
		public RectTransform [] nodes;
		public RectTransform [] connectingLines;
		public Sprite unlockedNode;
		public RectTransform mapRect;

		float sectorWidth;
		float sectorHeight;
		float widthFrac = .18f;
		float heightFrac = .30f;
		int numXSectors = 4;
		int numYSectors = 4;
		Vector2 gridOrigin;
		List<Vector2> nodePoints = new List<Vector2>();
		float [] lineLengths = new float[4];
		float minPointDistance;

		float lerpTime = 1;
		int currNodeIndex = 1;

		// Use this for initialization
		void Start () 
		{
			// Margins are widthFrac of the width and heightFrac of the height on each side; e.g. a
			// width of 1000 gives origin x 180 and sectorWidth (1000-360)/4 = 160, so x spans
			// 180..820.
			gridOrigin = new Vector2(mapRect.rect.width * widthFrac, mapRect.rect.height * heightFrac);
			sectorWidth = (mapRect.rect.width - 
			               (2 * widthFrac * mapRect.rect.width)) / numXSectors;
			sectorHeight = (mapRect.rect.height - 
			                (2 * heightFrac * mapRect.rect.height)) / numYSectors;

			minPointDistance = Screen.width / 5.0f;

			PlaceNodesRandomly();
		}

		public void PlaceNodesRandomly()
		{
			for (int i = 0; i < nodes.Length; i++)
			{
				Vector2 point = 
					new Vector2(Random.Range(gridOrigin.x, gridOrigin.x + (numXSectors * sectorWidth)), 
				           Random.Range(gridOrigin.y, gridOrigin.y + (numYSectors * sectorHeight)));
				// After 41 redraws the latest point is kept without a check, so placement always
				// ends even when spacing cannot be met.
				int attempts = 0;
				while(!CheckPoint(point))
				{
					point = new Vector2(Random.Range(gridOrigin.x, gridOrigin.x + (numXSectors * sectorWidth)), 
					                    Random.Range(gridOrigin.y, gridOrigin.y + (numYSectors * sectorHeight)));
					if(attempts >= 40)
						break;
					attempts++;
				}

				nodePoints.Add(point);
			}

			List<int> indicesUsed = new List<int>();
			for(int index = 0; index < nodes.Length; index++)
			{
				// Selection sort on x, starting from the largest float so any unused point can win.
				float smallestX = float.MaxValue;
				// Each pass takes the smallest unused x, so nodes[0] gets the leftmost point and
				// the nodes run left to right.
				int ptIndex = 0;
				for(int i = 0; i < nodes.Length; i++)
				{
					if(nodePoints[i].x < smallestX && !indicesUsed.Contains(i))
					{
						smallestX = nodePoints[i].x;
						ptIndex = i;
					}
				}
				nodes[index].anchoredPosition = nodePoints[ptIndex];

				indicesUsed.Add(ptIndex);
			}

			SetConnectingLines();
		}

		public bool CheckPoint(Vector2 pos)
		{
			bool valid = true;

			for(int i = 0; i < nodePoints.Count; i++)
			{
				if(Vector2.Distance(pos, nodePoints[i]) < minPointDistance)
					valid = false;
			}

			return valid;
		}

		public void SetConnectingLines()
		{
			for(int i = 0; i < connectingLines.Length; i++)
			{
				connectingLines[i].anchoredPosition = nodes[i].anchoredPosition;
				// Line i spans nodes i and i+1, so connectingLines may hold at most nodes.Length-1
				// entries, and at most four, the size of lineLengths.
				float deltaX = nodes[i + 1].transform.position.x - nodes[i].transform.position.x;
				float deltaY = nodes[i + 1].transform.position.y - nodes[i].transform.position.y;
				float angle = Mathf.Atan2(deltaY, deltaX);
				connectingLines[i].transform.localEulerAngles = Vector3.forward * angle * Mathf.Rad2Deg;

				lineLengths[i] = Vector2.Distance(nodes[i].anchoredPosition, nodes[i + 1].anchoredPosition);
			}
		}

		void Update () 
		{
			if(Input.GetKeyDown(KeyCode.Space))
			{
				UnlockNode(currNodeIndex);
			}
		}

		IEnumerator AnimateLine(int nodeIndex)
		{
			float t = 0;
			connectingLines[nodeIndex - 1].gameObject.SetActive(true);
			while(t/lerpTime < 1)
			{
				// Clamping the step to lerpTime - t lands t exactly on lerpTime, so the final
				// width equals the stored line length.
				t += Mathf.Min(Time.deltaTime, lerpTime - t);
				connectingLines[nodeIndex - 1].sizeDelta = 
					new Vector2(((t/lerpTime) * lineLengths[nodeIndex - 1]), connectingLines[nodeIndex - 1].rect.height);
				Debug.Log(connectingLines[nodeIndex - 1].rect.width);

				if(t/lerpTime >= 1)
					yield return true;
				else
					yield return false;
			}

			nodes[nodeIndex].GetComponent<Image>().sprite = unlockedNode;
			currNodeIndex++;
		}

		public void UnlockNode(int nodeIndex)
		{
			connectingLines[nodeIndex - 1].gameObject.SetActive(true);
			StartCoroutine("AnimateLine", nodeIndex);
		}
	}
}
