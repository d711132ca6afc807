/*
 * Drives the real game through GameRunner and checks where engine settings come from: a settings
 * file saved in the temporary container, the Engine.settings file under the content folder, or
 * built-in defaults. Each test instance creates a TempSaveRoot whose Container is where the saved
 * file is looked for, and disposes it afterwards. The language test clicks the main menu's
 * language button over several frames, then a second run reads what the first one saved. The last
 * test calls the static screen helpers directly and runs no game.
 */
using System;
using System.Collections.Generic;
using System.IO;
using Microsoft.Xna.Framework;
using Peldeza.Engine;
using Peldeza.UI;
using Xunit;

namespace PeldezaTests
{
    public class EngineSettingsTests : IDisposable
    {
        readonly TempSaveRoot Saves = new TempSaveRoot();

        public void Dispose()
        {
            Saves.Dispose();
        }

        [Fact]
        public void MenuLanguageButtonCyclesTheLanguageTheLabelsFollowItAndTheNextStartLoadsIt()
        {
            List<string> Labels = new List<string>();
            // The callback reads both titles before clicking, so index 0 shows the starting
            // language and each later index shows the previous click's result. Indices 0 to 3
            // click and 4 doesn't, giving four clicks: English, French, German, back to English,
            // then French.
            GameRunner.Run(5, (Game, Index) =>
            {
                MenuWindow Menu = MenuManager.GET.GameWindows[0];
                Labels.Add(Menu.ButtonArray[0, 0].Title + "/" + Menu.ButtonArray[0, 1].Title);
                // Not clicking on the last frame keeps the recorded labels in step with the saved
                // language, which ends as French.
                if (Index < 4)
                    Menu.ButtonArray[0, 1].OnMouseLeftRelease();
            });
            Assert.Equal(new[] { "Quit/English", "Quittez/French", "Beenden Sie/German", "Quit/English", "Quittez/French" }, Labels);
            // The change reached Engine.settings in the container, and Dirty being false shows no
            // unsaved change is left.
            Assert.True(File.Exists(Path.Combine(Saves.Container, "Engine.settings")));
            Assert.False(g_EngineSettings.GET.Dirty);

            // A second run starts from that file: it is flagged as loaded from the container,
            // French is chosen, and GSs strings are built for French.
            GameRunner.Run(1);
            Assert.True(g_EngineSettings.GET.LoadedFromContainer);
            Assert.Equal(Languages.French, g_EngineSettings.GET.ChosenLanguage);
            Assert.Equal("Precedent", GSs.Back);
        }

        [Fact]
        public void WithNothingSavedSettingsComeFromTheContentFileAndUnchangedOnesAreNotSaved()
        {
            // With an empty container, one frame is enough for the settings to load.
            GameRunner.Run(1);

            Assert.True(g_EngineSettings.GET.LoadedFromContent);
            Assert.False(g_EngineSettings.GET.LoadedFromContainer);
            // These values come from the content file, and since none changed no file is written
            // to the container.
            Assert.Equal(MusicModeSettings.Always, g_EngineSettings.GET.MusicMode);
            Assert.Equal(1, g_EngineSettings.GET.MusicVolume);
            Assert.False(File.Exists(Path.Combine(Saves.Container, "Engine.settings")));
        }

        [Fact]
        public void WithoutSavedOrContentFileSettingsAreDefaults()
        {
            string ContentFile = Path.Combine(AppContext.BaseDirectory, "Content", "Settings", "Engine.settings");
            // Keeping the current instance lets the test show that the run replaced it.
            g_EngineSettings Found = g_EngineSettings.GET;
            // Moving the content file aside makes that load fail; the finally moves it back even
            // if the run throws, so later tests still find it.
            File.Move(ContentFile, ContentFile + ".away");
            try
            {
                GameRunner.Run(1);
            }
            finally
            {
                File.Move(ContentFile + ".away", ContentFile);
            }
            // A new instance with neither load flag set holds the defaults, for example volume 0
            // and an FPS lock of 60.
            Assert.NotSame(Found, g_EngineSettings.GET);
            Assert.False(g_EngineSettings.GET.LoadedFromContent);
            Assert.False(g_EngineSettings.GET.LoadedFromContainer);
            Assert.Equal(0, g_EngineSettings.GET.MusicVolume);
            Assert.Equal(60, g_EngineSettings.GET.FPSLOCK);
        }

        [Fact]
        public void ScreenHelpersScaleTo1280By720()
        {
            // With the 1280 by 720 screen the scale factors are 1, so scaled values equal their
            // inputs, while ScreenCoord maps fractions to pixels: 0.5 × 1280 = 640 and 0.25 × 720
            // = 180.
            Assert.Equal(0.5f, g_EngineSettings.ScreenScaleX(0.5f));
            Assert.Equal(2f, g_EngineSettings.ScreenScaleY(2f));
            Assert.Equal(new Vector2(3f), g_EngineSettings.ScreenScale(3f));
            Assert.Equal(new Vector2(2f, 4f), g_EngineSettings.ScreenScale(new Vector2(2f, 4f)));
            Assert.Equal(new Vector2(640f, 180f), g_EngineSettings.ScreenCoord(0.5f, 0.25f));
            Assert.Equal(1.25f, g_EngineSettings.GetGameFontSizeFromEnum(GameScales.Size1_25));
            // A GameScales value with no size falls back to 1.
            Assert.Equal(1f, g_EngineSettings.GetGameFontSizeFromEnum((GameScales)200));
            // Medium quality gives 896 by 504, which is 0.7 of 1280 by 720; an unknown quality
            // value throws.
            Assert.Equal(new Point(896, 504), g_EngineSettings.GET.GameResolutionPerGameQualitySetting(GameQualitySettings.Medium));
            Assert.Throws<ArgumentOutOfRangeException>(() => g_EngineSettings.GET.GameResolutionPerGameQualitySetting((GameQualitySettings)99));
        }
    }
}
