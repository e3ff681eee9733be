/*
 * Base room for gameplay: it stores the room size, exit flags and a fixed pool of scorch marks.
 * Resume makes the stage current, places the camera and the deployed players according to the
 * entry side, and enters the in-game state. Update calls ExitToMap once every living and dead
 * player slot is inactive. ExitToMap clears game objects, may award a medal, and hands control
 * back to the map stage, nudging the map players toward the side player 0 left from. Subclasses
 * override these virtual methods and call the base versions.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace ChopperStormV1_5;

public class Stage
{
    public enum EntryLocation { Top, Bottom, Left, Right, Center }

    public struct Scorch
    {
        public bool Active;
        public Vector2 Position;
        public float Angle;
        public Vector2 Scale;
        public SpriteEffects SpriteEffect;
    }

    /// <summary>
    /// Next free scorch slot; it only ever increases here, so once 200 marks exist further
    /// AddScorch calls do nothing.
    /// </summary>
    public int ScorchIndex;
    public Scorch[] scorches = new Scorch[200];

    public bool Nuked;
    public bool PacifistConditionsMet;
    public bool Leavable;

    public static float RoomBorderWidth = 50f;

    public float RoomWidth;
    public float RoomHeight;

    /// <summary>
    /// Per-slot start offsets added to the entry point: slot 0 starts 100 px to its right, slot 3
    /// 100 px to its left.
    /// </summary>
    public static Vector2[] RelativeInitialPlayerLocations =
    [
        new Vector2(100, 0),
        new Vector2(0, 100),
        new Vector2(0, -100),
        new Vector2(-100, 0)
    ];

    public Stage(int width, int height, bool leavable)
    {
        RoomWidth = width;
        RoomHeight = height;
        Leavable = leavable;

        PacifistConditionsMet = true;

        // default leaves every scorch with Active false.
        for (int i = 0; i < scorches.Length; i++)
            scorches[i] = default;
    }

    public virtual void Resume(EntryLocation entryLocation)
    {
        HUDManager.DisplayGoTimer = 0;

        ParticleManager.ClearAll();

        // Set before the switch, which reads room size through Game1.CurrentStage.
        Game1.CurrentStage = this;

        // Entry points sit 360 px inside the entry edge: in a 2560 by 2560 room Top gives (1280,
        // 360) and Right gives (2200, 1280); Center and any other value use the room middle.
        Vector2 center = entryLocation switch
        {
            EntryLocation.Top => new Vector2(0.5f * Game1.CurrentStage.RoomWidth, 360f),
            EntryLocation.Bottom => new Vector2(0.5f * Game1.CurrentStage.RoomWidth, Game1.CurrentStage.RoomHeight - 360f),
            EntryLocation.Left => new Vector2(360f, 0.5f * Game1.CurrentStage.RoomHeight),
            EntryLocation.Right => new Vector2(Game1.CurrentStage.RoomWidth - 360f, 0.5f * Game1.CurrentStage.RoomHeight),
            _ => new Vector2(0.5f * Game1.CurrentStage.RoomWidth, 0.5f * Game1.CurrentStage.RoomHeight),
        };

        Camera.Position = center;

        // Only deployed slots are placed, and each of them starts invincible.
        for (int i = 0; i < 4; i++)
        {
            if (GameObjectManager.players[i].Deployed)
            {
                GameObjectManager.players[i].Initialize(center + RelativeInitialPlayerLocations[i]);
                GameObjectManager.players[i].EnableInvincibility();
            }
        }

        Game1.gameState = Game1.GameState.InGame;
    }

    public virtual void Update()
    {
        // Checked on every update; the exit happens only when all four player slots and all four
        // dead-player slots are inactive.
        if (
            !GameObjectManager.players[0].Active && 
            !GameObjectManager.players[1].Active && 
            !GameObjectManager.players[2].Active && 
            !GameObjectManager.players[3].Active)
        {
            if (
                !GameObjectManager.deadPlayers[0].Active && 
                !GameObjectManager.deadPlayers[1].Active && 
                !GameObjectManager.deadPlayers[2].Active && 
                !GameObjectManager.deadPlayers[3].Active)
            {
                ExitToMap();
            }
        }
    }

    public virtual void DrawInfo(SpriteBatch spriteBatch) { }

    public virtual void ExitToMap()
    {
        SoundManager.StopSounds();

        MusicManager.Play(MusicManager.Wind, true);

        ParticleManager.ClearAll();

        GameObjectManager.ClearAll();

        // Medal 16 needs the stage nuked and at least one deployed player slot.
        if (
            Nuked && (
            GameObjectManager.players[0].Deployed ||
            GameObjectManager.players[1].Deployed ||
            GameObjectManager.players[2].Deployed ||
            GameObjectManager.players[3].Deployed))
        {
            MedalManager.AwardMedal(16);
        }

        MapObjectManager.mapPlayers.Velocity = Vector2.Zero;
        MapObjectManager.mapBoss.Velocity = Vector2.Zero;

        float xFree = 0;
        float yFree = 0;
        
        // The exit side comes from player 0 only, tested in order: above the room, below it, left
        // of it, else right; a player at (-10, 500) in a 720-high room gives xFree = -1.
        if (GameObjectManager.players[0].Position.Y < 0)
            yFree = -1;
        else if (GameObjectManager.players[0].Position.Y > RoomHeight)
            yFree = 1;
        else if (GameObjectManager.players[0].Position.X < 0)
            xFree = -1;
        else
            xFree = 1;

        Game1.gameState = Game1.GameState.Map;
        Game1.CurrentStage = MapObjectManager.mapStage;

        MapObjectManager.mapPlayers.FreeFromCollisions(xFree, yFree);
        // Moves the map players 25 units along the exit direction, so leaving through the top
        // shifts them by (0, -25).
        MapObjectManager.mapPlayers.SetPosition(MapObjectManager.mapPlayers.Position + 25f * new Vector2(xFree, yFree));
    }

    public void AddScorch(Vector2 position) { AddScorch(position, 1); }
    /// <summary>
    /// Each axis gets scaleFactor times its own Game1.RandomBetween(1f, 1.2f) value, so the mark is
    /// stretched slightly and unevenly.
    /// </summary>
    public void AddScorch(Vector2 position, float scaleFactor) { AddScorch(position, scaleFactor * new Vector2(Game1.RandomBetween(1f, 1.2f), Game1.RandomBetween(1f, 1.2f))); }

    public void AddScorch(Vector2 position, Vector2 scale)
    {
        // ArcadeStage never records scorches; other stages stop once the 200-slot pool is full.
        if (this is not ArcadeStage && ScorchIndex < scorches.Length)
        {
            scorches[ScorchIndex].Active = true;
            scorches[ScorchIndex].Position = position;
            scorches[ScorchIndex].Scale = scale;
            // A random rotation and a coin-flip horizontal mirror make repeated marks look
            // different.
            scorches[ScorchIndex].Angle = Game1.RandomBetween(0, (float)System.Math.PI * 2);
            if (Game1.random.Next(2) == 0)
                scorches[ScorchIndex].SpriteEffect = SpriteEffects.None;
            else
                scorches[ScorchIndex].SpriteEffect = SpriteEffects.FlipHorizontally;

            ScorchIndex++;
        }
    }
}
