/*
 * Mixes up to 50 rumble effects for one player's gamepad. AddVibration fills the first free slot
 * or, when all slots are busy, overwrites the weakest one. Each Update sums the low and high
 * intensities over all slots, clamps each sum to 0–1 and sends it to the gamepad, or sends zero if
 * the player's saved VibrationsOn setting is off. It then advances every slot by its rates and
 * lifetime.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;

namespace ChopperStormV1_5
{
    class Vibrator
    {
        /// <summary>
        /// A single rumble effect. It holds intensities for the low- and high-frequency motors,
        /// per-update rates added to them, and a remaining lifetime counted in Update calls.
        /// </summary>
        private struct Vibration
        {
            public bool Active;
            public int LifeTime;
            public float IntensityLow;
            public float IntensityRateLow;
            public float IntensityHigh;
            public float IntensityRateHigh;
        }

        /// <summary>
        /// An index into InputManager.playerIndex and into the per-player VibrationsOn setting.
        /// </summary>
        private int playerIndex;

        private Vibration[] vibrations = new Vibration[50];

        public Vibrator(int index)
        {
            playerIndex = index;

        }

        /// <summary>
        /// The arguments are ordered low intensity, high intensity, low rate, high rate; both
        /// intensities come before both rates.
        /// </summary>
        public void AddVibration(int lifeTime, float intensityLow, float intensityHigh, float intensityRateLow, float intensityRateHigh)
        {
            bool foundInactive = false;
            int index = 0;

            for (int j = 0; j < vibrations.Length; j++)
            {
                if (!vibrations[j].Active)
                {
                    index = j;
                    foundInactive = true;
                    break;
                }
            }

            // When no slot is free, the replaced slot has the lowest total intensity, with ties
            // broken by lowest total rate and then by shortest lifetime. Index starts at 0 and
            // moves only to a strictly weaker slot, so the earliest of equal slots is replaced.
            // For example, totals 0.5, 0.3, 0.3 with rates 0, -0.01, 0 select the second slot.
            if (!foundInactive)
            {
                for (int j = 0; j < vibrations.Length; j++)
                {
                    float totalIntensity = vibrations[j].IntensityHigh + vibrations[j].IntensityLow;
                    float weakestIntensity = vibrations[index].IntensityHigh + vibrations[index].IntensityLow;

                    if (totalIntensity < weakestIntensity)
                        index = j;
                    else if (totalIntensity == weakestIntensity)
                    {
                        float totalRate = vibrations[j].IntensityRateHigh + vibrations[j].IntensityRateLow;
                        float weakestRate = vibrations[index].IntensityRateHigh + vibrations[index].IntensityRateLow;
                        if (totalRate < weakestRate)
                            index = j;
                        else if (totalRate == weakestRate)
                        {
                            if (vibrations[j].LifeTime < vibrations[index].LifeTime)
                                index = j;
                        }
                    }
                }
                foundInactive = true;
            }

            vibrations[index].Active = true;
            vibrations[index].LifeTime = lifeTime;
            vibrations[index].IntensityLow = intensityLow;
            vibrations[index].IntensityHigh = intensityHigh;
            vibrations[index].IntensityRateLow = intensityRateLow;
            vibrations[index].IntensityRateHigh = intensityRateHigh;
        }

        public void Update()
        {
            float low = 0;
            float high = 0;

            // Summing lets overlapping effects add up. For example, two low intensities of 0.6
            // give 1.2, which is sent as 1.
            for (int j = 0; j < vibrations.Length; j++)
            {
                low += vibrations[j].IntensityLow;
                high += vibrations[j].IntensityHigh;
            }

            // Intensities are sent before this update's rate step, so a newly added effect is felt
            // at its starting strength.
            if (SaveManager.savedGameData.VibrationsOn[playerIndex])
            {
                GamePad.SetVibration(
                     InputManager.playerIndex[playerIndex],
                     MathHelper.Clamp(low, 0, 1),
                     MathHelper.Clamp(high, 0, 1));
            }
            else
                GamePad.SetVibration(InputManager.playerIndex[playerIndex], 0, 0);

            // Each channel changes by its rate. A channel that reaches or drops below 0 is held at
            // 0 with its rate cleared. A slot with both channels at 0 is freed, while a positive
            // rate makes a channel grow until the lifetime ends.
            for (int j = 0; j < vibrations.Length; j++)
            {
                vibrations[j].IntensityLow += vibrations[j].IntensityRateLow;
                vibrations[j].IntensityHigh += vibrations[j].IntensityRateHigh;

                if (vibrations[j].IntensityLow <= 0)
                {
                    vibrations[j].IntensityLow = 0;
                    vibrations[j].IntensityRateLow = 0;
                }

                if (vibrations[j].IntensityHigh <= 0)
                {
                    vibrations[j].IntensityHigh = 0;
                    vibrations[j].IntensityRateHigh = 0;
                }

                if (vibrations[j].IntensityLow == 0 && vibrations[j].IntensityHigh == 0)
                {
                    vibrations[j].LifeTime = 0;
                    vibrations[j].Active = false;
                }

                // Lifetime counts down only while positive, and reaching 0 frees the slot and
                // zeroes all its values. An effect added with a lifetime of 0 therefore lasts
                // until both of its intensities have decayed to 0.
                if (vibrations[j].LifeTime > 0)
                {
                    vibrations[j].LifeTime--;
                    if (vibrations[j].LifeTime == 0)
                    {
                        vibrations[j].Active = false;
                        vibrations[j].IntensityLow = 0;
                        vibrations[j].IntensityHigh = 0;
                        vibrations[j].IntensityRateLow = 0;
                        vibrations[j].IntensityRateHigh = 0;
                    }
                }
            }
        }

        /// <summary>
        /// Zeroes every slot's values. The next Update then sends zero and marks each slot
        /// inactive, because both intensities are 0.
        /// </summary>
        public void Clear()
        {
            for (int j = 0; j < vibrations.Length; j++)
            {
                vibrations[j].LifeTime = 0;
                vibrations[j].IntensityLow = 0;
                vibrations[j].IntensityHigh = 0;
                vibrations[j].IntensityRateLow = 0;
                vibrations[j].IntensityRateHigh = 0;
            }
        }
    }
}
