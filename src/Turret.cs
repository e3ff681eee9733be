/*
 * Stationary enemy built from a 54x54 source, with 2000 and true passed to Enemy. Each update adds
 * TurnTowards' step to the gun angle, from the current angle toward the direction of the target.
 * The gun is drawn over the body at a depth 0.01 lower. On destruction it skips the explosion
 * sound when the stage has been nuked, then adds a large explosion effect and a scorch mark.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace ChopperStormV1_5
{
    class Turret : Enemy
    {
        public Turret()
            : base(new Rectangle(0, 0, 54, 54), 2000, true)
        {

        }

        public override void Update()
        {
            base.Update();
            // Target must be set before Update runs, because its position is read on every call.
            Gun.Angle += Game1.TurnTowards(Game1.VectorToAngle(Target.Position - Position), Gun.Angle, Gun.Agility);
        }
        public override void Draw(SpriteBatch spriteBatch)
        {
            base.Draw(spriteBatch);
            Gun.Draw(spriteBatch, LayerDepth - 0.01f);
        }

        public override void Destroy()
        {
            if(!Game1.CurrentStage.Nuked) SoundManager.enemyExplodes.Play(Position, Game1.RandomBetween(-0.8f, 0), Game1.RandomBetween(0.75f, 0.9f));
            base.Destroy();
            CreateExplosionEffect(Position, 2.5f, 45);
            Game1.CurrentStage.AddScorch(Position, 1.2f);
        }
    }
}
