/*
 * Renders the sky and keeps the day/night lighting values that other code reads through GET and
 * the public brightness fields. Update turns CycleState into Theta and SkyTheta, then UpdateLight
 * derives light directions, brightness, light intensity and scattering coefficients from them.
 * RenderSkyToTarget draws the dome, or a flat gradient colour when sky quality is Off, into a sky
 * surface. It stretches that surface onto the target, then draws the moon, sun and clouds over it.
 * LoadContent must run before any drawing, and Update before SetupShader, or the shader gets stale
 * or default values.
 */
using System;
using System.Collections.Generic;
using Peldeza.Helpers;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace Peldeza.Engine
{
    public class SkyDome
    {
        /// <summary>
        /// Set by the constructor, so it points at the most recently built sky dome.
        /// </summary>
        public static SkyDome GET;
        private readonly Vector4 MieColor = new Vector4(1f, 0.5f, 0.01f, 1f);
        private readonly Game MyGame;
        private readonly Vector4 RayleighColor = new Vector4(0.5f, 0.75f, 1f, 1f);
        private float G = 0.997f;
        public CloudMeshGrid HighQualityClouds3D;
        private float LightIntensity = 1f;
        private float Mie = 50f;
        private Vector4 MieCoeff;
        private Vector4 RayleighCoeff;
        private Effect SkyTextured;
        private Vector3 SkyTimeLightDirection;
        private Vector3 TerrainTimeLightDirection;
        public float Theta = 0; // The renderer's angle around the earth
        public float SkyTheta = 0; // The renderer's angle around the earth
        private Gradient gradient;
        private Texture2D dayTex;
        private Texture2D sunTex;
        private Texture2D moonTex;
        private Texture2D nightTex;
        private short[] quadIb;
        private VertexPositionTexture[] quadVerts;

        private Model skyDome;
        private Effect skyEffect;

        public bool EnableClouds = true;

        public SkyDome(Game in_Game)
        {
            GET = this;
            MyGame = in_Game;
            // Keys run from -1 to 1, matching the clamped light direction Y that GetSkyDomeColor
            // looks up.
            gradient = new Gradient(new List<KeyValuePair<double, Color>>
                                        {
                                            new KeyValuePair<double, Color>(-1, new Color(0, 0, 0, 255)),
                                            new KeyValuePair<double, Color>(-0.25, new Color(0, 0, 0, 255)),
                                            new KeyValuePair<double, Color>(-0.095f, new Color(12, 4, 0, 255)),
                                            new KeyValuePair<double, Color>(0, new Color(57, 20, 0, 255)),
                                            new KeyValuePair<double, Color>(0.25, new Color(170, 80, 0, 255)),
                                            new KeyValuePair<double, Color>(0.38f, new Color(219, 120, 0, 255)),
                                            new KeyValuePair<double, Color>(0.5, new Color(212, 136, 4, 255)),
                                            new KeyValuePair<double, Color>(0.69f, new Color(210, 169, 91, 255)),
                                            new KeyValuePair<double, Color>(0.75, new Color(219, 185, 108, 255)),
                                            new KeyValuePair<double, Color>(1, new Color(225, 238, 255, 255)),
                                        });
        }

        public DayNightCycleState CycleState { get; set; }

        public bool UseFakeSunBrightness { get; set; }

        public Vector3 SunLightDirection;

        private float SkyBrightness;
        public float SkyBrightnessWithMin;
        private Vector3 SkyBrightnessV3;
        public Vector3 SkyBrightnessV3WithMin;

        private float TerrainBrightness;
        public float TerrainBrightnessWithMin;
        private Vector3 TerrainBrightnessV3;
        public Vector3 TerrainBrightnessV3WithMin;

        #region Methods

        /// <summary>
        /// Angle is in_Time times pi; rotating about Y leaves Y alone, so brightness depends only
        /// on cos(angle). Example: time 0 gives direction (0,-1,0), sun Y = 1.2, brightness
        /// clamp(-1.2+0.75) = 0, with-min 0.1. Time 0.5 gives sun Y = 0.2, brightness 0.55. Time 1
        /// gives sun Y = -0.8, brightness 1.
        /// </summary>
        private void SetSkyDayTime(float in_Time) //0-1
        {
            var angle = in_Time * MathHelper.Pi;

            // Now convert this angle to a pointin space
            SkyTimeLightDirection = new Vector3((float)Math.Sin(angle), -(float)Math.Cos(angle), 0);

            SunLightDirection = Vector3.Transform(
                        new Vector3(
                            -SkyTimeLightDirection.X,
                            -(SkyTimeLightDirection.Y - 0.2f),
                            -SkyTimeLightDirection.Z),
                        Matrix.CreateRotationY(0.5f)
                        );

            SkyBrightness = MathHelper.Clamp(-SunLightDirection.Y + .75f, 0, 1);
            SkyBrightnessWithMin = ScaleLightToGameMinBrightness(SkyBrightness);
            SkyBrightnessV3 = new Vector3(SkyBrightness);
            SkyBrightnessV3WithMin = new Vector3(ScaleLightToGameMinBrightness(SkyBrightness));
        }

        /// <summary>
        /// Same maths as SetSkyDayTime, driven by Theta instead of SkyTheta; the terrain sun
        /// direction stays local and is not published.
        /// </summary>
        private void SetTerrainDayTime(float in_Time) //0-1
        {
            var angle = in_Time * MathHelper.Pi;

            // Now convert this angle to a pointin space
            TerrainTimeLightDirection = new Vector3((float)Math.Sin(angle), -(float)Math.Cos(angle), 0);

            var TerrainSunDir = Vector3.Transform(
                        new Vector3(
                            -TerrainTimeLightDirection.X,
                            -(TerrainTimeLightDirection.Y - 0.2f),
                            -TerrainTimeLightDirection.Z),
                        Matrix.CreateRotationY(0.5f)
                        );

            TerrainBrightness = MathHelper.Clamp(-TerrainSunDir.Y + .75f, 0, 1);
            TerrainBrightnessWithMin = ScaleLightToGameMinBrightness(TerrainBrightness);
            TerrainBrightnessV3 = new Vector3(TerrainBrightness);
            TerrainBrightnessV3WithMin = new Vector3(ScaleLightToGameMinBrightness(TerrainBrightness));
        }

        /// <summary>
        /// Puts a floor of 0.1 under every WithMin value, so scenes lit by them never go fully
        /// black; 1 stays the top.
        /// </summary>
        float ScaleLightToGameMinBrightness(float in_value)
        {
            return MathHelper.Clamp(in_value, 0.1f, 1);
        }

        #endregion

        #region Draw Methods

        /// <summary>
        /// Effects must be loaded through ShaderWatcher before GameEffects is indexed, or the
        /// lookup finds no entry.
        /// </summary>
        public void LoadContent()
        {
            skyDome = MyGame.Content.Load<Model>("Models\\SkyDome\\Dome");
            nightTex = MyGame.Content.Load<Texture2D>("Textures\\SkyDome\\NightSky");
            dayTex = MyGame.Content.Load<Texture2D>("Textures\\SkyDome\\DaySky");
            moonTex = MyGame.Content.Load<Texture2D>("Textures\\SkyDome\\Moon");
            sunTex = MyGame.Content.Load<Texture2D>("Textures\\SkyDome\\Sun");

            ShaderWatcher.LoadEffect("SkyDome");
            ShaderWatcher.LoadEffect("SkyTextured");
            skyEffect = ShaderWatcher.GameEffects["SkyDome"];
            SkyTextured = ShaderWatcher.GameEffects["SkyTextured"];
            HighQualityClouds3D = new CloudMeshGrid(4, 4, 32, 32, g_Camera2D.Device, 0.7f, 1, 130);

            // A 2x2 quad in the XY plane whose corner (-1,1) takes UV (0,0), so textures appear
            // upright. The indices form two triangles, 0-1-2 and 2-3-0.
            quadVerts = new[]
            {
                new VertexPositionTexture(new Vector3(1, -1, 0), new Vector2(1, 1)),
                new VertexPositionTexture(new Vector3(-1, -1, 0), new Vector2(0, 1)),
                new VertexPositionTexture(new Vector3(-1, 1, 0), new Vector2(0, 0)),
                new VertexPositionTexture(new Vector3(1, 1, 0), new Vector2(1, 0))
            };
            quadIb = new short[] { 0, 1, 2, 2, 3, 0 };
        }

        /// <summary>
        /// Both day-time setters must run first, since the intensity and Mie terms read
        /// TerrainTimeLightDirection. With pow = Y squared, Y = 0 gives intensity 25 and Y = ±1
        /// gives 15.
        /// </summary>
        private void UpdateLight(float in_TerrainTime, float in_SkyTime)
        {
            SetTerrainDayTime(in_TerrainTime);
            SetSkyDayTime(in_SkyTime);

            //Lerp is used as an X pow instead.
            var pow = (float)Math.Pow(TerrainTimeLightDirection.Y, 2);
            LightIntensity = ((1 - pow) * 25) + (pow * 15);

            RayleighCoeff = RayleighColor * 0.01f;
            // Normalize cancels the positive scale from Mie and (1-Y) squared, so while (1-Y)
            // squared is above zero the result is MieColor's direction at length 60.
            MieCoeff = Mie * MieColor * (float)Math.Pow(1 - TerrainTimeLightDirection.Y, 2);
            MieCoeff.Normalize();
            MieCoeff *= 60;
        }

        /// <summary>
        /// Draws the moon with alpha blending, then the sun additively, on the shared quad. The
        /// moon sits opposite the sky light direction and the sun along it, both 5 units out from a
        /// point just below the camera. Depth testing is off so both draw over the sky already on
        /// the target. The method leaves blending Opaque.
        /// </summary>
        private void DrawSunAndMoon(ref Matrix in_View, ref Matrix in_Projection, Vector3 in_CameraPosition, GraphicsDevice in_Device)
        {
            float lod = 0.5f;

            in_Device.DepthStencilState = DepthStencilState.None;
            in_Device.RasterizerState = RasterizerState.CullNone;

            SkyTextured.CurrentTechnique = SkyTextured.Techniques["Textured"];

            SkyTextured.CurrentTechnique.Passes[0].Apply();

            // Scales the quad to half size and turns it about X with SkyTheta, so both bodies face
            // along their arc as SkyTheta changes.
            var world = Matrix.CreateScale(lod) * Matrix.CreateRotationX(-SkyTheta * MathHelper.Pi + MathHelper.PiOver2) * Matrix.CreateRotationY(MathHelper.PiOver2);

            SkyTextured.Parameters["View"].SetValue(in_View);
            SkyTextured.Parameters["Projection"].SetValue(in_Projection);
            SkyTextured.Parameters["World"].SetValue(world *
                Matrix.CreateTranslation(in_CameraPosition + new Vector3(0.0f, -0.9f, 0.0f) - Vector3.Transform(new Vector3(SkyTimeLightDirection.X * 5, SkyTimeLightDirection.Y * 5, SkyTimeLightDirection.Z * 5), Matrix.CreateRotationY(0.5f))));
            SkyTextured.Parameters["Texture"].SetValue(moonTex);
            // While SkyTheta is below pi/2 or above 3pi/2, moon alpha is 1 - |cos SkyTheta| and
            // sun alpha is |cos SkyTheta|. At SkyTheta 0 that gives moon 0 and sun 1. Elsewhere
            // the moon is fully shown and the sun at 0.75.
            if (SkyTheta < MathHelper.PiOver2 || SkyTheta > (MathHelper.PiOver2 + MathHelper.Pi))
                SkyTextured.Parameters["alpha"].SetValue(1 - (float)Math.Abs(Math.Sin(SkyTheta + MathHelper.PiOver2)));
            else
                SkyTextured.Parameters["alpha"].SetValue(1f);

            in_Device.BlendState = BlendState.AlphaBlend;
            foreach (var pass in SkyTextured.CurrentTechnique.Passes)
            {
                pass.Apply();
                in_Device.SamplerStates[0] = SamplerState.PointClamp;
                in_Device.DrawUserIndexedPrimitives(PrimitiveType.TriangleList, quadVerts, 0, 4, quadIb, 0, 2);
            }

            {
                var position = in_CameraPosition + new Vector3(0.0f, -0.5f, 0.0f);
                position += Vector3.Transform(new Vector3(SkyTimeLightDirection.X * 5, SkyTimeLightDirection.Y * 5, SkyTimeLightDirection.Z * 5), Matrix.CreateRotationY(0.6f));

                SkyTextured.Parameters["World"].SetValue(world *
                    Matrix.CreateTranslation(position));
                SkyTextured.Parameters["Texture"].SetValue(sunTex);
                if (SkyTheta < MathHelper.PiOver2 || SkyTheta > (MathHelper.PiOver2 + MathHelper.Pi))
                    SkyTextured.Parameters["alpha"].SetValue((float)Math.Abs(Math.Sin(SkyTheta + MathHelper.PiOver2)));
                else
                    SkyTextured.Parameters["alpha"].SetValue(0.75f);

                in_Device.BlendState = BlendState.Additive;
                foreach (var pass in SkyTextured.CurrentTechnique.Passes)
                {
                    pass.Apply();
                    in_Device.SamplerStates[0] = SamplerState.PointClamp;
                    in_Device.DrawUserIndexedPrimitives(PrimitiveType.TriangleList, quadVerts, 0, 4, quadIb, 0, 2);
                }
                in_Device.BlendState = BlendState.Opaque;
            }
        }

        /// <summary>
        /// Sends the values UpdateLight last computed; the inverted view matrix is the camera's
        /// world transform.
        /// </summary>
        public void SetupShader(Matrix in_View)
        {
            skyEffect.Parameters["viewInverse"].SetValue(Matrix.Invert(in_View));
            skyEffect.Parameters["lightDirection"].SetValue(SkyTimeLightDirection);
            skyEffect.Parameters["g"].SetValue(G);
            skyEffect.Parameters["lightIntensity"].SetValue(LightIntensity);
            skyEffect.Parameters["rayleighCoeff"].SetValue(RayleighCoeff);
            skyEffect.Parameters["mieCoeff"].SetValue(MieCoeff);
        }

        /// <summary>
        /// Each mesh part is drawn with skyEffect for every pass of its current technique, in place
        /// of the model's own effects. Depth is off so the dome stays behind everything drawn after
        /// it.
        /// </summary>
        public void Draw(ref Matrix world, ref Matrix view, ref Matrix projection)
        {
            MyGame.GraphicsDevice.DepthStencilState = DepthStencilState.None;
            MyGame.GraphicsDevice.BlendState = BlendState.Opaque;
            MyGame.GraphicsDevice.RasterizerState = RasterizerState.CullNone;

            SetupShader(view);
            skyEffect.Parameters["World"].SetValue(world);
            skyEffect.Parameters["View"].SetValue(view);
            skyEffect.Parameters["Projection"].SetValue(projection);
            skyEffect.Parameters["Texture"].SetValue(nightTex);
            skyEffect.Parameters["DayTexture"].SetValue(dayTex);

            foreach (var mesh in skyDome.Meshes)
            {
                foreach (var meshPart in mesh.MeshParts)
                {
                    Effect effect = skyEffect;

                    int numPasses = effect.CurrentTechnique.Passes.Count;
                    for (int i = 0; i < numPasses; i++)
                    {
                        effect.CurrentTechnique.Passes[i].Apply();
                        MyGame.GraphicsDevice.SetVertexBuffer(meshPart.VertexBuffer);
                        MyGame.GraphicsDevice.Indices = meshPart.IndexBuffer;
                        MyGame.GraphicsDevice.DrawIndexedPrimitives(PrimitiveType.TriangleList, 0, 0, meshPart.NumVertices,
                                                                    meshPart.StartIndex, meshPart.PrimitiveCount);
                    }
                    
                }
            }
        }

        public Vector3 GetSkyDomeColor()
        {
            // Clamps the sky light direction's Y to the gradient's -1..1 key range before indexing
            // it; at sky time 0.5, Y is about 0, the key with index 0.
            return gradient[MathHelper.Clamp(SkyTimeLightDirection.Y, -1, 1)].ToVector3();
        }

        /// <summary>
        /// Cycle lowers theta by 0.003 per second of the game's recent frame time, with no wrapping
        /// here. Realtime maps minutes since midnight onto 0..2: 12:00 is 720 minutes, giving
        /// 720*2/24/60 = 1.0, and 18:00 gives 1.5. The fixed states set constants, and any other
        /// state leaves theta as it was.
        /// </summary>
        public static void SkyStateToTheta(DayNightCycleState in_State, ref float in_Theta)
        {
            switch (in_State)
            {
                case DayNightCycleState.Cycle:
                    const float g_SkyRotateSpeed = .003f;
                    in_Theta -= g_SkyRotateSpeed * PeldezaGame.GET.RecentGameTime.GetElapsedSeconds();
                    break;
                case DayNightCycleState.Realtime:
                    var nowTime = DateTime.Now;
                    var time = ((nowTime.Hour * 60) + nowTime.Minute);
                    in_Theta = (time * 2f / 24f) / 60;
                    break;
                case DayNightCycleState.Dawn:
                    in_Theta = 1.42f;
                    break;
                case DayNightCycleState.Morning:
                    in_Theta = 1.27f;
                    break;
                case DayNightCycleState.Midday:
                    in_Theta = 1.01f;
                    break;
                case DayNightCycleState.Afternoon:
                    in_Theta = 0.8f;
                    break;
                case DayNightCycleState.Dusk:
                    in_Theta = 0.55f;
                    break;
                case DayNightCycleState.Evening:
                    in_Theta = 0.3f;
                    break;
                case DayNightCycleState.Midnight:
                    in_Theta = 0f;
                    break;
            }
        }

        /// <summary>
        /// When UseFakeSunBrightness is set, neither angle is recomputed. Otherwise SkyTheta copies
        /// Theta before the wrap and band adjustments below, so only Theta is adjusted.
        /// </summary>
        public void Update(GameTime in_GameTime)
        {

            var oldTheta = Theta;

            if (!UseFakeSunBrightness)
            {
                SkyStateToTheta(CycleState, ref Theta);
                SkyTheta = Theta;
            }

            // C#'s % keeps the sign, so a falling Cycle theta stays negative, e.g. -7 wraps to
            // about -0.717.
            Theta %= MathHelper.TwoPi;

            // Theta is pushed out of the band around -1 on the side it came from. Moving down from
            // -0.99 to -1.0005 gives -1.001; moving up gives -0.999.
            if (Theta > -1.001f && Theta < -0.999f)
            {
                if (oldTheta < Theta)
                    Theta = -0.999f;
                else
                    Theta = -1.001f;
            }

            // The band around 1 is always left upward, whatever the direction of travel: 0.995
            // becomes 1.01.
            if (Theta > 0.99f && Theta < 1.001f)
                Theta = 1.01f;

            UpdateLight(Theta, SkyTheta);
        }

        /// <summary>
        /// SkyTheta is not set here; it takes Theta's value on the next Update unless
        /// UseFakeSunBrightness is set.
        /// </summary>
        public void Startup(float in_TimeOfDay, DayNightCycleState in_TimeOfDayState)
        {
            Theta = in_TimeOfDay;
            CycleState = in_TimeOfDayState;
        }

        public void RenderSkyToTarget(RenderTarget2D in_SurfaceToRenderTo, GameTime in_GameTime, Vector3 in_CameraPosition, bool in_HighQualitySky, RenderTarget2D in_SkySurface)
        {
            g_Camera2D.Device.SetRenderTarget(in_SkySurface);
            // Centring the dome on the camera keeps the sky at the same apparent distance wherever
            // the camera moves.
            Matrix world = Matrix.CreateTranslation(in_CameraPosition);
            if (g_EngineSettings.GET.Sky != SkyQuality.Off)
            {
                Draw(ref world, ref PeldezaGame.GameCamera.ViewMatrix, ref PeldezaGame.GameCamera.SkyProjectionMatrix);
            }
            else
            {
                g_Camera2D.Device.Clear(new Color(GetSkyDomeColor()));
            }

            // The sky surface is stretched over the full screen rect before the sun, moon and
            // clouds, so those draw on top of it.
            g_Camera2D.Device.SetRenderTarget(in_SurfaceToRenderTo);
            g_Camera2D.SpriteBatch.Begin(SpriteSortMode.Immediate, BlendState.AlphaBlend, SamplerState.LinearClamp, null, null);
            g_Camera2D.SpriteBatch.Draw(in_SkySurface,
                                        g_EngineSettings.GET.Game_FullScreenRect, Color.White);
            g_Camera2D.SpriteBatch.End();

            DrawSunAndMoon(ref PeldezaGame.GameCamera.ViewMatrix, ref PeldezaGame.GameCamera.SkyProjectionMatrix, in_CameraPosition, g_Camera2D.Device);

            // Clouds are drawn only at High sky quality with EnableClouds set; Draw is still
            // called, with Enabled deciding the rest.
            HighQualityClouds3D.Enabled = g_EngineSettings.GET.Sky == SkyQuality.High && EnableClouds;
            HighQualityClouds3D.Draw(in_GameTime, ref PeldezaGame.GameCamera.ViewMatrix, ref PeldezaGame.GameCamera.SkyProjectionMatrix, in_CameraPosition);
        }

        #endregion
    }
}
