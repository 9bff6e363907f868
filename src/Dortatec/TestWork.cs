/*
 * Context-menu test of a least-significant-digit radix sort with 8 buckets. Test fills the list
 * with a random permutation of 0..size-1, then runs five passes over 3-bit digits, logging the
 * list after each pass, and prints all the rows in one Debug.Log. Five passes cover 15 bits, which
 * is enough for sizes up to 32768.
 */
using UnityEngine;
using System.Collections.Generic;

namespace Dortatec
{
	public class TestWork : MonoBehaviour
	{
		public int size = 200;

		const int bucketSize = 8;
		const int shift = 3;

		List<int> array = new List<int>();
		List<int>[] buckets = new List<int>[bucketSize];

		[ContextMenu("Test")]
		void Test()
		{
			for (int i = 0; i < bucketSize; i++)
			{
				buckets[i] = new List<int>();
			}

			for (int i = 0; i < size; i++)
			{
				// Inserting i at a random index in 0..i builds a uniformly shuffled permutation.
				array.Insert(Random.Range(0, i + 1), i);
			}

			Log();
			for (int digit = 0; digit < 5; digit++)
			{
				Radix(digit);
				Log();
			}

			Print();
		}
		
		string strArray = string.Empty;
		void Log()
		{
			for (int i = 0; i < size; i++)
			{
				strArray += (array[i] + 1).ToString() + ",";
			}

			strArray += "\n";
		}

		void Print()
		{
			Debug.Log(strArray);
			strArray = string.Empty;
		}
		
		void Radix(int digit)
		{
			for (int i = 0; i < size; i++)
			{
				int index = ((array[i] >> (digit * shift)) % bucketSize);
				buckets[index].Add(array[i]);
			}

			array.Clear();
			for (int i = 0; i < bucketSize; i++)
			{
				for (int j = 0; j < buckets[i].Count; j++)
				{
					array.Add(buckets[i][j]);
				}

				buckets[i].Clear();
			}
		}
	}
}
