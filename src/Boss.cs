/*
 * A boss enemy driven by per-attack countdown timers. A subclass allocates the six parallel
 * arrays, one slot per attack, in its constructor. InitializeEnd clears them and arms one random
 * attack. Update then decrements every timer each frame and calls AttackEvent or SubAttackEvent
 * when one reaches exactly zero. Subclasses call SelectNextAttack to arm the following attack,
 * which limits each attack to three uses per cycle. Destroy hands the boss's position and motion
 * to a dead-boss object and, in a campaign boss stage, pays a level-scaled reward.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;

namespace ChopperStormV1_5
{
    class Boss : Enemy
    {
        public float TargetDirection;
        public float GunAngle;
        int BossIndex;
        /// <summary>
        /// All six arrays must have the same length, and the subclass must create them before
        /// InitializeEnd runs.
        /// </summary>
        protected int[] AttackMainTimers; // attack timers
        protected int[] AttackSubTimers;
        protected int[] AttackCount;
        protected int[] AttackSubCount;
        protected int[] AttackWarmupTime;
        protected int[] AttackCooldownTime;
        public Boss(Rectangle sourceRectangle, int bossIndex) : base(sourceRectangle, 1, false)
        {
            AssignSprite(GameObjectManager.BossSpriteSheet, SourceRectangle, true);
            Gun = null;
            BossIndex = bossIndex;
        }
        public override void InitializeEnd()
        {
            base.InitializeEnd();
            // Only the chosen attack gets a positive timer, 90 frames plus its warmup. Every other
            // timer is 0 and goes negative on the next decrement, so it cannot fire until it is
            // set again.
            int firstAttack = Game1.random.Next(AttackMainTimers.Length);
            for (int i = 0; i < AttackMainTimers.Length; i++)
            {
                AttackMainTimers[i] = 0;
                AttackSubTimers[i] = 0;
                AttackCount[i] = 0;
                AttackSubCount[i] = 0;
            }
            AttackMainTimers[firstAttack] = 90 + AttackWarmupTime[firstAttack];

            if (Game1.CurrentStage is StageCampaignBoss)
            {
                Game1.CurrentStage.Leavable = true; // boss' can be exited from any time mid-fight
                // MathHelper.Lerp does not clamp, so armor grows with level: level 0 gives 130000,
                // level 3 gives 170000, and level 6 would give 210000.
                InitialArmor = MathHelper.Lerp(130000, 170000, MapObjectManager.Level / 3.0f);
                Armor = InitialArmor;
            } else
            {
                InitialArmor = 150000;
                Armor = InitialArmor;
            }
        }
        public override void Update()
        {
            // A timer fires only on the frame it passes from 1 to 0. Negative timers keep counting
            // down silently.
            for(int i = 0; i < AttackMainTimers.Length; i++)
            {
                AttackMainTimers[i]--;
                if (AttackMainTimers[i] == 0)
                    AttackEvent(i);
            }
            for(int i = 0; i < AttackSubTimers.Length; i++)
            {
                AttackSubTimers[i]--;
                if (AttackSubTimers[i] == 0)
                    SubAttackEvent(i);
            }
            // Target must be set before Update runs, because both the heading and the gun aim read
            // its position.
            TargetDirection = Game1.VectorToAngle(Target.Position - Position);
            UpdateMotion();
            base.Update();
            // The gun turns toward the target with a 2-degree step, twice the step UpdateMotion
            // uses for the hull.
            GunAngle += Game1.TurnTowards(Game1.VectorToAngle(Target.Position - Position), GunAngle, MathHelper.ToRadians(2f));
            // emit engine particles
            Vector2 enginePosition = Position + Game1.RelativePosition(-110f, 0f, Angle);
            // Two layered particles, light then dark, are spawned 110 units behind the boss's
            // center along its facing.
            ParticleManager.InitializeParticle(ParticleManager.particleShapes.Gradient61, 1, new Color(0.75f,0.75f,0.75f,0f), enginePosition, 0.505f, Vector2.Zero, Vector2.Zero, 0f, Angle, 0f, 0f, 0f, 
                new Vector2(Game1.RandomBetween(0.5f, 0.9f), Game1.RandomBetween(0.85f, 1.1f)), Vector2.Zero);
            ParticleManager.InitializeParticle(ParticleManager.particleShapes.Gradient125, 1, new Color(0.25f, 0.25f, 0.25f, 0f), enginePosition, 0.506f, Vector2.Zero, Vector2.Zero, 0f, Angle, 0f, 0f, 0f,
                new Vector2(Game1.RandomBetween(0.9f, 1.1f)), Vector2.Zero);
        }
        public virtual void UpdateMotion()
        {
            Angle += Game1.TurnTowards(TargetDirection, Angle, MathHelper.ToRadians(1f));
            // The boss always moves at speed 1 along its current facing.
            Velocity = Game1.AngleToVector(1f, Angle);
        }
        public override void Collide(PlayerFlame other)
        {
            // Flame hits deal 0.525 of the flame's power.
            Damage(0.525f * other.Power);
        }
        /// <summary>
        /// Called when an attack's main timer runs out; counts the attack
        /// </summary>
        /// <param name="attack"> attack index </param>
        public virtual void AttackEvent(int attack)
        {
            AttackCount[attack]++;
        }
        /// <summary>
        /// Called when an attack's sub timer runs out
        /// </summary>
        /// <param name="attack"> attack index </param>
        public virtual void SubAttackEvent(int attack)
        {
        }
        /// <summary>
        /// Selects the next attack, used when an attack cycle is complete (outside of subattack events)
        /// </summary>
        /// <param name="currentAttack"> attack just completed </param>
        public void SelectNextAttack(int currentAttack)
        {
            int attack;
            int cycleCount = 0;
            for(int i = 0; i < AttackCount.Length; i++)
                cycleCount += AttackCount[i];
            // The cycle resets when the counts add up to three per attack; for four attacks, that
            // is after 12 counted events.
            if(cycleCount == AttackCount.Length * 3)
            {
                for (int i = 0; i < AttackCount.Length; i++)
                    AttackCount[i] = 0;
            }
            // This loop terminates only while at least one count is 2 or less.
            do // pick a random attack used fewer than 3 times
            {
                attack = Game1.random.Next(AttackMainTimers.Length);
            } while (AttackCount[attack] > 2);

            // The delay is the next attack's warmup plus the finished attack's cooldown. For
            // example, Boss3 finishing attack 3 (cooldown 80) and picking attack 0 (warmup 30)
            // waits 110 frames.
            AttackMainTimers[attack] = AttackWarmupTime[attack] + AttackCooldownTime[currentAttack];

        }
        public override void Destroy()
        {
            base.Destroy();
            // Only the first entry of deadBosses is used for the death sequence.
            GameObjectManager.deadBosses[0].StartDeathSequence(Position, Angle, Velocity, BossIndex);
            for (int i = 0; i < 4; i++)
                VibrationManager.Vibrate(i, 0, 1f, 1f, -0.05f, -0.05f);
            SoundManager.enemyExplodes.Play(Position, 0f, 1f);
            if(Game1.CurrentStage is StageCampaignBoss)
            {
                // The reward, 100000 + 100000 * level (300000 at level 2), is paid only when the
                // stage was not nuked.
                Game1.CurrentStage.Leavable = false;
                if(!Game1.CurrentStage.Nuked)
                    AddedCashManager.AddCash(Position + new Vector2(0, -20), 100000 + 100000 * MapObjectManager.Level);
            }
        }
    }
}
