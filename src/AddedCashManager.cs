/*
 * Credits payouts go to the player's shared credit total, and each payout shows a floating
 * on-screen amount drawn from a fixed pool of 20 reusable display objects. Load must run first,
 * because the array starts with empty slots and every other method reads them. AddCash claims an
 * inactive slot, Update and Draw each frame touch only active slots, and ClearAll returns every
 * slot to the pool at once.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace ChopperStormV1_5
{
    class AddedCashManager
    {
        /// <summary>
        /// The pool size caps how many amounts can show at once; when all 20 are active, a new
        /// payout still adds credits but displays nothing.
        /// </summary>
        private static AddedCashShower[] addedCashShowers = new AddedCashShower[20];

        public static void AddCash(Vector2 position, int amount)
        {
            PlayerHelicopterManager.Credits += amount;

            // Medals are checked only in arcade play, against the running total after this payout.
            // Each threshold is tested on its own, so a total of 65000 requests both medal 5 and
            // medal 6 on the same call.
            if (Game1.CurrentStage is ArcadeStage)
            {
                if (PlayerHelicopterManager.Credits >= 50000)
                    MedalManager.AwardMedal(5);
                if (PlayerHelicopterManager.Credits >= 60000)
                    MedalManager.AwardMedal(6);
                if (PlayerHelicopterManager.Credits >= 70000)
                    MedalManager.AwardMedal(7);
                if (PlayerHelicopterManager.Credits >= 80000)
                    MedalManager.AwardMedal(8);
            }

            // The first inactive slot wins, and the break stops one payout from claiming several
            // slots.
            for (int i = 0; i < AddedCashManager.addedCashShowers.Length; i++)
            {
                if (!addedCashShowers[i].Active)
                {
                    addedCashShowers[i].Initialize(position, amount);
                    break;
                }
            }
        }

        public static void Load()
        {            
            for (int i = 0; i < addedCashShowers.Length; i++)
                addedCashShowers[i] = new AddedCashShower();
        }

        public static void Update()
        {
            for (int i = 0; i < addedCashShowers.Length; i++)
            {
                if (addedCashShowers[i].Active)
                    addedCashShowers[i].Update();
            }
        }

        public static void Draw(SpriteBatch spriteBatch)
        {
            for (int i = 0; i < addedCashShowers.Length; i++)
            {
                if (addedCashShowers[i].Active)
                    addedCashShowers[i].Draw(spriteBatch);
            }
        }

        /// <summary>
        /// Only the Active flag is cleared, so the objects stay allocated for later reuse.
        /// </summary>
        public static void ClearAll()
        {
            for (int i = 0; i < AddedCashManager.addedCashShowers.Length; i++)
            { 
                addedCashShowers[i].Active = false;            
            }
        }
    }
}
