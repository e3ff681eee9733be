/*
 * Holds one player helicopter's type, armor, fuel, colour variation and weapon slots, and maps
 * each HelicopterType to its fixed stats and sprite-sheet regions. Each instance property only
 * forwards helicopterType (and ColorVariation) to a static Get* lookup, so the same data can be
 * read for a type without an instance. The constructor fills Fuel and Armor from those lookups,
 * and BurnFuel, Damage, AddFuel and AddArmor then change them during play. The draw methods
 * combine the body and blade rectangles and origins into SpriteBatch calls on
 * GameObjectManager.PlayerSpriteSheet. Destroy detaches the helicopter and its first three weapons
 * from the manager lists.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Audio;

namespace ChopperStormV1_5
{
    public class PlayerHelicopter
    {

        public static int HelicopterTypeCount = 6;
        /// <summary>
        /// Backing values run 0 to 9 in order, and the lookups below follow that order (for example
        /// body rows sit at Y = value * 32). Every Get* switch falls back to Heli0's values for an
        /// int cast outside this range.
        /// </summary>
        public enum HelicopterType : int
        {
            Heli0 = 0,
            Heli1 = 1,
            Heli2 = 2,
            Heli3 = 3,
            Heli4 = 4,
            Heli5 = 5,
            Heli6 = 6,
            Heli7 = 7,
            Heli8 = 8,
            Heli9 = 9
        }
        /// <summary>
        /// Drives every derived property. Assigning it after construction does not reset Fuel or
        /// Armor, because those are filled from its maxima only in the constructor.
        /// </summary>
        public HelicopterType helicopterType;
        /// <summary>
        /// Sized 4, while WeaponSlotCount returns 2 or 3; Destroy removes entries 0 to 2 from the
        /// weapon manager list.
        /// </summary>
        public PlayerWeapon[] Weapons = new PlayerWeapon[4];
        /// <summary>
        /// Current armor. Damage floors it at 0 and AddArmor caps it at ArmorMax, but direct writes
        /// to the field are not clamped.
        /// </summary>
        public float Armor;
        /// <summary>
        /// Current fuel. AddFuel caps it at FuelMax, while BurnFuel subtracts with no floor, so it
        /// can drop below 0.
        /// </summary>
        public float Fuel;
        /// <summary>
        /// Column index into the body sprite sheet: GetSourceRectangle sets X = ColorVariation *
        /// 96.
        /// </summary>
        public int ColorVariation;
        public string Name
        {
            get
            {
                return GetName(helicopterType);
            }
        }
        /// <summary>
        /// Display name per type. Heli6 to Heli9 return single letters, and any other value falls
        /// back to Heli0's name.
        /// </summary>
        public static string GetName(PlayerHelicopter.HelicopterType helicopterType)
        {
            switch (helicopterType)
            {
                case HelicopterType.Heli0:
                    return "Python";
                case HelicopterType.Heli1:
                    return "Samurai";
                case HelicopterType.Heli2:
                    return "Chieftain";
                case HelicopterType.Heli3:
                    return "Lion";
                case HelicopterType.Heli4:
                    return "Brave";
                case HelicopterType.Heli5:
                    return "Hokum A";
                case HelicopterType.Heli6:
                    return "G";
                case HelicopterType.Heli7:
                    return "H";
                case HelicopterType.Heli8:
                    return "I";
                case HelicopterType.Heli9:
                    return "J";
                default:
                    return "Python";
            }
        }
        /// <summary>
        /// Recomputed on every read from helicopterType and ColorVariation, so a change to either
        /// field shows on the next draw.
        /// </summary>
        public Rectangle SourceRectangle
        {
            get
            {
                return GetSourceRectangle(helicopterType, ColorVariation);
            }
        }
        /// <summary>
        /// Each case sets only the row (Y) and the frame size, with rows 32 pixels apart in type
        /// order; the X given in the case is then replaced.
        /// </summary>
        public static Rectangle GetSourceRectangle(PlayerHelicopter.HelicopterType helicopterType, int colorVariation)
        {
            Rectangle result;

            switch (helicopterType)
            {
                case HelicopterType.Heli0:
                    result = new Rectangle(0, 0, 78, 21);
                    break;
                case HelicopterType.Heli1:
                    result = new Rectangle(0, 32, 74, 22);
                    break;
                case HelicopterType.Heli2:
                    result = new Rectangle(0, 64, 79, 21);
                    break;
                case HelicopterType.Heli3:
                    result = new Rectangle(0, 96, 90, 27);
                    break;
                case HelicopterType.Heli4:
                    result = new Rectangle(0, 128, 82, 29);
                    break;
                case HelicopterType.Heli5:
                    result = new Rectangle(0, 160, 88, 43);
                    break;
                case HelicopterType.Heli6:
                    result = new Rectangle(0, 192, 83, 29);
                    break;
                case HelicopterType.Heli7:
                    result = new Rectangle(0, 224, 83, 29);
                    break;
                case HelicopterType.Heli8:
                    result = new Rectangle(0, 256, 83, 29);
                    break;
                case HelicopterType.Heli9:
                    result = new Rectangle(0, 288, 83, 29);
                    break;
                default:
                    result = new Rectangle(0, 0, 78, 21);
                    break;
            }

            // Picks the colour column, each variation being a 96-pixel-wide strip, wider than the
            // widest frame (90). Example: Heli3 with colorVariation 2 gives (192, 96, 90, 27).
            // There is no range check: a negative value gives a negative X, and 4 gives 384, the X
            // the blade rectangles use.
            result.X = colorVariation * 96;
            return result;
        }

        public Rectangle BladesSourceRectangle
        {
            get
            {
                return GetBladesSourceRectangle(helicopterType);
            }
        }
        /// <summary>
        /// Blade frames sit at X 384 and beyond, beside the body columns. Heli2 and Heli4 share one
        /// frame, and Heli5 uses a thin 41 by 5 strip that DrawHelicopterWithBlades draws six
        /// times.
        /// </summary>
        public static Rectangle GetBladesSourceRectangle(PlayerHelicopter.HelicopterType helicopterType)
        {
            switch (helicopterType)
            {
                case HelicopterType.Heli0:
                    return new Rectangle(384, 0, 59, 59);
                case HelicopterType.Heli1:
                    return new Rectangle(384, 64, 56, 56);
                case HelicopterType.Heli2:
                case HelicopterType.Heli4:
                    return new Rectangle(384, 64, 57, 57);
                case HelicopterType.Heli3:
                    return new Rectangle(448, 64, 57, 57);
                case HelicopterType.Heli5:
                    return new Rectangle(384, 192, 41, 5);
                case HelicopterType.Heli6:
                case HelicopterType.Heli7:
                case HelicopterType.Heli8:
                case HelicopterType.Heli9:
                    return new Rectangle(0, 288, 83, 29);
                default:
                    return new Rectangle(384, 0, 59, 59);
            }
        }

        public Rectangle MapSourceRectangle
        {
            get
            {
                return GetMapSourceRectangle(helicopterType);
            }
        }
        /// <summary>
        /// Minimap icons form a grid four cells wide of 32-pixel cells: X = (value % 4) * 32, Y =
        /// (value / 4) * 32. Example: Heli9 (9) is column 1, row 2, so (32, 64).
        /// </summary>
        public static Rectangle GetMapSourceRectangle(PlayerHelicopter.HelicopterType helicopterType)
        {
            switch (helicopterType)
            {
                case HelicopterType.Heli0:
                    return new Rectangle(0, 0, 32, 32);
                case HelicopterType.Heli1:
                    return new Rectangle(32, 0, 32, 32);
                case HelicopterType.Heli2:
                    return new Rectangle(64, 0, 32, 32);
                case HelicopterType.Heli3:
                    return new Rectangle(96, 0, 32, 32);
                case HelicopterType.Heli4:
                    return new Rectangle(0, 32, 32, 32);
                case HelicopterType.Heli5:
                    return new Rectangle(32, 32, 32, 32);
                case HelicopterType.Heli6:
                    return new Rectangle(64, 32, 32, 32);
                case HelicopterType.Heli7:
                    return new Rectangle(96, 32, 32, 32);
                case HelicopterType.Heli8:
                    return new Rectangle(0, 64, 32, 32);
                case HelicopterType.Heli9:
                    return new Rectangle(32, 64, 32, 32);
                default:
                    return new Rectangle(0, 0, 32, 32);
            }
        }

        public Vector2 Origin
        {
            get
            {
                return GetOrigin(helicopterType);
            }
        }
        /// <summary>
        /// Pivot in pixels inside the body frame. It is both the rotation centre and the point
        /// placed at the draw position. Example: Heli5's (47, 21) lies within its 88 by 43 frame.
        /// </summary>
        public static Vector2 GetOrigin(PlayerHelicopter.HelicopterType helicopterType)
        {
            switch (helicopterType)
            {
                case HelicopterType.Heli0:
                    return new Vector2(51f, 10f);
                case HelicopterType.Heli1:
                    return new Vector2(42f, 10f);
                case HelicopterType.Heli2:
                    return new Vector2(52f, 10f);
                case HelicopterType.Heli3:
                    return new Vector2(54f, 13f);
                case HelicopterType.Heli4:
                    return new Vector2(54f, 14f);
                case HelicopterType.Heli5:
                    return new Vector2(47f, 21f);
                case HelicopterType.Heli6:
                    return new Vector2(51f, 14f);
                case HelicopterType.Heli7:
                    return new Vector2(51f, 14f);
                case HelicopterType.Heli8:
                    return new Vector2(51f, 14f);
                case HelicopterType.Heli9:
                    return new Vector2(51f, 14f);
                default:
                    return new Vector2(51f, 10f);
            }
        }

        public Vector2 BladesOrigin
        {
            get
            {
                return GetBladesOrigin(helicopterType);
            }
        }
        /// <summary>
        /// Pivot inside the blade frame. For the square frames it is the centre (Heli1: 56 / 2 =
        /// 27.5; Heli0 uses 29 for a 59-pixel frame), so the rotor turns in place. Heli5's (2, 2)
        /// pivots its 41 by 5 strip near one end, so each copy radiates from the hub.
        /// </summary>
        public static Vector2 GetBladesOrigin(PlayerHelicopter.HelicopterType helicopterType)
        {
            switch (helicopterType)
            {
                case HelicopterType.Heli0:
                    return new Vector2(29f, 29f);
                case HelicopterType.Heli1:
                    return new Vector2(27.5f, 27.5f);
                case HelicopterType.Heli2:
                    return new Vector2(28f, 28f);
                case HelicopterType.Heli3:
                    return new Vector2(28f, 28f);
                case HelicopterType.Heli4:
                    return new Vector2(28f, 28f);
                case HelicopterType.Heli5:
                    return new Vector2(2f, 2f);
                case HelicopterType.Heli6:
                case HelicopterType.Heli7:
                case HelicopterType.Heli8:
                case HelicopterType.Heli9:
                    return new Vector2(51f, 14f);
                default:
                    return new Vector2(29f, 29f);
            }
        }

        public int WeaponSlotCount
        {
            get
            {
                return GetWeaponSlotCount(helicopterType);
            }
        }
        /// <summary>
        /// Two slots for Heli0 and Heli1 and three for Heli2 to Heli9; an unlisted value gets 2.
        /// </summary>
        public static int GetWeaponSlotCount(PlayerHelicopter.HelicopterType helicopterType)
        {
            switch (helicopterType)
            {
                case HelicopterType.Heli0:
                case HelicopterType.Heli1:
                    return 2;
                case HelicopterType.Heli2:
                case HelicopterType.Heli3:
                case HelicopterType.Heli4:
                case HelicopterType.Heli5:
                case HelicopterType.Heli6:
                case HelicopterType.Heli7:
                case HelicopterType.Heli8:
                case HelicopterType.Heli9:
                    return 3;
                default:
                    return 2;
            }
        }

        public int Price
        {
            get
            {
                return GetPrice(helicopterType);
            }
        }
        /// <summary>
        /// Cost per type; an unlisted value gets Heli0's price.
        /// </summary>
        public static int GetPrice(PlayerHelicopter.HelicopterType helicopterType)
        {
            switch (helicopterType)
            {
                case HelicopterType.Heli0:
                    return 100000;
                case HelicopterType.Heli1:
                    return 140000;
                case HelicopterType.Heli2:
                    return 250000;
                case HelicopterType.Heli3:
                    return 300000;
                case HelicopterType.Heli4:
                    return 320000;
                case HelicopterType.Heli5:
                    return 300000;
                case HelicopterType.Heli6:
                    return 700000;
                case HelicopterType.Heli7:
                    return 800000;
                case HelicopterType.Heli8:
                    return 900000;
                case HelicopterType.Heli9:
                    return 1000000;
                default:
                    return 100000;
            }
        }

        public int ArmorMax
        {
            get
            {
                return GetArmorMax(helicopterType);
            }
        }
        /// <summary>
        /// Integer cap that fills Armor in the constructor and bounds it in AddArmor.
        /// </summary>
        public static int GetArmorMax(PlayerHelicopter.HelicopterType helicopterType)
        {
            switch (helicopterType)
            {
                case HelicopterType.Heli0:
                    return 800;
                case HelicopterType.Heli1:
                    return 900;
                case HelicopterType.Heli2:
                    return 1000;
                case HelicopterType.Heli3:
                    return 1200;
                case HelicopterType.Heli4:
                    return 1350;
                case HelicopterType.Heli5:
                    return 1500;
                case HelicopterType.Heli6:
                case HelicopterType.Heli7:
                case HelicopterType.Heli8:
                case HelicopterType.Heli9:
                    return 1000;
                default:
                    return 800;
            }
        }

        public float FuelMax
        {
            get
            {
                return GetFuelMax(helicopterType);
            }
        }
        /// <summary>
        /// Each double is rounded to the nearest whole number before the cast, so FuelMax is always
        /// integral: 678.800010114908 becomes 679, 1268.80001890659 becomes 1269, and
        /// 1740.00002592802 becomes 1740.
        /// </summary>
        public static float GetFuelMax(PlayerHelicopter.HelicopterType helicopterType)
        {
            switch (helicopterType)
            {
                case HelicopterType.Heli0:
                    return (float)Math.Round(678.800010114908);
                case HelicopterType.Heli1:
                    return (float)Math.Round(698.000010401011);
                case HelicopterType.Heli2:
                    return (float)Math.Round(944.400014072657);
                case HelicopterType.Heli3:
                    return (float)Math.Round(1096.00001633167);
                case HelicopterType.Heli4:
                    return (float)Math.Round(1268.80001890659);
                case HelicopterType.Heli5:
                    return (float)Math.Round(1740.00002592802);
                case HelicopterType.Heli6:
                case HelicopterType.Heli7:
                case HelicopterType.Heli8:
                case HelicopterType.Heli9:
                    return 1000;
                default:
                    return (float)Math.Round(678.800010114908);
            }
        }

        public float FuelConsumptionRate
        {
            get
            {
                return GetFuelConsumptionRate(helicopterType);
            }
        }
        /// <summary>
        /// Fuel removed per BurnFuel call before the stage multiplier. The long literals are
        /// single-precision values written out in full, so 0.0497999973595142f is the float 0.0498.
        /// </summary>
        public static float GetFuelConsumptionRate(PlayerHelicopter.HelicopterType helicopterType)
        {
            switch (helicopterType)
            {
                case HelicopterType.Heli0:
                    return 0.0497999973595142f;
                case HelicopterType.Heli1:
                    return 0.04266f;
                case HelicopterType.Heli2:
                    return 0.0740940011292696f;
                case HelicopterType.Heli3:
                    return 0.05925f;
                case HelicopterType.Heli4:
                    return 0.10590000078082f;
                case HelicopterType.Heli5:
                    return 0.12960000098323f;
                case HelicopterType.Heli6:
                case HelicopterType.Heli7:
                case HelicopterType.Heli8:
                case HelicopterType.Heli9:
                    return 1;
                default:
                    return 0.0497999973595142f;
            }
        }

        public float ThrustMax
        {
            get
            {
                return GetThrustMax(helicopterType);
            }
        }
        public static float GetThrustMax(PlayerHelicopter.HelicopterType helicopterType)
        {
            switch (helicopterType)
            {
                case HelicopterType.Heli0:
                    return 0.434f;
                case HelicopterType.Heli1:
                    return 0.5f;
                case HelicopterType.Heli2:
                    return 0.512f;
                case HelicopterType.Heli3:
                    return 0.480000019073486f;
                case HelicopterType.Heli4:
                    return 0.454f;
                case HelicopterType.Heli5:
                    return 0.410000026226044f;
                case HelicopterType.Heli6:
                case HelicopterType.Heli7:
                case HelicopterType.Heli8:
                case HelicopterType.Heli9:
                    return 0.4f;
                default:
                    return 0.434f;
            }
        }
        public float AngularSpeedMax
        {
            get
            {
                return GetAngularSpeedMax(helicopterType);
            }
        }
        /// <summary>
        /// Rates are written in degrees and converted with MathHelper.ToRadians, so callers receive
        /// radians: 5.5 degrees is about 0.096.
        /// </summary>
        public static float GetAngularSpeedMax(PlayerHelicopter.HelicopterType helicopterType)
        {
            switch (helicopterType)
            {
                case HelicopterType.Heli0:
                    return MathHelper.ToRadians(5.5f);
                case HelicopterType.Heli1:
                    return MathHelper.ToRadians(5.9f);
                case HelicopterType.Heli2:
                    return MathHelper.ToRadians(6.1f);
                case HelicopterType.Heli3:
                    return MathHelper.ToRadians(5.7f);
                case HelicopterType.Heli4:
                    return MathHelper.ToRadians(5.3f);
                case HelicopterType.Heli5:
                    return MathHelper.ToRadians(5.1f);
                case HelicopterType.Heli6:
                case HelicopterType.Heli7:
                case HelicopterType.Heli8:
                case HelicopterType.Heli9:
                    return MathHelper.ToRadians(7.0f);
                default:
                    return MathHelper.ToRadians(5.5f);
            }
        }

        /// <summary>
        /// helicopterType must be assigned first because FuelMax and ArmorMax read it, and the
        /// helicopter then starts full. Example: Heli0 starts with Fuel 679 and Armor 800.
        /// </summary>
        public PlayerHelicopter(HelicopterType helicopterType)
        {
            this.helicopterType = helicopterType;
            Fuel = FuelMax;
            Armor = ArmorMax;
        }
        /// <summary>
        /// Removes one tick of fuel, scaled by the current stage: 1.5 times the rate in
        /// ArcadeStage, 2 times in BossRushStage, and 1 times otherwise. Example: Heli0 in arcade
        /// loses 1.5 * 0.0498 = 0.0747 per call, so a full 679 lasts about 9,090 calls. Nothing
        /// stops it below 0.
        /// </summary>
        public void BurnFuel()
        {
            if (Game1.CurrentStage is ArcadeStage)
                Fuel -= 1.5f * FuelConsumptionRate;
            else if (Game1.CurrentStage is BossRushStage)
                Fuel -= 2f * FuelConsumptionRate;
            else
                Fuel -= FuelConsumptionRate;
        }
        /// <summary>
        /// Only the lower bound of 0 is enforced here. A negative amount raises Armor, and this
        /// method applies no cap at ArmorMax.
        /// </summary>
        public void Damage(float amount)
        {
            Armor -= amount;

            if (Armor < 0)
                Armor = 0;
        }
        /// <summary>
        /// The cap is applied after adding, so any excess over FuelMax is dropped. A negative
        /// amount lowers Fuel with no floor.
        /// </summary>
        public void AddFuel(int amount)
        {
            Fuel += amount;
            if (Fuel > FuelMax)
                Fuel = FuelMax;
        }
        /// <summary>
        /// Same pattern as AddFuel with ArmorMax as the cap; the lower bound of 0 is kept only by
        /// Damage.
        /// </summary>
        public void AddArmor(int amount)
        {
            Armor += amount;
            if (Armor > ArmorMax)
                Armor = ArmorMax;
        }
        /// <summary>
        /// Draws the body first and then the rotor at the same position, so both pivots (Origin and
        /// BladesOrigin) land on one point. The body turns by angle. Ordinary rotors are drawn at
        /// rotation 0 and so keep a fixed orientation, while Heli5's blades follow angle.
        /// </summary>
        public void DrawHelicopterWithBlades(SpriteBatch spriteBatch, Vector2 position, float angle)
        {
            spriteBatch.Draw(GameObjectManager.PlayerSpriteSheet,
                position,
                SourceRectangle,
                Color.White,
                angle,
                Origin,
                1,
                SpriteEffects.None,
                0);
            if (helicopterType == HelicopterType.Heli5)
            {
                // Six blade copies at offsets +30, +150 and +270 degrees, plus flipped copies at
                // -30, -150 and -270. Taken mod 360 these are 30, 90, 150, 210, 270 and 330, one
                // every 60 degrees around the hub.
                for (int i = 0; i < 3; i++)
                {
                    spriteBatch.Draw(GameObjectManager.PlayerSpriteSheet,
                        position,
                        BladesSourceRectangle,
                        Color.White,
                        angle - MathHelper.ToRadians(30 + 120 * i),
                        BladesOrigin,
                        1,
                        SpriteEffects.FlipVertically,
                        0);
                    spriteBatch.Draw(GameObjectManager.PlayerSpriteSheet,
                        position,
                        BladesSourceRectangle,
                        Color.White,
                        angle + MathHelper.ToRadians(30 + 120 * i),
                        BladesOrigin,
                        1,
                        SpriteEffects.None,
                        0);
                }

            }
            else
            {
                spriteBatch.Draw(GameObjectManager.PlayerSpriteSheet,
                    position,
                    BladesSourceRectangle,
                    Color.White,
                    0,
                    BladesOrigin,
                    1,
                    SpriteEffects.None,
                    0);
            }
        }
        /// <summary>
        /// Same drawing as the instance overload, but for a type and colour passed as arguments, so
        /// no PlayerHelicopter instance is needed. The two bodies repeat each other and must be
        /// changed together.
        /// </summary>
        public static void DrawHelicopterWithBlades(SpriteBatch spriteBatch, PlayerHelicopter.HelicopterType helicopterType, int colorVariation, Vector2 position, float angle)
        {
            spriteBatch.Draw(GameObjectManager.PlayerSpriteSheet,
                position,
                GetSourceRectangle(helicopterType, colorVariation),
                Color.White,
                angle,
                GetOrigin(helicopterType),
                1,
                SpriteEffects.None,
                0);
            // Same six-blade layout as in the instance overload.
            if (helicopterType == HelicopterType.Heli5)
            {
                for (int i = 0; i < 3; i++)
                {
                    spriteBatch.Draw(GameObjectManager.PlayerSpriteSheet,
                        position,
                        GetBladesSourceRectangle(helicopterType),
                        Color.White,
                        angle - MathHelper.ToRadians(30 + 120 * i),
                        GetBladesOrigin(helicopterType),
                        1,
                        SpriteEffects.FlipVertically,
                        0);
                    spriteBatch.Draw(GameObjectManager.PlayerSpriteSheet,
                        position,
                        GetBladesSourceRectangle(helicopterType),
                        Color.White,
                        angle + MathHelper.ToRadians(30 + 120 * i),
                        GetBladesOrigin(helicopterType),
                        1,
                        SpriteEffects.None,
                        0);
                }

            }
            else
            {
                spriteBatch.Draw(GameObjectManager.PlayerSpriteSheet,
                    position,
                    GetBladesSourceRectangle(helicopterType),
                    Color.White,
                    0,
                    GetBladesOrigin(helicopterType),
                    1,
                    SpriteEffects.None,
                    0);
            }
        }
        /// <summary>
        /// Removes this helicopter from PlayerHelicopterManager.playerHelicopters and weapon
        /// entries 0 to 2 from PlayerWeaponManager.playerWeapons.
        /// </summary>
        public void Destroy()
        {
            PlayerHelicopterManager.playerHelicopters.Remove(this);
            PlayerWeaponManager.playerWeapons.Remove(Weapons[0]);
            PlayerWeaponManager.playerWeapons.Remove(Weapons[1]);
            PlayerWeaponManager.playerWeapons.Remove(Weapons[2]);
        }
    }
}
