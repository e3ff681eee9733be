/*
 * Keeps one shared static camera that the rest of the game reads through View, Position and
 * Offset. Each Update picks a point to follow based on Game1.gameState. In game it eases toward
 * the average position of the active players, using the versus roster on a VsStage and the normal
 * roster otherwise. On the map it jumps straight to the map player, or to the carrier when that
 * player is inactive. In both cases Position is clamped inside the room, and View is rebuilt from
 * Position and Offset; in any other state Position is left as it was.
 */
using Microsoft.Xna.Framework;

namespace ChopperStormV1_5
{
    class Camera
    {
        public static float ViewWidth = 1280;
        public static float ViewHeight = 720;
        /// <summary>
        /// Half sizes are kept as separate fields and used as clamp margins, so the view edge never
        /// passes the room edge; with RoomWidth 2000 the X range is 640 to 1360.
        /// </summary>
        public static float HalfViewWidth = 640;
        public static float HalfViewHeight = 360;
        public static float Zoom = 1;
        public static float Angle = 0;
        public static float ViewBorderWidth = 50;
        public static Matrix View;
        public static Vector2 Position;
        /// <summary>
        /// Offset is applied only when View is built, after clamping, so a nonzero Offset can shift
        /// the picture past the room edge.
        /// </summary>
        public static Vector2 Offset;
        public static Vector2 TargetPosition;

        private static float AngleOffset;
        private static float ZoomOffset;

        public static void Initialize()
        {
            Zoom = 1;
        }
        public static void Update()
        {
            switch (Game1.gameState)
            {
                case Game1.GameState.InGame:
                    TargetPosition = Vector2.Zero;
                    float count = 0;
                    if (Game1.CurrentStage is VsStage)
                    {
                        for (int i = 0; i < GameObjectManager.vsPlayers.Length; i++)
                        {
                            if (GameObjectManager.vsPlayers[i].Active)
                            {
                                TargetPosition += GameObjectManager.vsPlayers[i].Position;
                                count++;
                            }
                        }
                        // With no active player the target is the current position, so the camera
                        // holds still instead of dividing by zero.
                        if (count > 0) TargetPosition /= count;
                        else TargetPosition = Position;
                    }
                    else
                    {
                        for (int i = 0; i < GameObjectManager.players.Length; i++)
                        {
                            if (GameObjectManager.players[i].Active)
                            {
                                TargetPosition += GameObjectManager.players[i].Position;
                                count++;
                            }
                        }
                        if (count > 0) TargetPosition /= count;
                        else TargetPosition = Position;
                    }
                    // Closes half of the remaining gap each update: from 0 toward a target of 100
                    // the camera moves to 50, then 75, then 87.5.
                    Position += 0.5f * (TargetPosition - Position);
                    Position.X = MathHelper.Clamp(Position.X, HalfViewWidth, Game1.CurrentStage.RoomWidth - HalfViewWidth);
                    Position.Y = MathHelper.Clamp(Position.Y, HalfViewHeight, Game1.CurrentStage.RoomHeight - HalfViewHeight);
                    break;
                case Game1.GameState.Map:
                    // On the map the camera snaps to its target with no easing.
                    if (MapObjectManager.mapPlayers.Active) Position = MapObjectManager.mapPlayers.Position;
                    else Position = MapObjectManager.mapCarrier.Position;
                    Position.X = MathHelper.Clamp(Position.X, HalfViewWidth, Game1.CurrentStage.RoomWidth - HalfViewWidth);
                    Position.Y = MathHelper.Clamp(Position.Y, HalfViewHeight, Game1.CurrentStage.RoomHeight - HalfViewHeight);
                    break;
            }

            // Translates the world so that Position lands at the screen centre: with Position
            // (1000, 500) and no Offset the translation is (-360, -140), which maps (1000, 500) to
            // (640, 360).
            View = Matrix.CreateTranslation(new Vector3(-Position.X - Offset.X + ViewWidth / 2, -Position.Y - Offset.Y + ViewHeight / 2, 0));
        }
    }
}
