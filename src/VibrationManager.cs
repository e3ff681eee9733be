using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;

namespace ChopperStormV1_5
{
    /// <summary>
    /// Manages vibration for the xbox controller
    /// </summary>
    class VibrationManager
    {
        //Stores the vibrators
        static Vibrator[] vibrators = new Vibrator[4];

        /// <summary>
        /// Creates a vibrator for each controller
        /// </summary>
        public static void Load()
        {
            // One vibrator per controller. Load must run before Vibrate, Update or ClearAll, or
            // those calls hit null entries.
            for (int i = 0; i < 4; i++)
            {
                vibrators[i] = new Vibrator(i);
            }
        }

        /// <summary>
        /// Signals the controller to vibrate with these parameters
        /// </summary>
        /// <param name="playerIndex">The index of the player to make their controller vibrate</param>
        /// <param name="lifeTime">How long it will vibrate</param>
        /// <param name="intensityLow">How hard the controller vibrates on its low frequency end</param>
        /// <param name="intensityHigh">How hard the controller vibrates on its high frequency end</param>
        /// <param name="intensityRateLow">How intensity on the low end changes over time</param>
        /// <param name="intensityRateHigh">How intensity on the high end changes over time</param>
        public static void Vibrate(int playerIndex, int lifeTime, float intensityLow, float intensityHigh, float intensityRateLow, float intensityRateHigh)
        {
            // Rumble is only queued while that player has a live or dead craft in either mode, so
            // menus don't shake the controller.
            if (GameObjectManager.players[playerIndex].Active ||
                GameObjectManager.deadPlayers[playerIndex].Active ||
                GameObjectManager.vsPlayers[playerIndex].Active ||
                GameObjectManager.deadVsPlayers[playerIndex].Active)
                vibrators[playerIndex].AddVibration(lifeTime, intensityLow, intensityHigh, intensityRateLow, intensityRateHigh);
        }

        /// <summary>
        /// Updates each vibrator in the vibrators array
        /// </summary>
        public static void Update()
        {
            for (int i = 0; i < 4; i++)
            {
                vibrators[i].Update();
            }
        }
        /// <summary>
        /// Clears all assigned controller vibrations
        /// </summary>
        public static void ClearAll()
        {
            for (int i = 0; i < 4; i++)
                vibrators[i].Clear();
        }
    }
}
