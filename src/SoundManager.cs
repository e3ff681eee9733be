/*
 * Loads every sound effect once, wraps most of them in fixed-size pools of SoundEffectInstance
 * objects, and offers static calls to play, pan, pause, resume and stop them. Load must run first:
 * it loads the effects, builds each SoundGroup from one effect, then copies all 37 groups into
 * allStoppableSounds, which the pause, resume and stop sweeps walk. The AddSound overloads turn a
 * world x position into a stereo pan relative to the camera and forward to SoundGroup.Play, which
 * uses the pool's slots in turn. The Play* methods at the end fire menu effects directly, outside
 * any group.
 */
namespace ChopperStormV1_5
{
	using Microsoft.Xna.Framework;
	using Microsoft.Xna.Framework.Audio;
	using Microsoft.Xna.Framework.Content;

	class SoundManager
	{
		/// <summary>
		/// Round-robin pool of instances of one effect; Index is the slot the next Play will use,
		/// and AutoStop decides whether a busy slot is cut off or makes later plays wait.
		/// </summary>
		public class SoundGroup
		{
			public SoundEffectInstance[] Instances;
	
			private int Length;
			private bool AutoStop;

			public int Index = 0;
	
			/// <summary>
			/// Creates length separate instances so up to that many copies of the effect can sound
			/// at once; a length of 0 leaves no slot, and the first Play would throw.
			/// </summary>
			public SoundGroup(SoundEffect sound, int length, bool autoStopNextSound)
			{
				Length = length;
				Instances = new SoundEffectInstance[Length];
				
				for (int i = 0; i < Length; i++)
				{
					Instances[i] = sound.CreateInstance();
				}

				AutoStop = autoStopNextSound;
			}
			
			/// <summary>
			/// Plays only if the current slot is Stopped; if it is still playing or paused, the
			/// call is dropped and Index does not move. With length 2 and AutoStop off, two quick
			/// plays use slots 0 and 1, and a third is ignored until slot 0 finishes.
			/// </summary>
			public void Play(float pan, float pitch, float volume)
			{
				if (Instances[Index].State == SoundState.Stopped)
				{
					Instances[Index].Pan = pan;
					Instances[Index].Pitch = pitch;
					Instances[Index].Volume = volume;
					Instances[Index].Play();

					if (Index == Length - 1)
					{
						Index = 0;
					}
					else
					{
						Index++;
					}
					// With AutoStop on, the slot just advanced to is stopped at once, so the next
					// call always finds it free: in a pool of 8, the eighth rapid play advances to
					// slot 0 and cuts off the first sound so the ninth can reuse it, leaving at
					// most length minus one copies sounding.
					if (AutoStop)
					{
						Instances[Index].Stop();
					}
				}
			}

			/// <summary>
			/// Same slot handling as the pan overload, but the pan is worked out here from
			/// position.X with the same formula AddSound uses.
			/// </summary>
			public void Play(Vector2 position, float pitch, float volume)
			{
				if (Instances[Index].State == SoundState.Stopped)
				{
					Instances[Index].Pan = MathHelper.Clamp(0.75f * (position.X - Camera.Position.X) / Camera.HalfViewWidth, -1f, 1f);
					Instances[Index].Pitch = pitch;
					Instances[Index].Volume = volume;
					Instances[Index].Play();

					if (Index == Length - 1)
					{
						Index = 0;
					}
					else
					{
						Index++;
					}
					if (AutoStop)
					{
						Instances[Index].Stop();
					}
				}
			}
	
			/// <summary>
			/// Only Playing instances are paused, so ResumeAll later restarts exactly those and
			/// leaves stopped ones silent.
			/// </summary>
			public void PauseAll()
			{
				for (int i = 0; i < Length; i++)
				{
					if (Instances[i].State == SoundState.Playing)
					{
						Instances[i].Pause();
					}
				}
			}
	
			public void ResumeAll()
			{
				for (int i = 0; i < Length; i++)
				{
					if (Instances[i].State == SoundState.Paused)
					{
						Instances[i].Play();
					}
				}
			}
	
			/// <summary>
			/// Stops playing and paused instances alike; Index is left where it was, so the pool
			/// keeps its rotation.
			/// </summary>
			public void StopAll()
			{
				for (int i = 0; i < Length; i++)
				{
					if (Instances[i].State != SoundState.Stopped)
					{
						Instances[i].Stop();
					}
				}
			}
		}
	
		static SoundGroup menuNavigates;
		static SoundGroup menuSelects;
		static SoundGroup menuDeselects;

		/// <summary>
		/// Public so these groups can be passed to AddSound from outside this class.
		/// </summary>
		public static SoundGroup helicopterLoops;
		public static SoundGroup helicopterFalls;
	
		public static SoundGroup buildingCollapses;
		
		public static SoundGroup planes;
	
		public static SoundGroup playerExplodes;
		public static SoundGroup playerRevives;
	
		public static SoundGroup enemyExplodes;
	
		public static SoundGroup fuelLights;
	
		public static SoundGroup pickupWeapons;
		public static SoundGroup pickupFuels;
		public static SoundGroup powerUpAppears;
	
		public static SoundGroup bullets;
		public static SoundGroup bulletHits;

		public static SoundGroup flameThrowerOns;
		public static SoundGroup flameThrowerLoops;
	
		public static SoundGroup lasers;
		public static SoundGroup laserHits;

		public static SoundGroup rockets;
		public static SoundGroup rocketHits;
		public static SoundGroup missiles;
		public static SoundGroup missileHits;
	
		public static SoundGroup dropBombs;
		public static SoundGroup bombExplodes;

		public static SoundGroup nukes;
	
		public static SoundGroup enemyBullets;
		public static SoundGroup enemyBulletHits;
	
		public static SoundGroup cannons;
		public static SoundGroup cannonHits;
	
		public static SoundGroup enemyRockets;
		public static SoundGroup enemyRocketHits;
		public static SoundGroup enemyMissiles;
		public static SoundGroup enemyMissileHits;
	
		public static SoundGroup bombletExplosions;
		public static SoundGroup bombletHits;
		
		/// <summary>
		/// Holds every group for the pause, resume and stop sweeps. Its size must equal the number
		/// of AddToStoppableSoundsArray calls, 37 here: a larger size leaves null slots that make
		/// the sweeps throw, and a smaller one makes the filling throw.
		/// </summary>
		static SoundGroup[] allStoppableSounds = new SoundGroup[37];

		/// <summary>
		/// Raw effects loaded by LoadSounds; each group's instances are created from one of them.
		/// </summary>
		static SoundEffect Start;
		static SoundEffect MenuNavigate;
		static SoundEffect Select;
		static SoundEffect Deselect;
		static SoundEffect FuelLight;
		static SoundEffect PickupWeapon;
		static SoundEffect PickupFuel;
		static SoundEffect PowerUpAppear;
		static SoundEffect HelicopterLoop;
		static SoundEffect HelicopterFall;
		static SoundEffect BuildingCollapse;
		static SoundEffect Plane;
		static SoundEffect PlayerExplode;
		static SoundEffect PlayerRevive;
		static SoundEffect EnemyExplode;
		static SoundEffect Bullet;
		static SoundEffect BulletHit;
		static SoundEffect FlameThrowerOn;
		static SoundEffect FlameThrowerLoop;
		static SoundEffect Laser;
		static SoundEffect LaserHit;
		static SoundEffect Rocket;
		static SoundEffect RocketHit;
		static SoundEffect Missile;
		static SoundEffect MissileHit;
		static SoundEffect DropBomb;
		static SoundEffect BombExplode;
		static SoundEffect Nuke;
		static SoundEffect EnemyBullet;
		static SoundEffect EnemyBulletHit;
		static SoundEffect Cannon;
		static SoundEffect CannonHit;
		static SoundEffect EnemyRocket;
		static SoundEffect EnemyRocketHit;
		static SoundEffect EnemyMissile;
		static SoundEffect EnemyMissileHit;
		static SoundEffect BombletExplosion;
		static SoundEffect BombletHit;
		
		/// <summary>
		/// Order matters: groups call CreateInstance on the loaded effects, and the stoppable array
		/// copies group references, so running either step early would work on nulls.
		/// </summary>
		public static void Load(ContentManager content)
		{
			LoadSounds(content);
			InitializeSoundGroups();
			InitializeStoppableSoundsArray();
		}
		
		/// <summary>
		/// Asset paths are relative to the ContentManager's root directory; a missing asset makes
		/// content.Load throw.
		/// </summary>
		private static void LoadSounds(ContentManager content)
		{
			Start = content.Load<SoundEffect>("Sounds/Menu/start");
			MenuNavigate = content.Load<SoundEffect>("Sounds/Menu/menuNavigate");
			Select = content.Load<SoundEffect>("Sounds/Menu/menuSelect");
			Deselect = content.Load<SoundEffect>("Sounds/Menu/menuDeselect");

			FuelLight = content.Load<SoundEffect>("Sounds/fuelLight");
			
			HelicopterLoop = content.Load<SoundEffect>("Sounds/helicopterLoop");
			HelicopterFall = content.Load<SoundEffect>("Sounds/helicopterFall");

			BuildingCollapse = content.Load<SoundEffect>("Sounds/buildingCollapse");

			Plane = content.Load<SoundEffect>("Sounds/plane");
	
			PlayerExplode = content.Load<SoundEffect>("Sounds/playerExplode");
			PlayerRevive = content.Load<SoundEffect>("Sounds/playerRevive");

			EnemyExplode = content.Load<SoundEffect>("Sounds/enemyExplosion");
	
			PickupWeapon = content.Load<SoundEffect>("Sounds/pickupWeapon");
			PickupFuel = content.Load<SoundEffect>("Sounds/pickupFuel");
			PowerUpAppear = content.Load<SoundEffect>("Sounds/powerUpAppear");
	
			Bullet = content.Load<SoundEffect>("Sounds/PlayerWeapons/bullet");
			BulletHit = content.Load<SoundEffect>("Sounds/PlayerWeapons/bulletHit");
	
			FlameThrowerOn = content.Load<SoundEffect>("Sounds/PlayerWeapons/flameThrowerOn");
			FlameThrowerLoop = content.Load<SoundEffect>("Sounds/PlayerWeapons/flameThrowerLoop");
	
			Laser = content.Load<SoundEffect>("Sounds/PlayerWeapons/laser");
			LaserHit = content.Load<SoundEffect>("Sounds/PlayerWeapons/laserHit");
	
			Rocket = content.Load<SoundEffect>("Sounds/PlayerWeapons/rocket");
			RocketHit = content.Load<SoundEffect>("Sounds/PlayerWeapons/rocketHit");
			
			Missile = content.Load<SoundEffect>("Sounds/PlayerWeapons/missile");
			MissileHit = content.Load<SoundEffect>("Sounds/PlayerWeapons/missileHit");
			
			BombExplode = content.Load<SoundEffect>("Sounds/PlayerWeapons/bomb");
			DropBomb = content.Load<SoundEffect>("Sounds/PlayerWeapons/bombFall");
			
			Nuke = content.Load<SoundEffect>("Sounds/PlayerWeapons/nuke");
	
			EnemyBullet = content.Load<SoundEffect>("Sounds/EnemyWeapons/enemyBullet");
			EnemyBulletHit = content.Load<SoundEffect>("Sounds/EnemyWeapons/enemyBulletHit");
			
			Cannon = content.Load<SoundEffect>("Sounds/EnemyWeapons/cannon");
			CannonHit = content.Load<SoundEffect>("Sounds/EnemyWeapons/cannonHit");
			
			EnemyRocket = content.Load<SoundEffect>("Sounds/EnemyWeapons/enemyRocket");
			EnemyRocketHit = content.Load<SoundEffect>("Sounds/EnemyWeapons/enemyRocketHit");
			
			EnemyMissile = content.Load<SoundEffect>("Sounds/EnemyWeapons/enemyMissile");
			EnemyMissileHit = content.Load<SoundEffect>("Sounds/EnemyWeapons/enemyRocketHit");
			
			BombletExplosion = content.Load<SoundEffect>("Sounds/EnemyWeapons/bombletExplode");
			BombletHit = content.Load<SoundEffect>("Sounds/EnemyWeapons/bombletHit");
		}
		
		/// <summary>
		/// Pool sizes set how many copies can overlap. AutoStop is off for the menu, fuel light,
		/// helicopter and flamethrower loop groups, so extra plays there wait for a free slot. It
		/// is on for the rest, which cut off the oldest copy instead.
		/// </summary>
		private static void InitializeSoundGroups()
		{
			menuNavigates = new SoundGroup(MenuNavigate, 2, false);
			menuSelects = new SoundGroup(Select, 2, false);
			menuDeselects = new SoundGroup(Deselect, 2, false);

			fuelLights = new SoundGroup(FuelLight, 4, false);

			helicopterLoops = new SoundGroup(HelicopterLoop, 4, false);
			// Looping instances never reach Stopped on their own, so once all four slots hold a
			// playing loop, further plays are dropped until StopAll or direct Stop calls free
			// them.
			for (int i = 0; i < helicopterLoops.Instances.Length; i++)
			{
				helicopterLoops.Instances[i].IsLooped = true;
			}
			helicopterFalls = new SoundGroup(HelicopterFall, 4, false);

			buildingCollapses = new SoundGroup(BuildingCollapse, 8, true);
			
			planes = new SoundGroup(Plane, 8, true);

			playerExplodes = new SoundGroup(PlayerExplode, 4, true);
			playerRevives = new SoundGroup(PlayerRevive, 4, true);
	
			enemyExplodes = new SoundGroup(EnemyExplode, 16, true);
				
			pickupWeapons = new SoundGroup(PickupWeapon, 6, true);
			pickupFuels = new SoundGroup(PickupFuel, 3, true);
			powerUpAppears = new SoundGroup(PowerUpAppear, 5, true);
	
			bullets = new SoundGroup(Bullet, 8, true);
			bulletHits = new SoundGroup(BulletHit, 8, true);

			flameThrowerOns = new SoundGroup(FlameThrowerOn, 8, true);
			flameThrowerLoops = new SoundGroup(FlameThrowerLoop, 4, false);
			for (int i = 0; i < flameThrowerLoops.Instances.Length; i++)
			{
				flameThrowerLoops.Instances[i].IsLooped = true;
			}

			lasers = new SoundGroup(Laser, 8, true);
			laserHits = new SoundGroup(LaserHit, 8, true);

			rockets = new SoundGroup(Rocket, 8, true);
			rocketHits = new SoundGroup(RocketHit, 8, true);
			
			missiles = new SoundGroup(Missile, 8, true);
			missileHits = new SoundGroup(MissileHit, 8, true);
			
			dropBombs = new SoundGroup(DropBomb, 4, true);
			bombExplodes = new SoundGroup(BombExplode, 8, true);
			
			nukes = new SoundGroup(Nuke, 2, true);
	
			enemyBullets = new SoundGroup(EnemyBullet, 8, true);
			enemyBulletHits = new SoundGroup(EnemyBulletHit, 8, true);
			
			cannons = new SoundGroup(Cannon, 8, true);
			cannonHits = new SoundGroup(CannonHit, 8, true);
			
			enemyRockets = new SoundGroup(EnemyRocket, 8, true);
			enemyRocketHits = new SoundGroup(EnemyRocketHit, 8, true);

			enemyMissiles = new SoundGroup(EnemyMissile, 8, true);
			enemyMissileHits = new SoundGroup(EnemyMissileHit, 8, true);
			
			bombletExplosions = new SoundGroup(BombletExplosion, 8, true);
			bombletHits = new SoundGroup(BombletHit, 8, true);
		}
		
		/// <summary>
		/// A group left out here is not touched by PauseSounds, ResumeSounds or StopSounds.
		/// </summary>
		private static void InitializeStoppableSoundsArray()
		{
			int index = 0;
	
			AddToStoppableSoundsArray(menuNavigates, ref index);
			AddToStoppableSoundsArray(menuSelects, ref index);
			AddToStoppableSoundsArray(menuDeselects, ref index);
	
			AddToStoppableSoundsArray(helicopterLoops, ref index);
			AddToStoppableSoundsArray(helicopterFalls, ref index);
	
			AddToStoppableSoundsArray(buildingCollapses, ref index);
			
			AddToStoppableSoundsArray(planes, ref index);
	
			AddToStoppableSoundsArray(playerExplodes, ref index);
			AddToStoppableSoundsArray(playerRevives, ref index);
	
			AddToStoppableSoundsArray(enemyExplodes, ref index);
			AddToStoppableSoundsArray(fuelLights, ref index);
	
			AddToStoppableSoundsArray(pickupWeapons, ref index);
			AddToStoppableSoundsArray(pickupFuels, ref index);
			AddToStoppableSoundsArray(powerUpAppears, ref index);
	
			AddToStoppableSoundsArray(bullets, ref index);
			AddToStoppableSoundsArray(bulletHits, ref index);

			AddToStoppableSoundsArray(flameThrowerOns, ref index);
			AddToStoppableSoundsArray(flameThrowerLoops, ref index);
	
			AddToStoppableSoundsArray(lasers, ref index);
			AddToStoppableSoundsArray(laserHits, ref index);
			
			AddToStoppableSoundsArray(rockets, ref index);
			AddToStoppableSoundsArray(rocketHits, ref index);
			
			AddToStoppableSoundsArray(missiles, ref index);
			AddToStoppableSoundsArray(missileHits, ref index);
			
			AddToStoppableSoundsArray(dropBombs, ref index);
			AddToStoppableSoundsArray(bombExplodes, ref index);
			
			AddToStoppableSoundsArray(nukes, ref index);
	
			AddToStoppableSoundsArray(enemyBullets, ref index);
			AddToStoppableSoundsArray(enemyBulletHits, ref index);
			
			AddToStoppableSoundsArray(cannons, ref index);
			AddToStoppableSoundsArray(cannonHits, ref index);
			
			AddToStoppableSoundsArray(enemyRockets, ref index);
			AddToStoppableSoundsArray(enemyRocketHits, ref index);
			
			AddToStoppableSoundsArray(enemyMissiles, ref index);
			AddToStoppableSoundsArray(enemyMissileHits, ref index);
	
			AddToStoppableSoundsArray(bombletExplosions, ref index);
			AddToStoppableSoundsArray(bombletHits, ref index);
		}
		
		/// <summary>
		/// Stores the group at slot i and advances i through the ref parameter, so successive calls
		/// fill the array from front to back.
		/// </summary>
		private static void AddToStoppableSoundsArray(SoundGroup soundGroup, ref int i)
		{
			allStoppableSounds[i] = soundGroup;
			i += 1;
		}
		
		/// <summary>
		/// Pan 0, pitch 0 and volume 1 play the sound centred, at its recorded pitch and at full
		/// instance volume.
		/// </summary>
		public static void AddSound(SoundGroup soundGroup)
		{
			AddSound(soundGroup, 0.0f, 0.0f, 1.0f);
		}
		
		public static void AddSound(SoundGroup soundGroup, float x)
		{
			// Pan is 0.75 times the x offset from Camera.Position.X over Camera.HalfViewWidth,
			// clamped to -1..1. With a half width of 640, an offset of 320 gives 0.375, and an
			// offset of 1000 gives 1.17, clamped to 1, so full pan starts at 4/3 of the half
			// width.
			AddSound(soundGroup, MathHelper.Clamp(0.75f * (x - Camera.Position.X) / Camera.HalfViewWidth, -1f, 1f), 0f, 1f);
		}
		
		public static void AddSound(SoundGroup soundGroup, float pan, float pitch, float volume)
		{
			soundGroup.Play(pan, pitch, volume);
		}
		
		/// <summary>
		/// Same pan rule taken from position.X; the y coordinate is ignored.
		/// </summary>
		public static void AddSound(SoundGroup soundGroup, Vector2 position, float pitch, float volume)
		{
			AddSound(soundGroup, MathHelper.Clamp(0.75f * (position.X - Camera.Position.X) / Camera.HalfViewWidth, -1f, 1f), pitch, volume);
		}
		
		/// <summary>
		/// Each call draws a pitch and a volume from Game1.RandomBetween over the given ranges, so
		/// repeated plays of one group can differ.
		/// </summary>
		public static void AddSound(SoundGroup soundGroup, float x, float minPitch, float maxPitch, float minVolume, float maxVolume)
		{
			AddSound(soundGroup, MathHelper.Clamp(0.75f * (x - Camera.Position.X) / Camera.HalfViewWidth, -1f, 1f), Game1.RandomBetween(minPitch, maxPitch), Game1.RandomBetween(minVolume, maxVolume));
		}
		
		/// <summary>
		/// Sweeps all registered groups; sounds started through PlayStart and the other Play*
		/// methods belong to no group and are not paused. Calling this before Load throws, since
		/// the array slots are still null.
		/// </summary>
		public static void PauseSounds()
		{
			for (int i = 0; i < allStoppableSounds.Length; i++)
			{
				allStoppableSounds[i].PauseAll();
			}
		}
	
		/// <summary>
		/// Only instances left Paused restart; sounds stopped in between stay stopped.
		/// </summary>
		public static void ResumeSounds()
		{
			for (int i = 0; i < allStoppableSounds.Length; i++)
			{
				allStoppableSounds[i].ResumeAll();
			}
		}
	
		/// <summary>
		/// Silences playing and paused instances in all registered groups, including the looped
		/// helicopter and flamethrower sounds.
		/// </summary>
		public static void StopSounds()
		{
			for (int i = 0; i < allStoppableSounds.Length; i++)
			{
				allStoppableSounds[i].StopAll();
			}
		}
	
		/// <summary>
		/// Plays the raw effect through SoundEffect.Play, outside any pool, and returns its result,
		/// which is false when the sound could not be played.
		/// </summary>
		public static bool PlayStart()
		{
			return Start.Play();
		}
	
		public static bool PlayMenuNavigate()
		{
			return MenuNavigate.Play();
		}
	
		public static bool PlaySelect()
		{
			return Select.Play();
		}
	
		public static bool PlayDeselect()
		{
			return Deselect.Play();
		}
	}
}
