/*
 * Adjusts the shared rank values in ShootingInfo on game events. rankRate is clamped to -100 to
 * 100 after each change. rankVal accumulates amounts computed from the rate before that change.
 * Events with empty bodies leave both values as they are.
 */
using System;
namespace drarira.game_object
{

	public class EnemyLevelManager
	{
		public static void time()
		{
		}

		public static void burstZako()
		{
			// Only a positive rate adds to rankVal. A rate of 50 adds 5, and the rate becomes 51.
			if (drarira.shooting_info.ShootingInfo.rankRate > 0f) {
				drarira.shooting_info.ShootingInfo.rankVal += drarira.shooting_info.ShootingInfo.rankRate / 10f;
			}
			drarira.shooting_info.ShootingInfo.rankRate += 1f;
			drarira.shooting_info.ShootingInfo.rankRate = Microsoft.Xna.Framework.MathHelper.Clamp(drarira.shooting_info.ShootingInfo.rankRate,-100f,100f);
		}

		public static void stopMagic()
		{
			if (drarira.shooting_info.ShootingInfo.rankRate > 0f) {
				// A rate of 50 adds 250 to rankVal, and the rate becomes 70.
				drarira.shooting_info.ShootingInfo.rankVal += drarira.shooting_info.ShootingInfo.rankRate * 5f;
			}
			drarira.shooting_info.ShootingInfo.rankRate += 20f;
			drarira.shooting_info.ShootingInfo.rankRate = Microsoft.Xna.Framework.MathHelper.Clamp(drarira.shooting_info.ShootingInfo.rankRate,-100f,100f);
		}

		public static void attackHacking()
		{
			if (drarira.shooting_info.ShootingInfo.rankRate > 0f) {
				drarira.shooting_info.ShootingInfo.rankVal += drarira.shooting_info.ShootingInfo.rankRate / 10f;
			}
			drarira.shooting_info.ShootingInfo.rankRate += 1f;
			drarira.shooting_info.ShootingInfo.rankRate = Microsoft.Xna.Framework.MathHelper.Clamp(drarira.shooting_info.ShootingInfo.rankRate,-100f,100f);
		}

		public static void elementField()
		{
		}

		public static void burstBoss()
		{
		}

		public static void burstMiddleBoss()
		{
		}

		public static void noBomb()
		{
		}

		public static void noMiss()
		{
		}

		public static void miss()
		{
			// With the rate inside the clamp range, this adds zero or less. A rate of 20 adds
			// -8000 to rankVal, and the rate becomes -80.
			drarira.shooting_info.ShootingInfo.rankVal += (drarira.shooting_info.ShootingInfo.rankRate - 100f) * 100f;
			drarira.shooting_info.ShootingInfo.rankRate -= 100f;
			drarira.shooting_info.ShootingInfo.rankRate = Microsoft.Xna.Framework.MathHelper.Clamp(drarira.shooting_info.ShootingInfo.rankRate,-100f,100f);
		}

		public static void gameOver()
		{
		}

		public static void bomb()
		{
			// A rate of 20 adds (20 - 100) * 10 = -800 to rankVal, and the rate becomes 10.
			drarira.shooting_info.ShootingInfo.rankVal += (drarira.shooting_info.ShootingInfo.rankRate - 100f) * 10f;
			drarira.shooting_info.ShootingInfo.rankRate -= 10f;
			drarira.shooting_info.ShootingInfo.rankRate = Microsoft.Xna.Framework.MathHelper.Clamp(drarira.shooting_info.ShootingInfo.rankRate,-100f,100f);
		}

		public static void passedBoss()
		{
		}

		public static void passedMiddleBoss()
		{
		}
	}
}
