/*
 * Boss room of 2560 by 2560 that can be left: Resume adds background elements and boss music, then
 * spawns the current level's boss on the side opposite the entry. Nuking it keeps the room
 * leavable and, on exit, advances the map and awards cash before the base exit runs.
 */
using System.Xml.Serialization;
using Microsoft.Xna.Framework;

namespace ChopperStormV1_5;

class StageCampaignBoss : Stage
{
    public StageCampaignBoss(int bossNumber) : base(2560, 2560, true)
    {

    }

    public override void Resume(EntryLocation entryLocation)
    {
        base.Resume(entryLocation);

        BackgroundManager.RandomizeBackgroundElements();
        MusicManager.Play(MusicManager.BossTheme, true);

        Vector2 bossPosition = Vector2.Zero;
        switch (entryLocation)
        {
            // The boss starts 10% from the far wall: entering from Bottom puts it at (1280, 256);
            // Center keeps Vector2.Zero.
            case EntryLocation.Bottom: bossPosition = new Vector2(0.5f * RoomWidth, 0.1f * RoomHeight); break;
            case EntryLocation.Left: bossPosition = new Vector2(0.9f * RoomWidth, 0.5f * RoomHeight); break;
            case EntryLocation.Right: bossPosition = new Vector2(0.1f * RoomWidth, 0.5f * RoomHeight); break;
            case EntryLocation.Top: bossPosition = new Vector2(0.5f * RoomWidth, 0.9f * RoomHeight); break;
        }

        GameObjectManager.bosses[MapObjectManager.Level].Initialize(bossPosition, Game1.RandomBetween(0, MathHelper.TwoPi));
    }

    public override void Update()
    {
        base.Update();

        if (Nuked)
            Leavable = true;
    }

    public override void ExitToMap()
    {
        BackgroundManager.BackgroundElementsOn = false;
        MapObjectManager.mapBoss.Collidable = false;
        // The map boss is made non-collidable with CollidableTimer set to 120 before control
        // returns to the map.
        MapObjectManager.mapBoss.CollidableTimer = 120;

        if (Nuked)
        {
            MapObjectManager.NextMap();
            // NextMap runs first, so the reward uses whatever Level holds afterward: at Level 3 it
            // is 300000, shown 20 units above the map boss.
            AddedCashManager.AddCash(
                MapObjectManager.mapBoss.Position + new Vector2(0, -20), 100000 * MapObjectManager.Level);
        }
        // Base exit runs last, after the flags and rewards above are set.
        base.ExitToMap();
    }
}
