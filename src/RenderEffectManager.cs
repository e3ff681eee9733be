/*
 * A fixed pool of cloud effects, here one slot, that callers claim with InitializeCloudEffect and
 * that the game updates, draws and clears through static calls. Load loads the shared perlin cloud
 * shader and refills the pool with fresh instances, replacing those made by the constructor.
 */
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;

namespace ChopperStormV1_5
{
    public class RenderEffectManager
    {
        static Game1 ThisGame;
        
        static CloudEffectClass[] CloudEffects = new CloudEffectClass[1];
        public static Effect perlinCloudsEffect;

        public RenderEffectManager(Game1 thisGame)
        {
            ThisGame = thisGame;

            for (int i = 0; i < CloudEffects.Length; i++)
                CloudEffects[i] = new CloudEffectClass();
        }
        public static void Load(ContentManager content)
        {
            perlinCloudsEffect = content.Load<Effect>("Effects/perlinClouds");
            for (int i = 0; i < CloudEffects.Length; i++)
                CloudEffects[i] = new CloudEffectClass();
        }

        
        

        /// <summary>
        /// Claims the first inactive slot; if none is free, the last slot is reinitialized and
        /// taken over. The slot is returned so the caller can keep working with it.
        /// </summary>
        public static CloudEffectClass InitializeCloudEffect(Texture2D texture, float textureScale, float layerDepth, Vector2 texturePosition, Vector2 textureVelocity, Vector4 cover, float brightness, float sharpness, float billow)
        {
            int i = 0;
            for (i = 0; i < CloudEffects.Length; i++)
            {
                if (!CloudEffects[i].Active || i == CloudEffects.Length - 1)
                {
                    CloudEffects[i].Initialize(texture, textureScale, layerDepth, texturePosition, textureVelocity, cover, brightness, sharpness, billow);
                    break;
                }
            }
            return CloudEffects[i];
        }

        public static void Update()
        {
            for (int i = 0; i < CloudEffects.Length; i++)
            {
                if (CloudEffects[i].Active)
                    CloudEffects[i].Update();
            }
        }
        public static void DrawClouds()
        {
            // Unlike Update, Draw is called on every slot, active or not.
            for (int i = 0; i < CloudEffects.Length; i++)
            {
                CloudEffects[i].Draw();
            }
        }

        public static void ClearAll()
        {
            for (int i = 0; i < CloudEffects.Length; i++)
            {
                CloudEffects[i].Deactivate();
            }
        }


    }
}
