/*
 * Drives a per-frame shake offset around a rest point (x, y). Each cycle picks a random direction
 * and power, moves out for half the cycle, comes back and snaps to the rest point. It repeats for
 * count cycles, or without end if count is negative. init must be called before action(), which
 * runs once per frame and returns false once the shake is finished.
 */
using System;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;
using Microsoft.Xna.Framework;

namespace drarira.util
{
    public class Shake
    {
        /// <summary>
        /// fVal holds rest x, rest y, minimum power, maximum power, direction in degrees and step
        /// per frame. iVal holds cycle count, frames per cycle, the first-step flag at 3, finished
        /// cycles at 4 and the frame counter at 5.
        /// </summary>
        private float[] fVal = new float[6];
        private int[] iVal = new int[6];

        public float x;
        public float y;

        public bool activeFlag;

        private static Random random = new Random();

        public void init(float x, float y, int count, float lowPow, float maxPow, int time)
        {
            this.x = x;
            this.y = y;

            fVal[0] = x;
            fVal[1] = y;

            fVal[2] = lowPow;
            fVal[3] = maxPow;

            iVal[0] = count;
            iVal[1] = time;

            iVal[4] = 0;
            iVal[5] = 0;

            iVal[3] = 1;

            activeFlag = true;
        }

        public bool action()
        {

			if(activeFlag){

				if (iVal[3] == 1)
				{
					fVal[4] = randFloat(0, 359);
					// The step is the power divided by half the cycle, using integer division, so
					// the outward half covers about the full power; e.g. power 10 and time 10 give
					// 2 per frame.
					fVal[5] = randFloat(fVal[2], fVal[3]) / (iVal[1] / 2);
					iVal[3] = 0;
				}

				if (iVal[1] / 2 > iVal[5])
				{
					x += fVal[5] * (float)Math.Cos(MathHelper.ToRadians(fVal[4]));
					y += fVal[5] * (float)Math.Sin(MathHelper.ToRadians(fVal[4]));
				}
				else
				{
					x += fVal[5] * (float)Math.Cos(MathHelper.ToRadians(fVal[4] + 180));
					y += fVal[5] * (float)Math.Sin(MathHelper.ToRadians(fVal[4] + 180));
				}

				// The snap back to (fVal[0], fVal[1]) cancels any drift left after the uneven
				// outward and return frame counts.
				if(iVal[1] == iVal[5])
				{
					x = fVal[0];
					y = fVal[1];
					iVal[4]++;
					if (iVal[0] < 0 || iVal[4] < iVal[0])
					{
						// The next cycle turns the direction by a random 0–90° from the last one.
						fVal[4] = (fVal[4] + randFloat(0, 90)) % 360;
						fVal[5] = randFloat(fVal[2], fVal[3]) / (iVal[1] / 2);
						iVal[5] = 0;
					}
					else
					{
						activeFlag = false;
						return false;
					}
				}
				else
				{
					iVal[5]++;
				}

				return true;
			}

			return false;
        }

        public static float randFloat(float min, float max)
        {
            if (max == min)
            {
                return min;
            }
            // Uniform in [min, max) from one shared Random.
            return (float)random.NextDouble() * (max - min) + min;
        }


    }
}
