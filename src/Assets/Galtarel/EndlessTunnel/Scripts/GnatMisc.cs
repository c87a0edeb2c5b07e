/*
 * Shared helpers: a shuffle that returns a permuted copy and leaves the input untouched, drawing
 * from one shared Random; a remainder that stays non-negative; and the projection of a vector onto
 * a direction.
 */
using UnityEngine;

public static class GnatMisc
{
	public static System.Random random = new System.Random ();

	public static T[] RandomPermutation<T> (T[] array)
	{
		T[] shuffled = (T[])array.Clone ();
		for (int i = shuffled.Length - 1; i > 0; i--) {
			int j = random.Next (i + 1);
			T t = shuffled [i];
			shuffled [i] = shuffled [j];
			shuffled [j] = t;
		}
		return shuffled;
	}

	// A remainder that is never negative
	public static int mod (int a, int n)
	{
		// Adding n before the second remainder lifts negative results: mod(-1, 5) is (-1 + 5) % 5
		// = 4.
		return (a % n + n) % n;
	}

	public static Vector3 Project (Vector3 vector, Vector3 direction)
	{
		return direction * (Vector3.Dot (vector, direction) / Vector3.Dot (direction, direction));
	}
}
