/*
 * Checks the static localized string table GSs: building it for each language, the one language
 * with no strings, and how SanitizeString rewrites names. Each test instance captures
 * CurrentLanguage when constructed, and Dispose restores it and rebuilds the strings for the
 * settings' chosen language, so the next test sees the same strings whatever language this one
 * built.
 */
using System;
using Peldeza.Engine;
using Xunit;

namespace PeldezaTests
{
    public class GSsTests : IDisposable
    {
        readonly Languages FoundLanguage = GSs.CurrentLanguage;

        public void Dispose()
        {
            GSs.CurrentLanguage = FoundLanguage;
            GSs.BuildForLanguage(g_EngineSettings.GET.ChosenLanguage);
        }

        [Theory]
        [InlineData(Languages.French, "Precedent", "Quittez")]
        [InlineData(Languages.German, "Zuruck", "Beenden Sie")]
        [InlineData(Languages.English, "Back", "Quit")]
        public void BuildsTheStringsOfEachLanguage(Languages in_Language, string in_Back, string in_Quit)
        {
            GSs.BuildForLanguage(in_Language);

            Assert.Equal(in_Back, GSs.Back);
            Assert.Equal(in_Quit, GSs.Quit);
        }

        [Fact]
        public void PirateHasNoStrings()
        {
            // Pirate is a Languages value that has no string set, so building for it throws.
            Assert.Throws<ArgumentOutOfRangeException>(() => GSs.BuildForLanguage(Languages.Pirate));
        }

        /// <summary>
        /// Wraps the ref-parameter sanitizer so each result can be compared inline.
        /// </summary>
        static string Sanitized(string in_String, bool in_AllowNothing, bool in_LengthCheck)
        {
            GSs.SanitizeString(ref in_String, in_AllowNothing, in_LengthCheck);
            return in_String;
        }

        [Fact]
        public void SanitizeStringReplacesBannedAndEmptyNamesAndForeignLettersAndCapsLength()
        {
            // Building with no argument comes first, so the banned names are set before anything
            // is sanitized.
            GSs.BuildForLanguage();

            // A banned name is swapped for a replacement, and an empty name becomes Untitled
            // unless in_AllowNothing is set, in which case null comes back empty.
            Assert.Equal("CraftWorld", Sanitized("MineCraft", false, false));
            Assert.Equal("You", Sanitized("Fuck", false, false));
            Assert.Equal("Untitled", Sanitized("", false, false));
            Assert.Equal("", Sanitized(null, true, false));
            // Accented letters come back as their plain letters, and the quote marks and the last
            // character are not kept, which leaves a double space.
            Assert.Equal("Hello  World", Sanitized("Héllo «Wörld»\u4e16", false, false));
            // With the length check, 16 letters are cut to 13; without it, all 16 are kept.
            Assert.Equal("Abcdefghijklm", Sanitized("Abcdefghijklmnop", false, true));
            Assert.Equal("Abcdefghijklmnop", Sanitized("Abcdefghijklmnop", false, false));
        }

        [Fact]
        public void SanitizeStringReplacesBannedNamesAfterALanguageIsChosen()
        {
            // Clearing BannedNames first shows that building for a chosen language fills it again.
            GSs.BannedNames = null;
            GSs.BuildForLanguage(Languages.French);

            Assert.Equal("CraftWorld", Sanitized("MineCraft", false, false));
        }
    }
}
