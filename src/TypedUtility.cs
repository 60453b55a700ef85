using System.Collections.Generic;
using UnityEngine;

namespace Gnog
{
	public static class TypedUtility<T>
	{
		/// <summary>
		/// Shuffles the list in place: each position from the end swaps with a random one at or
		/// before it, so every order is equally likely.
		/// </summary>
		public static void FisherYatesShuffle(List<T> list)
		{
			for (int i = list.Count - 1; i > 0; i--)
			{
				int j = Random.Range(0, i + 1);
				T temp = list[i];
				list[i] = list[j];
				list[j] = temp;
			}
		}
	}
}
