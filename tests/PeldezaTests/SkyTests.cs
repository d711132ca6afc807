/*
 * Tests the sky: SkyDome's time-of-day angle, colours and brightness, its content loading, and
 * g_SkyManager's blend weights. Private state is read and written by reflection through Get and
 * Set. These look up non-public instance fields by name on the object's runtime type; a wrong name
 * gives a null FieldInfo and so a NullReferenceException. Tests that build a SkyDome save
 * SkyDome.GET first and set it back afterwards. The manager test restores the blend fields it
 * overwrites.
 */
using System;
using System.Collections;
using System.Reflection;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Peldeza.Engine;
using Xunit;

namespace PeldezaTests
{
    public class SkyTests
    {
        private static object Get(object in_Owner, string in_Field)
        {
            return in_Owner.GetType().GetField(in_Field, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(in_Owner);
        }

        private static void Set(object in_Owner, string in_Field, object in_Value)
        {
            in_Owner.GetType().GetField(in_Field, BindingFlags.NonPublic | BindingFlags.Instance).SetValue(in_Owner, in_Value);
        }

        /// <summary>
        /// Compares to 4 decimal places, and only as many entries as in_Expected has.
        /// </summary>
        private static void AssertNear(float[] in_Expected, float[] in_Actual)
        {
            for (int i = 0; i < in_Expected.Length; i++)
                Assert.Equal(in_Expected[i], in_Actual[i], 4);
        }

        /// <summary>
        /// Update gets a zero GameTime, so no time passes and the result depends only on the start
        /// angle and state.
        /// </summary>
        private static SkyDome UpdatedSky(SkyDome in_Sky, float in_Theta, DayNightCycleState in_State)
        {
            in_Sky.Startup(in_Theta, in_State);
            in_Sky.Update(new GameTime());
            return in_Sky;
        }

        [Fact]
        public void SkyDomeSetsTheSunBrightnessAndSkyColourOfEachFixedTimeOfDay()
        {
            SkyDome OldSky = SkyDome.GET;
            SkyDome Sky = new SkyDome(null);
            // Each fixed state replaces the start angle 5 with its own. This relies on the states
            // following Dawn in this order, the seventh giving 0.
            float[] Thetas = { 1.42f, 1.27f, 1.01f, 0.8f, 0.55f, 0.3f, 0f };
            for (int i = 0; i < Thetas.Length; i++)
                Assert.Equal(Thetas[i], UpdatedSky(Sky, 5f, DayNightCycleState.Dawn + i).Theta);

            UpdatedSky(Sky, 0f, DayNightCycleState.Midday);
            Vector3 Noon = Sky.GetSkyDomeColor();
            // Noon: blue at least green, green at least red, red above 0.85, full brightness, and
            // the sun pointing downward.
            Assert.True(Noon.Z >= Noon.Y && Noon.Y >= Noon.X && Noon.X > 0.85f);
            Assert.Equal(1f, Sky.SkyBrightnessWithMin);
            Assert.True(Sky.SunLightDirection.Y < 0);

            UpdatedSky(Sky, 0f, DayNightCycleState.Dawn);
            Vector3 Dawn = Sky.GetSkyDomeColor();
            // Dawn: red over green, green above 0.2, no blue, and brightness strictly between the
            // night floor and full.
            Assert.True(Dawn.X > Dawn.Y && Dawn.Y > 0.2f && Dawn.Z == 0);
            Assert.InRange(Sky.SkyBrightnessWithMin, 0.11f, 0.99f);

            UpdatedSky(Sky, 0f, DayNightCycleState.Midnight);
            // Midnight: a black sky, both brightnesses at their 0.1 floor, and the sun direction
            // pointing up.
            Assert.Equal(Vector3.Zero, Sky.GetSkyDomeColor());
            Assert.Equal(0.1f, Sky.SkyBrightnessWithMin);
            Assert.Equal(0.1f, Sky.TerrainBrightnessWithMin);
            Assert.True(Sky.SunLightDirection.Y > 0);
            SkyDome.GET = OldSky;
        }

        [Fact]
        public void SkyDomeFollowsTheClockInRealtimeKeepsAFakeTimeAndSkipsPastNoonAndMinusOne()
        {
            SkyDome OldSky = SkyDome.GET;
            SkyDome Sky = new SkyDome(null);
            // Midnight is 0 and noon 1, the Midday angle: the day goes round once in 24 hours.
            Func<float> ClockTheta = () => (DateTime.Now.Hour * 60 + DateTime.Now.Minute) * 2f / 24f / 60;
            // The clock is read before and after the update, so the check still passes if the
            // minute changes in between.
            float Before = ClockTheta();
            UpdatedSky(Sky, 0f, DayNightCycleState.Realtime);
            Assert.Contains(Sky.SkyTheta, new[] { Before, ClockTheta() });

            Sky.UseFakeSunBrightness = true;
            // With fake brightness, Midday keeps a given angle such as 0.3; an angle just below
            // noon (0.995) is pushed past it to 1.01.
            Assert.Equal(0.3f, UpdatedSky(Sky, 0.3f, DayNightCycleState.Midday).Theta);
            Assert.Equal(1.01f, UpdatedSky(Sky, 0.995f, DayNightCycleState.Midday).Theta);
            // Near -1 the skip goes on the way the time is moving: down, or up when wrapping brought it there.
            Assert.Equal(-1.001f, UpdatedSky(Sky, -1f, DayNightCycleState.Midday).Theta);
            Assert.Equal(-0.999f, UpdatedSky(Sky, -1f - MathHelper.TwoPi, DayNightCycleState.Midday).Theta);
            SkyDome.GET = OldSky;
        }

        [Fact]
        public void SkyDomeLoadContentLoadsItsModelAndTexturesAndBuildsTheCloudGridWithoutEffects()
        {
            SkyDome OldSky = SkyDome.GET;
            SkyDome Sky = null;
            // LoadContent runs inside the first Update, once the game and its content are set up.
            GameRunner.Run(2, (Game, Frame) =>
            {
                if (Frame != 0)
                    return;
                Sky = new SkyDome(Game);
                Sky.LoadContent();
            });
            SkyDome.GET = OldSky;
            // Records whether loading registered the SkyDome effect, then removes both sky effects
            // so that later tests don't find them.
            bool HadEffect = ShaderWatcher.GameEffects.ContainsKey("SkyDome");
            ShaderWatcher.GameEffects.Remove("SkyDome");
            ShaderWatcher.GameEffects.Remove("SkyTextured");

            Assert.NotEmpty(((Model)Get(Sky, "skyDome")).Meshes);
            foreach (string Texture in new[] { "dayTex", "nightTex", "sunTex", "moonTex" })
                Assert.IsAssignableFrom<Texture2D>(Get(Sky, Texture));
            Assert.True(HadEffect);
            // The skyEffect field is expected to stay null even though the effect was registered.
            Assert.Null(Get(Sky, "skyEffect"));
            // The 3D clouds are expected to hold 25 buffers, and at least one of them must have
            // primitives.
            IList Clouds = (IList)Get(Sky.HighQualityClouds3D, "CloudBuffers");
            Assert.Equal(25, Clouds.Count);
            int Built = 0;
            foreach (object Cloud in Clouds)
                if ((int)Get(Cloud, "PrimitiveCount") > 0)
                    Built++;
            Assert.True(Built > 0);
        }

        [Fact]
        public void SkyManagerBlendsDawnDayDuskAndNightOverTheDay()
        {
            g_SkyManager Manager = g_SkyManager.GET;
            string[] Fields = { "TotalLerp", "DawnLerp", "DayLerp", "DuskLerp", "NightLerp" };
            object[] Old = Array.ConvertAll(Fields, in_Field => Get(Manager, in_Field));
            // Sets TotalLerp, runs one Update with in_Seconds elapsed, and returns the five fields
            // in the order of Fields.
            Func<float, float, float[]> Blend = (in_Lerp, in_Seconds) =>
            {
                Set(Manager, "TotalLerp", in_Lerp);
                Manager.Update(new GameTime(TimeSpan.Zero, TimeSpan.FromSeconds(in_Seconds)));
                return Array.ConvertAll(Fields, in_Field => (float)Get(Manager, in_Field));
            };

            float[] Morning = null, Day = null, Dusk = null, Night = null, Wrapped = null, Later = null;
            // Update reads the controller's keys, which a running game has.
            GameRunner.Run(2, (Game, Frame) =>
            {
                if (Frame != 0)
                    return;
                Morning = Blend(0.025f, 0f);
                Day = Blend(0.275f, 0f);
                Dusk = Blend(0.525f, 0f);
                Night = Blend(0.75f, 0f);
                Wrapped = Blend(0.95f, 1f);
                Later = Blend(0.1f, 1f);
                // The saved values are written back inside the frame, before the game closes.
                for (int i = 0; i < Fields.Length; i++)
                    Set(Manager, Fields[i], Old[i]);
            });

            // At 0.025 with no time passing, dawn and day get 0.5 each.
            AssertNear(new[] { 0.025f, 0.5f, 0.5f, 0f, 0f }, Morning);
            AssertNear(new[] { 0.275f, 0f, 0.5f, 0.5f, 0f }, Day);
            AssertNear(new[] { 0.525f, 0f, 0f, 0.5f, 0.5f }, Dusk);
            // At 0.75 the weight splits into dawn 0.2/0.45 (about 0.444) and night 0.25/0.45
            // (about 0.556), which sum to 1.
            AssertNear(new[] { 0.75f, 0.2f / 0.45f, 0f, 0f, 0.25f / 0.45f }, Night);
            // One second from 0.95 goes past 1 and comes back as 0, not 0.05, with dawn fully
            // weighted.
            AssertNear(new[] { 0f, 1f, 0f, 0f, 0f }, Wrapped);
            // One second adds 0.1 here: 0.1 becomes 0.2.
            Assert.Equal(0.2f, Later[0], 5);
        }
    }
}
