namespace drarira.util
{
	/// <summary>
	/// 乱数を用意してくれるクラスのインターフェース
	/// </summary>
	public interface VeldariaRandom
	{
		/// <summary>
		/// 0.0～1.0の乱数を作る
		/// </summary>
		/// <returns></returns>
		float randFloat();

		/// <summary>
		/// 0.0～maxの乱数を作る
		/// </summary>
		/// <param name="max">乱数の最大値</param>
		/// <returns></returns>
		float randFloat(float max);
		
		/// <summary>
		/// minからmaxの乱数を作る
		/// </summary>
		/// <param name="min">乱数の最小値</param>
		/// <param name="max">乱数の最大値</param>
		/// <returns></returns>
		float randFloat(float min, float max);

		/// <summary>
		/// 0～max-1の乱数を作る
		/// </summary>
		/// <param name="max">乱数の最大値</param>
		/// <returns></returns>
		int randInt(int max);

		/// <summary>
		/// min～max-1の乱数を作る
		/// </summary>
		/// <param name="min">乱数の最小値</param>
		/// <param name="max">乱数の最大値</param>
		/// <returns></returns>
		int randInt(int min, int max);

        /// <summary>
        /// 0～INT32の乱数を作る
        /// </summary>
        /// <returns></returns>
        int randInt();
	}
}
