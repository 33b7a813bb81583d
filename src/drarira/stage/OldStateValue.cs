/*
 * Animates one float over ticks: configuration fields (mode in div, start, optional middle and end
 * targets, optional random upper bounds, rate a and frame count) become run values in init, and
 * each action call moves val one step and then counts runFrame. action runs init itself on its
 * first call. copy clones only the configuration into another instance and clears its init flag,
 * so that instance restarts with fresh random picks. All instances share the static rand.
 */
using System;
using Microsoft.Xna.Framework;

namespace drarira.stage
{
    public class OldStateValue
    {
        /// <summary>
        /// Mode codes for div; a default-constructed instance has div 0, which matches none of
        /// them, so val stays at runStartVal.
        /// </summary>
        public const int UNIFORM1 = 1;
        public const int UNIFORM2 = 2;
        public const int UNIFORM3 = 3;
        public const int ACCELERATE1 = 4;
        public const int ACCELERATE2 = 5;
        public const int LEAP = 6;
        public const int NONE = 7;

        public int div;

        public float startVal;
        public float middleVal;
        public float endVal;

        /// <summary>
        /// With randomFlag set, init draws each run target between the fixed value and its partner
        /// here, e.g. between startVal and startRandomVal.
        /// </summary>
        public float startRandomVal;
        public float middleRandomVal;
        public float endRandomVal;

        public bool middleFlag;
        public bool randomFlag;

        /// <summary>
        /// Step per tick in UNIFORM2 and UNIFORM3, acceleration in ACCELERATE1 and ACCELERATE2, and
        /// lerp fraction in LEAP.
        /// </summary>
        public float a;

        /// <summary>
        /// Tick count; UNIFORM3 and ACCELERATE2 run without end when it is zero or less, and
        /// UNIFORM2 and ACCELERATE1 ignore it.
        /// </summary>
        public int frame;



        private bool isInit;
        public float val;
        public int runFrame;
        public float runStartVal;
        public float runMiddleVal;
        public float runEndVal;
        public float speed1;
        public float speed2;
        public bool runMiddleFlag;
        public static Random rand = new Random();

        public OldStateValue()
        {

        }

        /// <summary>
        /// Fixed value: NONE mode never changes val, so it stays at v.
        /// </summary>
        public OldStateValue(int v)
        {
            div =NONE;
            startVal = v;
            endVal = v;
            middleFlag = false;
            randomFlag = false;
        }


        /// <summary>
        /// Uniform in [s, e) or, when e is below s, in (e, s]; e.g. s 10, e 4 gives values in (4,
        /// 10].
        /// </summary>
        public float randFloat(float s, float e)
        {
            return (float)(rand.NextDouble() * (e - s) + s);
        }

        /// <summary>
        /// Starts a run: picks run targets, sets val to the start target, resets runFrame and
        /// precomputes the speeds the chosen mode needs.
        /// </summary>
        public void init()
        {
            runFrame = 0;
            if (randomFlag)
            {
                runStartVal = randFloat(startVal, startRandomVal);
                runMiddleVal = randFloat(middleVal, middleRandomVal);
                runEndVal = randFloat(endVal, endRandomVal);
            }
            else
            {
                runStartVal = startVal;
                runMiddleVal = middleVal;
                runEndVal = endVal;
            }

            val = runStartVal;

            if (div == UNIFORM1)
            {
                if (middleFlag)
                {
                    // The middle split uses integer frame / 2; e.g. start 0, middle 10, end 4,
                    // frame 5 gives speed1 5 for two ticks (val 10) and speed2 -2 for three (val
                    // 4).
                    speed1 = (runMiddleVal - runStartVal) / (frame / 2);
                    speed2 = (runEndVal - runMiddleVal) / (frame - frame / 2);
                }
                else
                {
                    speed1 = (runEndVal - runStartVal) / frame;
                }
            }
            else if (div == UNIFORM2)
            {
                // Used as given, so a must point toward the end target for UNIFORM2 to reach it
                // and clamp there.
                speed1 = a;
            }
            else if (div == UNIFORM3)
            {
                speed1 = a;
            }
            else if (div == ACCELERATE1)
            {
                runMiddleFlag = false;
                speed1 = 0;
                // Only the size of a counts; its sign is set toward the first target (the middle
                // if used, else the end), and speed1 is the velocity built up from rest.
                speed2 = System.Math.Abs(a);
                if (middleFlag)
                {
                    if (runStartVal > runMiddleVal)
                    {
                        speed2 *= -1;
                    }
                }
                else
                {
                    if (runStartVal > runEndVal)
                    {
                        speed2 *= -1;
                    }
                }
            }
            else if (div == ACCELERATE2)
            {
                speed1 = 0;
            }
            else if (div == LEAP)
            {
                if (middleFlag)
                {
                    runMiddleFlag = false;
                }
            }

            isInit = true;
        }
        /// <summary>
        /// One tick: lazy init, then the mode's step, then runFrame++ in every mode.
        /// </summary>
        public void action()
        {
            if (!isInit)
            {
                init();
            }

            if (div == UNIFORM1)
            {
                if (middleFlag)
                {
                    // UNIFORM1 stops changing val after frame ticks.
                    if (runFrame < frame / 2)
                    {
                        val += speed1;
                    }
                    else if (runFrame < frame)
                    {
                        val += speed2;
                    }
                }
                else
                {
                    if (runFrame < frame)
                    {
                        val += speed1;
                    }
                }
            }
            else if (div == UNIFORM2)
            {
                // UNIFORM2 clamps at the end target from either side, then stays there.
                if (runStartVal < runEndVal)
                {
                    if (val < runEndVal)
                    {
                        val += speed1;
                        if (val > runEndVal)
                        {
                            val = runEndVal;
                        }
                    }
                }
                else
                {
                    if (val > runEndVal)
                    {
                        val += speed1;
                        if (val < runEndVal)
                        {
                            val = runEndVal;
                        }
                    }
                }
            }
            else if (div == UNIFORM3)
            {
                if (runFrame < frame || frame <= 0)
                {
                    val += speed1;
                }
            }
            else if (div == ACCELERATE1)
            {
                if (middleFlag)
                {
                    if (runMiddleFlag)
                    {
                        if ((speed2 > 0 && val < runEndVal) || (speed2 < 0 && val > runEndVal))
                        {
                            speed1 += speed2;
                            val += speed1;
                            if ((speed2 > 0 && val > runEndVal) || (speed2 < 0 && val < runEndVal))
                            {
                                val = runEndVal;
                            }
                        }
                    }
                    else
                    {
                        if ((speed2 > 0 && val < runMiddleVal) || (speed2 < 0 && val > runMiddleVal))
                        {
                            speed1 += speed2;
                            val += speed1;
                            // Passing the middle snaps val to it and restarts from rest toward the
                            // end; e.g. a 1, from 0 to middle 5: velocity 1, 2, 3 gives val 1, 3,
                            // 6, which is snapped to 5.
                            if ((speed2 > 0 && val >= runMiddleVal) || (speed2 < 0 && val <= runMiddleVal))
                            {
                                val = runMiddleVal;
                                runMiddleFlag = true;
                                speed1 = 0;
                                speed2 = System.Math.Abs(a);
                                if (runMiddleVal > runEndVal)
                                {
                                    speed2 *= -1;
                                }
                            }
                        }
                    }
                }
                else
                {
                    if ((speed2 > 0 && val < runEndVal) || (speed2 < 0 && val > runEndVal))
                    {
                        speed1 += speed2;
                        val += speed1;
                        if ((speed2 > 0 && val > runEndVal) || (speed2 < 0 && val < runEndVal))
                        {
                            val = runEndVal;
                        }
                    }
                }
            }
            else if (div == ACCELERATE2)
            {
                if (runFrame < frame || frame <= 0)
                {
                    speed1 += a;
                    val += speed1;
                }
            }
            else if (div == LEAP)
            {
                // LEAP covers fraction a of the remaining gap each tick; e.g. a 0.5 from 0 toward
                // 8 gives 4, 6, 7.
                if (middleFlag)
                {
                    if (runMiddleFlag)
                    {
                        val = MathHelper.Lerp(val, runEndVal, a);
                    }
                    else
                    {
                        val = MathHelper.Lerp(val, runMiddleVal, a);
                        // Without a frame count the switch needs val to equal the middle exactly;
                        // with one, it switches on the tick where runFrame, counted before its
                        // increment, reaches frame.
                        if (frame <= 0)
                        {
                            if (val == runMiddleVal)
                            {
                                runMiddleFlag = true;
                            }
                        }
                        else
                        {
                            if (frame <= runFrame)
                            {
                                runMiddleFlag = true;
                            }
                        }
                    }
                }
                else
                {
                    val = MathHelper.Lerp(val, runEndVal, a);
                }
            }

            runFrame++;
        }



        /// <summary>
        /// Copies configuration from this instance into c, but not run state; c reinitialises on
        /// its next action and draws new random targets.
        /// </summary>
        public void copy(OldStateValue c)
        {
            c.div = div;
            c.startVal = startVal;
            c.middleVal = middleVal;
            c.endVal = endVal;
            c.startRandomVal = startRandomVal;
            c.middleRandomVal = middleRandomVal;
            c.endRandomVal = endRandomVal;
            c.middleFlag = middleFlag;
            c.randomFlag = randomFlag;
            c.a = a;
            c.frame = frame;
            c.isInit = false;
        }
    }
}
