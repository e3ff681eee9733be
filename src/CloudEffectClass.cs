/*
 * Holds one scrolling Perlin-noise cloud layer and draws it as a screen-sized quad through the
 * shared perlinCloudsEffect. Initialize must run before Update or Draw: it builds the four
 * vertices, stores the shading values and converts pixel offsets and speeds into texture units.
 * Update moves the texture offset by velocity, velocity by acceleration and LayerDepth by ZSpeed,
 * while the Set and Add methods change motion in pixel units. Draw copies the current state into
 * effect parameters that every instance shares, so each layer sets them again right before its own
 * draw.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace ChopperStormV1_5;

public class CloudEffectClass
{
    public Texture2D PerlinMap;
    public Vector4 Cover;
    public Vector2 TexturePosition, TextureVelocity, TextureAcceleration;

    public float Brightness, Contrast, Billow, LayerDepth, ZSpeed;
    public float InverseTextureScale;
    public float RegionWidth, RegionHeight;

    public bool Active;

    /// <summary>
    /// Handles are looked up in field initializers, so RenderEffectManager.perlinCloudsEffect must
    /// already be loaded when an instance is constructed; all instances point at the same effect
    /// parameters.
    /// </summary>
    EffectParameter perlinMapParameter = RenderEffectManager.perlinCloudsEffect.Parameters["perlinMap"];
    EffectParameter texturePositionParameter = RenderEffectManager.perlinCloudsEffect.Parameters["texturePosition"];
    EffectParameter coverParameter = RenderEffectManager.perlinCloudsEffect.Parameters["cover"];
    EffectParameter brightnessParameter = RenderEffectManager.perlinCloudsEffect.Parameters["brightness"];
    EffectParameter contrastParameter = RenderEffectManager.perlinCloudsEffect.Parameters["contrast"];
    EffectParameter worldViewProjection = RenderEffectManager.perlinCloudsEffect.Parameters["WorldViewProjection"];
    EffectParameter billowParameter = RenderEffectManager.perlinCloudsEffect.Parameters["billow"];

    /// <summary>
    /// Corners in triangle-strip order (top-left, top-right, bottom-left, bottom-right), which Draw
    /// renders as two triangles.
    /// </summary>
    VertexPositionTexture[] vertexData = new VertexPositionTexture[4];

    public void Initialize(Texture2D texture, float textureScale, float layerDepth, Vector2 texturePosition,
        Vector2 textureVelocity, Vector4 cover, float brightness, float contrast, float billow)
    {
        Active = true;

        LayerDepth = layerDepth;
        // The region is fixed at 1280 by 720 pixels, whatever texture or scale is passed in.
        RegionWidth = 1280f;
        RegionHeight = 720f;

        vertexData[0].Position = new Vector3(0, 0, layerDepth);
        vertexData[1].Position = new Vector3(RegionWidth, 0, layerDepth);
        vertexData[2].Position = new Vector3(0, RegionHeight, layerDepth);
        vertexData[3].Position = new Vector3(RegionWidth, RegionHeight, layerDepth);

        // A textureScale of zero makes this float division give infinity, which then spreads into
        // every coordinate and speed.
        InverseTextureScale = 1 / textureScale;

        vertexData[0].TextureCoordinate = InverseTextureScale * new Vector2(0, 0);
        // U runs to the aspect ratio so texels stay square: at scale 1 the quad shows 1.778 by 1
        // texture units, at scale 2 it shows 0.889 by 0.5, so features look twice as large.
        vertexData[1].TextureCoordinate = InverseTextureScale * new Vector2(RegionWidth / RegionHeight, 0);
        vertexData[2].TextureCoordinate = InverseTextureScale * new Vector2(0, 1);
        vertexData[3].TextureCoordinate = InverseTextureScale * new Vector2(RegionWidth / RegionHeight, 1);

        PerlinMap = texture;
        // Pixel offsets become texture units; one unit spans RegionHeight pixels on both axes, as
        // the quad maps it. At scale 2, an X offset of 720 px gives 0.5 * 720 / 720 = 0.5.
        TexturePosition.X = InverseTextureScale * texturePosition.X / RegionHeight;
        TexturePosition.Y = InverseTextureScale * texturePosition.Y / RegionHeight;
        Billow = billow;
        TextureVelocity.X = InverseTextureScale * textureVelocity.X / RegionHeight;
        TextureVelocity.Y = InverseTextureScale * textureVelocity.Y / RegionHeight;
        Cover = cover;
        Brightness = brightness;
        Contrast = contrast;

        // Initialize clears acceleration and ZSpeed, so SetAcceleration or ZSpeed must be set
        // after it, not before.
        TextureAcceleration = Vector2.Zero;
        ZSpeed = 0;
    }

    public void Update()
    {
        // Position moves by the old velocity before acceleration is added: with velocity 0.01 and
        // acceleration 0.001, the first call moves 0.01 and leaves velocity at 0.011.
        TexturePosition += TextureVelocity;
        TextureVelocity += TextureAcceleration;
        LayerDepth += ZSpeed;
    }

    /// <summary>
    /// Inputs are pixels per update, converted the same way as in Initialize. Changing
    /// RegionHeight afterwards changes the conversion.
    /// </summary>
    public void SetAcceleration(float xAcceleration, float yAcceleration)
    {
        TextureAcceleration.X = InverseTextureScale * xAcceleration / RegionHeight;
        TextureAcceleration.Y = InverseTextureScale * yAcceleration / RegionHeight;
    }

    public void SetVelocity(float xSpeed, float ySpeed)
    {
        TextureVelocity.X = InverseTextureScale * xSpeed / RegionHeight;
        TextureVelocity.Y = InverseTextureScale * ySpeed / RegionHeight;
    }

    /// <summary>
    /// Adds onto the already converted velocity, so repeated calls accumulate rather than replace.
    /// </summary>
    public void AddVelocity(float xSpeed, float ySpeed)
    {
        TextureVelocity.X += InverseTextureScale * xSpeed / RegionHeight;
        TextureVelocity.Y += InverseTextureScale * ySpeed / RegionHeight;
    }

    public void Deactivate()
    {
        Active = false;
    }

    public void Draw()
    {
        // Only Z is refreshed per draw, because ZSpeed can change LayerDepth; X and Y keep their
        // Initialize values.
        vertexData[0].Position.Z = LayerDepth;
        vertexData[1].Position.Z = LayerDepth;
        vertexData[2].Position.Z = LayerDepth;
        vertexData[3].Position.Z = LayerDepth;

        perlinMapParameter.SetValue(PerlinMap);
        texturePositionParameter.SetValue(TexturePosition);
        coverParameter.SetValue(Cover);
        brightnessParameter.SetValue(Brightness);
        contrastParameter.SetValue(Contrast);
        billowParameter.SetValue(Billow);

        // The eye sits at z = -1 looking toward z = 0 over Camera.Position, and near 0 / far 1
        // keeps only depths from z = -1 to z = 0, so LayerDepth must stay in that range to be
        // visible.
        worldViewProjection.SetValue(
            Matrix.CreateLookAt(new Vector3(Camera.Position, -1), new Vector3(Camera.Position, 0), Vector3.Up) *
            Matrix.CreateOrthographic(1280f, 720f, 0, 1));

        // Each pass is applied and then draws the strip, so a multi-pass technique draws the quad
        // once per pass.
        for (int i = 0; i < RenderEffectManager.perlinCloudsEffect.CurrentTechnique.Passes.Count; i++)
        {
            RenderEffectManager.perlinCloudsEffect.CurrentTechnique.Passes[i].Apply();

            RenderEffectManager.perlinCloudsEffect.GraphicsDevice.DrawUserPrimitives(
                PrimitiveType.TriangleStrip, vertexData, 0, 2);
        }
    }
}
