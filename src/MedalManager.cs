/*
 * Defines the fixed table of 22 medals and shows award pop-ups for them. Load must run first: it
 * loads the textures, computes one 64x64 icon cell per medal in an 8-wide grid, fills the medal
 * table from those cells, and then gives each notification slot a copy of its medal. A medal's
 * index is also its unlock flag in the save data and its notification slot. AwardMedal sets the
 * flag, saves, queues a pop-up and starts its 300-frame timer. Update counts the timers down and
 * removes expired pop-ups, and Draw stacks the queued pop-ups from the bottom up.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Content;

namespace ChopperStormV1_5
{
    class MedalManager
    {
        /// <summary>
        /// The getters read the save data's unlock flags on every access, so copies of a medal
        /// always show its current locked or unlocked state.
        /// </summary>
        public struct Medal //i know this should be a class you can't tell me what to do
        {
            public int Index;
            private string name;
            private string description;
            public bool Secret;
            private Rectangle source;

            public string Name
            {
                // A secret medal shows "???" until unlocked; non-secret names always show.
                get { return (!Secret || SaveManager.savedGameData.medalUnlocked[Index]) ? name : "???"; }
                set { name = value; }
            }
            public string Description
            {
                get { return (!Secret || SaveManager.savedGameData.medalUnlocked[Index]) ? description : "This is a secret medal. Earn it to find out more."; }
                set { description = value; }
            }
            /// <summary>
            /// Unlocked medals use their own cell. Locked non-secret medals use the cell 256 px
            /// (four rows) lower, so medal 9 at (64, 64) becomes (64, 320). Locked secret medals
            /// all share the cell at (0, 448).
            /// </summary>
            public Rectangle Source
            {
                get 
                {
                    if (SaveManager.savedGameData.medalUnlocked[Index]) return source;
                    else
                    {
                        Rectangle modifiedSource = source;
                        if (Secret)
                        {
                            modifiedSource.X = 0;
                            modifiedSource.Y = 448;
                        }
                        else
                        {
                            modifiedSource.Y += 256;
                        }
                        return modifiedSource;
                    }
                }
                set { source = value; }
            }
        }
        public struct AwardNotification
        {
            public int LifeTimer;
            public Medal medal;
        }

        /// <summary>
        /// Sized to the 22 AddMedalToArray calls below; an extra medal would need every 22-sized
        /// array here, and the viewer's limits, enlarged.
        /// </summary>
        public static Medal[] medals = new Medal[22];
        private static Rectangle[] Sources = new Rectangle[22];

        /// <summary>
        /// The queue holds struct copies whose LifeTimer stays at 0; the live timers are read from
        /// awardNotifications through the medal's index.
        /// </summary>
        private static Queue<AwardNotification> awardNotificationQueue = new Queue<AwardNotification>(22);
        private static AwardNotification[] awardNotifications = new AwardNotification[22];

        public static Texture2D Icons;
        private static Texture2D AwardNotificationSprite;
        private static Color NotificationBackgroundColor = new Color(64, 64, 64, 255);

        public static void Load(ContentManager content)
        {
            Icons = content.Load<Texture2D>("Sprites/medals");
            AwardNotificationSprite = content.Load<Texture2D>("Sprites/medalAwardNotification");

            // Column is 64*i mod 512 and row is 64 times (64*i / 512): i = 9 gives (64, 64), and i
            // = 21 gives (320, 128), so the cells fill three rows of eight.
            for (int i = 0; i < Sources.Length; i++) Sources[i] = new Rectangle(64 * i % 512, 64 * (64 * i / 512), 64, 64);

            // Must follow the Sources loop, because AddMedalToArray copies Sources[i].
            InitializeMedals();

            for (int i = 0; i < awardNotifications.Length; i++)
            {
                awardNotifications[i].LifeTimer = 0;
                // Each slot stores a copy of its medal, which still reports live unlock state
                // because the getters consult the save data.
                awardNotifications[i].medal = medals[i];
            }
        }

        private static void InitializeMedals()
        {
            // Call order assigns each medal its index, which fixes its save flag and icon cell, so
            // reordering these lines reassigns both.
            int index = 0;
            AddMedalToArray("Desert Warrior", "Clear the First Theater in the Campaign", true, ref index);
            AddMedalToArray("Jungle Warrior", "Clear the Second Theater in the Campaign", true, ref index);
            AddMedalToArray("Plains Warrior", "Clear the Third Theater in the Campaign", true, ref index);
            AddMedalToArray("Arctic Warrior", "Clear the Fourth Theater in the Campaign", true, ref index);
            AddMedalToArray("Victor", "Clear the Campaign", true, ref index);

            AddMedalToArray("Arcade Survivor", "Score 50,000 Points in Arcade Mode", false, ref index);
            AddMedalToArray("Arcade Challenger", "Score 60,000 Points in Arcade Mode", false, ref index);
            AddMedalToArray("Arcade Champion", "Score 70,000 Points in Arcade Mode", false, ref index);
            AddMedalToArray("Arcade Legend", "Score 80,000 Points in Arcade Mode", false, ref index);

            AddMedalToArray("Boss Survivor", "Complete Boss Rush Mode", false, ref index);
            AddMedalToArray("Boss Fighter", "Complete Boss Rush Mode in 3 Minutes 45 Seconds", false, ref index);
            AddMedalToArray("Boss Destroyer", "Complete Boss Rush Mode in 3 Minutes 30 Seconds", false, ref index);
            AddMedalToArray("Boss Annihilator", "Complete Boss Rush Mode in 3 Minutes 20 Seconds", false, ref index);
            AddMedalToArray("Kinetics", "Clear all the Bases on a Map Using Only Guns and Bombs", false, ref index);
            AddMedalToArray("Pyrotechnics", "Clear all the Bases on a Map Using Only Flame Throwers and Rockets", false, ref index);
            AddMedalToArray("Advanced Weaponry", "Clear all the Bases on a Map Using Only Lasers and Missiles", false, ref index);
            AddMedalToArray("Proper Delivery", "Use the Nuke and Survive", false, ref index);

            AddMedalToArray("Pacifist", "Destroy an Enemy Base in Campaign Mode by Only Destroying Buildings", false, ref index);
            AddMedalToArray("Flight Experience", "Pilot Every Helicopter in Campaign Mode", false, ref index);
            AddMedalToArray("Weapons Training", "Fire Every Weapon", false, ref index);
            AddMedalToArray("Millions", "Have 2,000,000 Credits in Your Account in Campaign Mode", false, ref index);
            AddMedalToArray("Versus the World", "Destroy 1,000 Enemies", false, ref index);
        }
        static void AddMedalToArray(string name, string description, bool secret, ref int i)
        {
            medals[i].Index = i;
            medals[i].Name = name;
            medals[i].Description = description;
            medals[i].Source = Sources[i];
            medals[i].Secret = secret;
            i++;
        }
        public static void Update()
        {
            // Every timer starts at 300 and awards are queued in order, so the oldest pop-up
            // always reaches zero first and Dequeue removes the matching entry.
            for (int i = 0; i < awardNotifications.Length; i++)
            {
                if (awardNotifications[i].LifeTimer > 0)
                {
                    awardNotifications[i].LifeTimer--;
                    if (awardNotifications[i].LifeTimer == 0) awardNotificationQueue.Dequeue();
                }
            }
        }

        public static void AwardMedal(int medalIndex)
        {
            // Only the first award of a medal has any effect; later calls for an unlocked medal do
            // nothing.
            if (!SaveManager.savedGameData.medalUnlocked[medalIndex])
            {
                SoundManager.PlaySelect();
                // The copy is queued before its timer is set, but drawing reads the live timer, so
                // the pop-up still fades correctly.
                awardNotificationQueue.Enqueue(awardNotifications[medalIndex]);
                awardNotifications[medalIndex].LifeTimer = 300;
                SaveManager.savedGameData.medalUnlocked[medalIndex] = true;
                // The game is saved right away, so the unlock persists even if the session ends
                // during the pop-up.
                SaveManager.SaveGameData(false);
            }
        }

        public static void Draw(SpriteBatch spriteBatch)
        {
            DrawAwardNotifications(spriteBatch);
        }
        private static void DrawAwardNotifications(SpriteBatch spriteBatch)
        {
            int i = 0;
            // Walks the queue from its tail (newest) to its head, so the newest pop-up sits at y =
            // 600 and each older one is 120 px higher.
            for (int j = awardNotificationQueue.Count - 1; j >= 0; j--)
            {
                Vector2 notificationPosition = new Vector2(460, 600 - 120 * i);
                DrawAwardNotification(spriteBatch, notificationPosition, awardNotificationQueue.ElementAt(j));
                i++;
            }
        }
        public static void DrawAwardNotification(SpriteBatch spriteBatch, Vector2 position, AwardNotification awardNotification)
        {
            float alpha;
            // Fades in over the first 30 frames and out over the last 30: a timer of 285 gives
            // alpha 0.5, and so does a timer of 15.
            if (awardNotifications[awardNotification.medal.Index].LifeTimer > 270) alpha = 1 - (awardNotifications[awardNotification.medal.Index].LifeTimer - 270f) / 30f;
            else if (awardNotifications[awardNotification.medal.Index].LifeTimer < 30) alpha = (awardNotifications[awardNotification.medal.Index].LifeTimer) / 30f;
            else alpha = 1f;
            
            // All channels are scaled by alpha, which fades the sprite to transparent when
            // premultiplied alpha is in use.
            spriteBatch.Draw(AwardNotificationSprite, position, new Color(alpha, alpha, alpha, alpha));
            spriteBatch.Draw(Icons, position + new Vector2(5, 36), awardNotification.medal.Source, new Color(alpha, alpha, alpha, alpha));

            // A black copy is drawn 2 px down and right first to act as a shadow, then the white
            // name goes on top, centred on (218, 66) within the pop-up.
            spriteBatch.DrawString(FontManager.MedalFont, awardNotification.medal.Name, position + new Vector2(220, 68) - 0.5f * FontManager.MedalFont.MeasureString(awardNotification.medal.Name), new Color(0, 0, 0, alpha));
            spriteBatch.DrawString(FontManager.MedalFont, awardNotification.medal.Name, position + new Vector2(218, 66) - 0.5f * FontManager.MedalFont.MeasureString(awardNotification.medal.Name), new Color(alpha, alpha, alpha, alpha));
        }

        public static void DrawIcon(SpriteBatch spriteBatch, Vector2 position, Medal medal)
        {
            // Draws through Medal.Source, so locked and secret icons get their substitute cells.
            spriteBatch.Draw(Icons, position, medal.Source, Color.White);
        }
        public static void DrawIcon(SpriteBatch spriteBatch, Vector2 position, int medalIndex)
        {
            DrawIcon(spriteBatch, position, medals[medalIndex]);
        }
    }
} 
