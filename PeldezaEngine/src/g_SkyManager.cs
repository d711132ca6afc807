/*
 * Drives a looping day-night sky. Update advances a shared cycle position, TotalLerp, through [0,
 * 1] and derives blend weights for the dawn, day, dusk and night cube textures. Render passes that
 * position and those weights to the sky shader and draws a sphere centred on the camera. Load must
 * run before Render, because Render uses the sphere model and textures that Load stores, and one
 * shared instance is reached through GET.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Peldeza.Helpers;
using Peldeza.MathHelpers;

namespace Peldeza.Engine
{
    public class g_SkyManager
    {
        Matrix SunMoonStarsPosition = Matrix.Identity;

        /// <summary>
        /// Position within one day cycle, kept in [0, 1] by Update.
        /// </summary>
        float TotalLerp = 1;
        /// <summary>
        /// Phase lengths as fractions of the cycle, summing to 1. Dawn-to-day runs over [0, 0.05),
        /// day-to-dusk over [0.05, 0.5), dusk-to-night over [0.5, 0.55) and night-to-dawn over
        /// [0.55, 1).
        /// </summary>
        const float MorningTime = .05f;
        const float DayTime = .45f;
        const float DuskTime = .05f;

        const float NightTime = .45f;

        float DawnLerp = 0, DayLerp = 0, DuskLerp = 0, NightLerp = 0;

        Model SkySphere;

        TextureCube DawnTexture, DayTexture, DuskTexture, NightTexture, SunTexture, MoonTexture;

        public void Startup(GraphicsDevice in_Device)
        {

        }

        public void Load()
        {
            //Load Sky Sphere for Skybox
            SkySphere = g_ContentLoader.GameContent.Load<Model>(@"Sky\SphereHighPoly");

            //Load SkyBox's textures
            DawnTexture = g_ContentLoader.GameContent.Load<TextureCube>(@"Sky\SkyDawn");
            DayTexture = g_ContentLoader.GameContent.Load<TextureCube>(@"Sky\SkyDay");
            DuskTexture = g_ContentLoader.GameContent.Load<TextureCube>(@"Sky\SkyDusk");
            NightTexture = g_ContentLoader.GameContent.Load<TextureCube>(@"Sky\SkyNight");

            SunTexture = g_ContentLoader.GameContent.Load<TextureCube>(@"Sky\SunSkyBox");
            MoonTexture = g_ContentLoader.GameContent.Load<TextureCube>(@"Sky\MoonSkyBox");
        }

        public void Update(GameTime in_GameTime)
        {
            if (g_Controller.GET.IsKeyDown(Keys.Left))
            {
                // Holding Left or Right moves the cycle by 0.5 on every update while the key is
                // down.
                TotalLerp -= 0.5f;
            }
            if (g_Controller.GET.IsKeyDown(Keys.Right))
            {
                TotalLerp += 0.5f;
            }
            // Normal progress is the elapsed time divided by ten, so a full cycle takes ten units
            // of elapsed time.
            TotalLerp += in_GameTime.GetElapsedSeconds() / 10.0f;


            // Wrapping jumps to the opposite end instead of keeping the overshoot: 0.9 plus a 0.5
            // key step gives 1.4, which becomes 0.
            if (TotalLerp > 1)
            {
                TotalLerp = 0;
            }
            else if (TotalLerp < 0)
            {
                TotalLerp = 1;
            }

            // All four weights are cleared on each update, so only the two belonging to the
            // current phase are non-zero. At exactly 1 no branch matches, and all four stay zero
            // for that update.
            DawnLerp = 0;
            DayLerp = 0;
            DuskLerp = 0;
            NightLerp = 0;

            // In each phase, t is the time since the phase began, SlowLerpCapped turns it into the
            // weight of the next texture, and the current texture gets the remainder so the pair
            // sums to 1. For example, TotalLerp 0.52 lands in the dusk branch with t near 0.02.
            if (TotalLerp < MorningTime)//morning
            {
                DayLerp = PeldezaMath.SlowLerpCapped(MorningTime, TotalLerp);

                DawnLerp = 1 - DayLerp;
                return;
            }
            if (TotalLerp < MorningTime + DayTime)//day
            {
                float t = TotalLerp - MorningTime;

                DuskLerp = PeldezaMath.SlowLerpCapped(DayTime, t);

                DayLerp = 1 - DuskLerp;
                return;
            }



            if (TotalLerp < MorningTime + DayTime + DuskTime)//dusk
            {
                float t = TotalLerp - (MorningTime + DayTime);

                NightLerp = PeldezaMath.SlowLerpCapped(DuskTime, t);

                DuskLerp = 1 - NightLerp;
                return;
            }
            if (TotalLerp < 1)//night
            {
                float t = TotalLerp - (MorningTime + DayTime + DuskTime);
                DawnLerp = PeldezaMath.SlowLerpCapped(NightTime, t);

                NightLerp = 1 - DawnLerp;
                return;
            }


        }

        public void Render(ref Matrix in_View, ref Matrix in_Projection, Vector3 in_CameraPosition, GameTime in_GameTime)
        {
            // The sphere turns one full revolution about X per cycle through the angle (TotalLerp
            // - 1) * -2π, so 0.25 gives 1.5π. It is centred on the camera so it keeps its distance
            // as the camera moves.
            SunMoonStarsPosition = Matrix.CreateRotationX((TotalLerp - 1) * -MathHelper.TwoPi) * Matrix.CreateTranslation(in_CameraPosition);


            //Draw skybox
            Effect SkyShader = g_ContentLoader.GameContent.Load<Effect>("Shaders\\SkySphere");
            // The effect is fetched from the content loader on every render. Its parameters come
            // from the current matrices, the six cube textures and the weights computed in Update.
            SkyShader.Parameters["ViewMatrix"].SetValue(in_View);
            SkyShader.Parameters["WorldMatrix"].SetValue(SunMoonStarsPosition);
            SkyShader.Parameters["ProjectionMatrix"].SetValue(in_Projection);
            SkyShader.Parameters["CameraPosition"].SetValue(in_CameraPosition);


            SkyShader.Parameters["SkyboxTextureDawn"].SetValue(DawnTexture);
            SkyShader.Parameters["SkyboxTextureDay"].SetValue(DayTexture);
            SkyShader.Parameters["SkyboxTextureDusk"].SetValue(DuskTexture);
            SkyShader.Parameters["SkyboxTextureNight"].SetValue(NightTexture);
            SkyShader.Parameters["SkyBoxTextureMoonStars"].SetValue(MoonTexture);
            SkyShader.Parameters["SkyBoxTextureSun"].SetValue(SunTexture);

            SkyShader.Parameters["TotalTransitionLerp"].SetValue(TotalLerp);
            SkyShader.Parameters["DawnLerp"].SetValue(DawnLerp);
            SkyShader.Parameters["DayLerp"].SetValue(DayLerp);
            SkyShader.Parameters["DuskLerp"].SetValue(DuskLerp);
            SkyShader.Parameters["NightLerp"].SetValue(NightLerp);


            // The pass is applied and the effect assigned to the first mesh part before drawing,
            // and only the sphere's first mesh is drawn.
            SkyShader.Techniques[0].Passes[0].Apply();//shader rendering when drawing the SkySphere 
            SkySphere.Meshes[0].MeshParts[0].Effect = SkyShader;
            SkySphere.Meshes[0].Draw();//draw the sphere
        }

        public static g_SkyManager GET = new g_SkyManager();//The ability to get this instance
    }
}
