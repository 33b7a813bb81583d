/*
 * Every instance draws from one static System.Random seeded with SEED and exposes it through the
 * VeldariaRandom methods. reset swaps in a fresh generator, so it rewinds the sequence for every
 * instance at once.
 */
using System;

namespace drarira.util
{
	/// <summary>
	/// ゲーム進行用の乱数。全インスタンスで一つの列を共有し、reset()で同じ列を最初からやり直す
	/// (GameManager.gameRandom.reset()でGameObjectManager.randomも戻る)
	/// </summary>
	public class GameRandom : VeldariaRandom
	{
		public const int SEED = 0;
		private static Random random = new Random(SEED);

		/// <summary>
		/// 乱数の列を最初に戻す
		/// </summary>
		public void reset()
		{
			random = new Random(SEED);
		}

		public float randFloat()
		{
			return (float)random.NextDouble();
		}

		public float randFloat(float max)
		{
			return (float)(random.NextDouble() * max);
		}

		public float randFloat(float min, float max)
		{
			return (float)((random.NextDouble() * (max - min)) + min);
		}

		public int randInt()
		{
			return random.Next();
		}

		public int randInt(int max)
		{
			return random.Next(max);
		}

		public int randInt(int min, int max)
		{
			// As with System.Random, max is exclusive here, and in randInt(max) too.
			return random.Next(min, max);
		}
	}
}
