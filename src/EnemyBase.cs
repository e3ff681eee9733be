/*
 * Stationary enemy building whose look, armor and hitbox come from one of six base types. The
 * constructor picks a type at random, and SetBaseType assigns the matching sprite region and
 * armor. UpdateBoundingBox later maps the same type to a hitbox offset from the sprite's top-left.
 * Destruction plays sounds unless the stage was nuked, and it leaves a dead-base object drawn with
 * the same sprite region and origin.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Storage;
using Microsoft.Xna.Framework.Audio;

namespace ChopperStormV1_5
{
    class EnemyBase : Enemy
    {
        public enum BaseType
        {
            BuildingSmall,
            BuildingMedium,
            BuildingLarge,
            HangarSmall,
            HangarLarge,
            Dish
        }

        /// <summary>
        /// Selects the sprite, armor and hitbox; set it through SetBaseType so those stay in step.
        /// </summary>
        public BaseType baseType;

        /// <summary>
        /// The 10000 armor passed to Enemy is replaced right away by the type's armor in
        /// SetRandomBaseType, and Gun is set to null afterward.
        /// </summary>
        public EnemyBase()
            :
            base(null, 10000, true)
        {
            SetRandomBaseType();
            Gun = null;
        }

        private void SetRandomBaseType()
        {
            // Next(6) yields 0 to 5, which covers every BaseType value, so each type has equal
            // odds.
            SetBaseType((BaseType)Game1.random.Next(6));
        }

        public void SetBaseType(BaseType type)
        {
            baseType = type;
            switch (type) //(type hs to be 0 to 5)
            {
                case BaseType.BuildingSmall:
                    AssignSprite(GameObjectManager.EnemySpriteSheet, new Rectangle(109, 128, 88, 80), true);
                    InitialArmor = 3250;
                    break;
                case BaseType.BuildingMedium:
                    AssignSprite(GameObjectManager.EnemySpriteSheet, new Rectangle(16, 128, 80, 80), true);
                    InitialArmor = 5000;
                    break;
                case BaseType.BuildingLarge:
                    AssignSprite(GameObjectManager.EnemySpriteSheet, new Rectangle(203, 128, 142, 111), true);
                    InitialArmor = 6250;
                    break;
                case BaseType.HangarSmall:
                    AssignSprite(GameObjectManager.EnemySpriteSheet, new Rectangle(352, 128, 64, 95), true);
                    InitialArmor = 3250;
                    break;
                case BaseType.HangarLarge:
                    AssignSprite(GameObjectManager.EnemySpriteSheet, new Rectangle(432, 128, 80, 128), true);
                    InitialArmor = 5000;
                    break;
                case BaseType.Dish:
                    AssignSprite(GameObjectManager.EnemySpriteSheet, new Rectangle(0, 224, 95, 77), true);
                    InitialArmor = 3250;
                    break;
            }
            // Armor restarts at the new type's full value; for example, BuildingLarge gives 6250.
            Armor = InitialArmor;
        }

        /// <summary>
        /// Each rectangle is in sprite-local pixels and is then shifted by Position minus Origin
        /// into world space. For example, BuildingSmall at Position (500, 300) with Origin (44, 40)
        /// gives a box at (463, 260) sized 81 by 64.
        /// </summary>
        public override void UpdateBoundingBox()
        {
            switch (baseType)
            {
                case BaseType.BuildingSmall:
                    BoundingBox = new Rectangle(7, 0, 81, 64);
                    break;
                case BaseType.BuildingMedium:
                    BoundingBox = new Rectangle(16, 0, 64, 64);
                    break;
                case BaseType.BuildingLarge:
                    BoundingBox = new Rectangle(16, 0, 126, 95);
                    break;
                case BaseType.HangarSmall:
                    BoundingBox = new Rectangle(0, 0, 64, 80);
                    break;
                case BaseType.HangarLarge:
                    BoundingBox = new Rectangle(0, 0, 80, 112);
                    break;
                case BaseType.Dish:
                    BoundingBox = new Rectangle(0, 0, 95, 77);
                    break;
            }
            BoundingBox.X += (int)(Position.X - Origin.X);
            BoundingBox.Y += (int)(Position.Y - Origin.Y);
        }

        public override void Collide(PlayerFlame other)
        {
            // Flame hits deal 85% of the flame's power, so a power of 20 takes 17 armor.
            Damage(.85f * other.Power);
        }

        public override void Draw(SpriteBatch spriteBatch)
        {
            // Only the dish gets an extra shadow copy, offset 16 pixels left and down and drawn at
            // a layer depth .01 higher than the sprite.
            if (baseType == BaseType.Dish)
            {
                spriteBatch.Draw(Sprite, Position + new Vector2(-16, 16), SourceRectangle, Game1.ColorShadow, Angle, Origin, Scale, SpriteEffect, LayerDepth + .01f);
            }
            base.Draw(spriteBatch);
        }

        public override void Destroy()
        {
            // The sounds are skipped while the stage is nuked.
            if (!Game1.CurrentStage.Nuked)
            {
                SoundManager.enemyExplodes.Play(Position, Game1.RandomBetween(-1f, -.7f), Game1.RandomBetween(.8f, 1f));
                SoundManager.buildingCollapses.Play(Position, -.5f, 1f);
            }
            base.Destroy();

            // The wreck copies the live sprite region and origin so it lines up with the destroyed
            // building.
            GameObject deadBase = GameObjectManager.InitializeGameObject(GameObjectManager.deadBases, Position, Angle);
            deadBase.SourceRectangle = SourceRectangle;
            deadBase.Origin = Origin;
        }
    }
}
