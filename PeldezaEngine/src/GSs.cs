/*
 * Holds the game's user-facing strings as public static fields, switches most of them to French or
 * German text on request, and cleans names typed by players. The field initializers set English
 * defaults when the class is first used. Each BuildForLanguage overload runs Setup to build the
 * banned-name list, then calls one per-language setup method. That method overwrites the
 * translated fields after passing each literal through ReplaceForeignCharacters. SanitizeString
 * uses the same character mapping and reads BannedNames, so a BuildForLanguage call has to come
 * before any sanitizing, and CurrentLanguage records which translation set was applied last.
 */
using System;
using System.Globalization;
using System.Collections.Generic;

namespace Peldeza.Engine
{
    /// <summary>
    /// Static only, so every screen reads one shared copy of each string. Changing language at run
    /// time rewrites these fields in place. Any code that stored a string reference earlier keeps
    /// the old text, because strings are immutable and only the field is reassigned.
    /// </summary>
    public static class GSs
    {
        /// <summary>
        /// Lower-case names compared by SanitizeString against the whole filtered, lower-cased
        /// input. It stays null until Setup first runs, and Setup fills it only once because it
        /// checks for null first.
        /// </summary>
        public static List<string> BannedNames;

        /// <summary>
        /// Maps accented Latin letters and a few symbols to a plain ASCII look-alike, one Replace
        /// pass per table entry, and returns the result. Every replacement is a single char for a
        /// single char, so the length never changes. For example, "Précédent" gives "Precedent" and
        /// "Größe" gives "GroBe". Characters missing from the table pass through untouched, so a
        /// caller that needs a strict character set still filters afterwards, as SanitizeString
        /// does. Calling Replace on a null string throws, so SanitizeString tests for null before
        /// calling here, and the setup methods pass only literals.
        /// </summary>
        static string ReplaceForeignCharacters(string in_Line)
        {
            // This quotation mark becomes a space rather than a letter, so words it separated stay
            // apart once SanitizeString keeps the space.
            in_Line = in_Line.Replace('«', ' ');
            // Each Replace scans the whole string and returns a new one. The table has 65 such
            // passes, and all of them run on every call whether or not the text contains any
            // accented character.
            in_Line = in_Line.Replace('ë', 'e');
            in_Line = in_Line.Replace('é', 'e');
            in_Line = in_Line.Replace('ê', 'e');
            in_Line = in_Line.Replace('è', 'e');
            // Lower-case entries map to the lower-case base letter, so "ÿ" and "ý" both become "y"
            // and the case of the surrounding word is preserved.
            in_Line = in_Line.Replace('ý', 'y');
            in_Line = in_Line.Replace('ÿ', 'y');
            in_Line = in_Line.Replace('ù', 'u');
            in_Line = in_Line.Replace('û', 'u');
            in_Line = in_Line.Replace('ú', 'u');
            in_Line = in_Line.Replace('ü', 'u');
            in_Line = in_Line.Replace('ì', 'i');
            in_Line = in_Line.Replace('î', 'i');
            in_Line = in_Line.Replace('í', 'i');
            in_Line = in_Line.Replace('ï', 'i');
            // Ligatures such as this one map to a single letter, not to two, so "œ" becomes "o"
            // and the string keeps its length.
            in_Line = in_Line.Replace('œ', 'o');
            in_Line = in_Line.Replace('ø', 'o');
            in_Line = in_Line.Replace('ò', 'o');
            in_Line = in_Line.Replace('ô', 'o');
            in_Line = in_Line.Replace('ó', 'o');
            in_Line = in_Line.Replace('ö', 'o');
            in_Line = in_Line.Replace('ð', 'i');
            // Lower-case a-variants, including the ring and the umlaut, all collapse to "a", so
            // "Kästchen" is stored as "Kastchen".
            in_Line = in_Line.Replace('ä', 'a');
            in_Line = in_Line.Replace('á', 'a');
            in_Line = in_Line.Replace('â', 'a');
            in_Line = in_Line.Replace('à', 'a');
            in_Line = in_Line.Replace('å', 'a');
            // The ae ligature also becomes one letter, "a", keeping the one-char-for-one-char rule
            // of the table.
            in_Line = in_Line.Replace('æ', 'a');
            // Cedilla and tilde letters map to their base letters, so "ç" becomes "c" and "ñ"
            // becomes "n".
            in_Line = in_Line.Replace('ç', 'c');
            in_Line = in_Line.Replace('ñ', 'n');
            // The micro sign is mapped by shape to "u".
            in_Line = in_Line.Replace('µ', 'u');
            in_Line = in_Line.Replace('þ', 'p');

            // Capital forms follow and map to capital ASCII letters, so a leading capital
            // survives. For example, "Étirer" becomes "Etirer" and "Échec" becomes "Echec".
            in_Line = in_Line.Replace('Ë', 'E');
            in_Line = in_Line.Replace('É', 'E');
            in_Line = in_Line.Replace('Ê', 'E');
            in_Line = in_Line.Replace('È', 'E');

            // Capital Y variants map to "Y", mirroring the lower-case entries above.
            in_Line = in_Line.Replace('Ÿ', 'Y');
            in_Line = in_Line.Replace('Ý', 'Y');

            // Capital U variants map to "U", so German "Über" would become "Uber".
            in_Line = in_Line.Replace('Ü', 'U');
            in_Line = in_Line.Replace('Ú', 'U');
            in_Line = in_Line.Replace('Û', 'U');
            in_Line = in_Line.Replace('Ù', 'U');

            in_Line = in_Line.Replace('Ï', 'I');
            in_Line = in_Line.Replace('Í', 'I');
            in_Line = in_Line.Replace('Î', 'I');
            in_Line = in_Line.Replace('Ì', 'I');

            // Capital O variants, including the ligature and the slashed O, map to "O".
            in_Line = in_Line.Replace('Ö', 'O');
            in_Line = in_Line.Replace('Ó', 'O');
            in_Line = in_Line.Replace('Ô', 'O');
            in_Line = in_Line.Replace('Ò', 'O');
            in_Line = in_Line.Replace('Œ', 'O');
            in_Line = in_Line.Replace('Ø', 'O');

            // Capital A variants, including the ligature, map to "A".
            in_Line = in_Line.Replace('Ä', 'A');
            in_Line = in_Line.Replace('Á', 'A');
            in_Line = in_Line.Replace('Â', 'A');
            in_Line = in_Line.Replace('À', 'A');
            in_Line = in_Line.Replace('Å', 'A');
            in_Line = in_Line.Replace('Æ', 'A');

            // The sharp s is mapped by shape to a capital "B", not to lower-case letters, so
            // "Größe" gives "GroBe" rather than "Grosse" and the length stays the same.
            in_Line = in_Line.Replace('ß', 'B');

            // The remaining symbols and capitals also map by shape, so "§" becomes "S" and "©"
            // becomes "C". They then pass the SanitizeString whitelist as letters instead of being
            // dropped.
            in_Line = in_Line.Replace('§', 'S');
            in_Line = in_Line.Replace('©', 'C');
            in_Line = in_Line.Replace('Ð', 'D');
            in_Line = in_Line.Replace('Ç', 'C');
            in_Line = in_Line.Replace('Ñ', 'N');
            in_Line = in_Line.Replace('Þ', 'P');

            // The result contains only characters that were outside the table plus ASCII
            // replacements for those inside it.
            return in_Line;
        }

        /// <summary>
        /// Builds BannedNames on the first call and does nothing on later calls, because they find
        /// the list non-null. Both BuildForLanguage overloads call it, so switching language
        /// repeatedly never appends the entries a second time. If other code assigns BannedNames
        /// before the first call, Setup leaves that list as it is.
        /// </summary>
        static void Setup()
        {
            if (BannedNames == null)
            {
                BannedNames = new List<string>();
                // SanitizeString matches entries by exact equality against the lower-cased,
                // filtered input. Each entry therefore bans only a whole name, never a longer name
                // that merely contains it.
                BannedNames.Add("MC");
                BannedNames.Add("castleminer");
                BannedNames.Add("castleminer z");
                BannedNames.Add("mythrunia");
                BannedNames.Add("miner of duty");
                BannedNames.Add("fortresscraft");
                BannedNames.Add("minecraft");
                BannedNames.Add("survivalcraft");
                BannedNames.Add("infiniminer");
                BannedNames.Add("totalminer");
                BannedNames.Add("castleminer");
                BannedNames.Add("guncraft");
                BannedNames.Add("discovery");
                BannedNames.Add("eden");
                BannedNames.Add("mc");

            }
        }

        /// <summary>
        /// Rewrites in_String in place through the ref parameter. It maps accented characters,
        /// drops anything outside a fixed ASCII whitelist, and replaces one profane word or any
        /// banned name with fixed text. It can also cut the result to 13 characters. AllowNothing
        /// matters only for null or empty input, where it chooses between an empty string and
        /// "Untitled". The method reads BannedNames, so Setup must already have run through a
        /// BuildForLanguage call.
        /// </summary>
        public static void SanitizeString(ref string in_String, bool AllowNothing, bool in_LengthCheck)
        {
            // Null and empty input are handled before any mapping, because
            // ReplaceForeignCharacters cannot take null. This check sees only the raw input. A
            // string made only of dropped characters, such as "»»", passes here, ends up empty
            // after filtering and stays empty whatever AllowNothing says.
            if (string.IsNullOrEmpty(in_String))
            {
                // "Untitled" has 8 characters, so the length limit could never change it.
                // Returning early skips work this value doesn't need.
                in_String = AllowNothing ? "" : "Untitled";
                return;
            }

            // Mapping runs before filtering so that an accented letter is kept as its base letter
            // instead of being deleted. For example, "Zoë" becomes "Zoe" rather than "Zo".
            in_String = ReplaceForeignCharacters(in_String);

            // The whitelist is built as one string: 26 lower-case letters, then their upper-case
            // forms from ToUpper, then 10 digits, then the punctuation on the next lines.
            string good = "abcdefghijklmnopqrstuvwxyz";
            good += good.ToUpper();
            good += "0123456789";
            good += " !#$%&'()*+,-./:;<>=?@[]^_~{}`"; //missing "
            // The double quote is appended separately as a char and becomes the last whitelist
            // entry.
            good += '"';
            // Collects the kept characters, starting empty, in their original order.
            string clean = String.Empty;

            // Each character of the mapped input is checked against the whitelist on its own.
            // Removed characters leave no gap, so "A»B C" becomes "AB C", keeping the space and
            // dropping the symbol.
            for (int i = 0; i < in_String.Length; i++)
            {
                // ToString turns the char into a one-character string, and string.Contains with a
                // string argument does an ordinal search, so the test is an exact character
                // comparison.
                if (good.Contains(in_String[i].ToString()))
                {
                    clean += in_String[i];
                }
            }

            // From here on, every check sees the filtered text. A dropped symbol inside a word
            // therefore doesn't stop a match: "a»b" is compared as "ab".
            in_String = clean;

            // Exact, case-insensitive comparison of the whole filtered string with one word. A
            // longer name that contains the word is not matched.
            if (in_String.ToLowerInvariant() == "fuck")
            {
                // The substitute is returned at once, so the banned-name check and the length
                // limit are skipped, neither being needed for a 3-character result.
                in_String = "You";
                return;
            }

            // ToLowerInvariant lowers the text the same way on every device culture, so the match
            // doesn't depend on locale. Only an exact match of the whole filtered name counts; a
            // trailing space that survived filtering, for example, prevents a match. This line
            // throws if BannedNames is still null, which is why Setup has to run first.
            if (BannedNames.Contains(in_String.ToLowerInvariant()))
            {
                // The fixed replacement has 10 characters, so returning before the length check
                // loses nothing.
                in_String = "CraftWorld";
                return;
            }

            // The length limit is opt-in. A caller passing false keeps the whole filtered text,
            // which can be any length.
            if (in_LengthCheck)
            {
                // Remove(13) keeps the characters at indexes 0 to 12. A 20-character name keeps
                // its first 13 characters. A name of exactly 13 is left alone because the test is
                // strictly greater than 13.
                if (in_String.Length > 13)
                {
                    in_String = in_String.Remove(13);
                }
            }
        }


        //English is the base language that everything else plugs in
        public static void BuildForLanguage()
        {
            // Setup runs before the language is chosen, so BannedNames exists whichever branch the
            // culture takes.
            Setup();
            // The language comes from the current culture of the running thread. EnglishName is
            // the culture's name in English, for example "French (Canada)" or "German
            // (Switzerland)", so a substring test covers every regional variant of a language.
            CultureInfo Culture = CultureInfo.CurrentCulture;
            // English is tested first, and the else chain stops at the first culture name that
            // matches.
            if (Culture.EnglishName.Contains("English"))
            {
                CurrentLanguage = Languages.English;
            }
            else
                if (Culture.EnglishName.Contains("French"))
                {
                    // Any culture whose English name contains "French" lands here, for example
                    // "French (Belgium)".
                    CurrentLanguage = Languages.French;
                }
                else
                    if (Culture.EnglishName.Contains("German"))
                    {
                        // Any culture whose English name contains "German" lands here, for example
                        // "German (Austria)".
                        CurrentLanguage = Languages.German;
                    }
                    else
                    {
                        // Every other culture, for example Spanish, falls back to English.
                        // CurrentLanguage therefore ends as one of the three values the switch
                        // below handles.
                        CurrentLanguage = Languages.English; //default
                    }

            // CurrentLanguage is assigned before this dispatch. Every branch above assigns
            // English, French or German, so on this path the default case is not reached.
            switch (CurrentLanguage)
            {
                case Languages.English:
                    // Each setup method overwrites the shared fields wholesale. Calling the same
                    // one again writes the same values, apart from text built from
                    // GetGameHomesite, which is fetched again.
                    SetupEnglishLang();
                    break;
                case Languages.French:
                    SetupFrenchLang();
                    break;
                case Languages.German:
                    SetupGermanLang();
                    break;

                default:
                    // Reached only if CurrentLanguage holds a value other than the three handled
                    // above.
                    throw new ArgumentOutOfRangeException();
            }
        }

        /// <summary>
        /// Applies a chosen language instead of reading the culture. Lang must be English, French
        /// or German; any other value makes the switch throw ArgumentOutOfRangeException after
        /// Setup has already run.
        /// </summary>
        public static void BuildForLanguage(Languages Lang)
        {
            Setup();
            // The dispatch uses the parameter rather than the field, so the requested strings are
            // loaded before CurrentLanguage changes.
            switch (Lang)
            {
                case Languages.English:
                    SetupEnglishLang();
                    break;
                case Languages.French:
                    SetupFrenchLang();
                    break;
                case Languages.German:
                    SetupGermanLang();
                    break;

                // Thrown before CurrentLanguage is touched, so the field keeps its previous value
                // when Lang is rejected.
                default:
                    throw new ArgumentOutOfRangeException();
            }
            // Assigned only after the setup method returns, so the field names the language whose
            // strings are now loaded. The culture-based overload assigns first and loads
            // afterwards.
            CurrentLanguage = Lang;
        }


        /// <summary>
        /// Overwrites each translated field with French text. Every literal passes through
        /// ReplaceForeignCharacters, so accented letters are stored as plain ASCII; for example,
        /// "Précédent" is stored as "Precedent". Info, TapScreen, CrouchMode, CaveMode,
        /// SelectAWorld_Multiplayer and the BlockWorldPromise fields are not assigned here or by
        /// the other two setup methods, so they keep their initializer text. The German and English
        /// methods assign the same fields in the same order, so switching between the three
        /// replaces every translated field.
        /// </summary>
        static void SetupFrenchLang()
        {
            BackToOptions = ReplaceForeignCharacters("Revenir à l'écran options");
            Back = ReplaceForeignCharacters("Précédent");
            Quit = ReplaceForeignCharacters("Quittez");
            Ok = ReplaceForeignCharacters("Bien");
            Yes = ReplaceForeignCharacters("Oui");
            No = ReplaceForeignCharacters("ne");
            Off = ReplaceForeignCharacters("au large de");
            Low = ReplaceForeignCharacters("Faible");
            Medium = ReplaceForeignCharacters("Médium");
            High = ReplaceForeignCharacters("Haute");
            Tiny = ReplaceForeignCharacters("Minuscule");
            Near = ReplaceForeignCharacters("Près de");
            Normal = ReplaceForeignCharacters("Normal");
            Far = ReplaceForeignCharacters("Jusqu'ici");
            // Stored with the same spelling in all three languages.
            Extreame = ReplaceForeignCharacters("Extreame");
            PressA = ReplaceForeignCharacters("Presse une continuer");
            Loading = ReplaceForeignCharacters("Chargement");
            CalerbrateScreen = ReplaceForeignCharacters("Calibrer l'écran");
            // A leading capital E with an acute accent becomes "E", giving "Etirer le carre
            // noir...".
            StretchTheBlack = ReplaceForeignCharacters("Étirer le carré noir pour s'adapter à votre écran");
            UseTheThumbsticks = ReplaceForeignCharacters("Utiliser les thumbsticks ou DADP");
            CoverUpAll = ReplaceForeignCharacters("Pour couvrir tout le rouge visible à l'écran");
            PressBackToQuit = ReplaceForeignCharacters("Appuyez sur retour pour quitter");
            SinglePlayer = ReplaceForeignCharacters("Un seul joueur.");
            MultiPlayer = ReplaceForeignCharacters("Multijoueur");
            Options = ReplaceForeignCharacters("Options");
            Buyme = ReplaceForeignCharacters("M'acheter");
            Graphics = ReplaceForeignCharacters("Graphiques");
            Gameplay = ReplaceForeignCharacters("Gameplay");
            Sound = ReplaceForeignCharacters("Son");
            Calibrate = ReplaceForeignCharacters("Calibrer");
            Selectanyoftheareas = ReplaceForeignCharacters("Sélectionnez une des zones pour obtenir les paramètres pour les graphismes, gameplay ou son.");
            BeltPlacement = ReplaceForeignCharacters("Placement de ceinture, regard inverti, audio et plus encore peut être modifié.");
            ViewDistance = ReplaceForeignCharacters("Distance de vue");
            HDRShader = ReplaceForeignCharacters("HDR Shader");
            ParticlesEnabled = ReplaceForeignCharacters("Particules activés");
            GraphicsOptions1 = ReplaceForeignCharacters("Ce menu contient des options pour modifier vos paramètres graphiques");
            GraphicsOptions2 = ReplaceForeignCharacters("pour améliorer les performances ou améliorer la qualité de rendu");
            GraphicsOptions3 = ReplaceForeignCharacters("Contrôle la résolution du rendu du jeu, pour la première génération");
            GraphicsOptions4 = ReplaceForeignCharacters("téléphones, qu'il convient de garder à faible. Sur les 2 téléphones génération elle peut être définie à haute");
            GraphicsOptions5 = ReplaceForeignCharacters("Cela permettra de réduire la fréquence d'images cible du jeu, cette réduction");
            GraphicsOptions6 = ReplaceForeignCharacters("la puissance de batterie utilisé par le jeu surtout le 2e génération combinés");
            GraphicsOptions7 = ReplaceForeignCharacters("Contrôle le niveau des graphismes du jeu, actuellement ce paramétrage");
            GraphicsOptions8 = ReplaceForeignCharacters("hors de réduire la qualité des arbres pour un coup de pouce de belle performance");
            GraphicsOptions9 = ReplaceForeignCharacters("Quand c'est sur il rend le monde meilleur et plus lisse, transformant");
            GraphicsOptions10 = ReplaceForeignCharacters("off fera la charge du monde plus rapidement et légèrement améliorer les performances");
            GraphicsOptions11 = ReplaceForeignCharacters("Il contrôle le paramètre de transparence de l'eau, lorsqu'elle est définie à off");
            GraphicsOptions12 = ReplaceForeignCharacters("toute votre eau sera solide et non transparent mais améliore les performances");
            GraphicsOptions13 = ReplaceForeignCharacters("Changer quelle terre vous pouvez le voir dans la distance.");
            GraphicsOptions14 = ReplaceForeignCharacters("Maintenir ce bas pour profiter d'un coup de pouce de belle performance.");
            LookUD = ReplaceForeignCharacters("Look Up/Down");
            LookLR = ReplaceForeignCharacters("Regarder à gauche et de droite");
            InvertUD = ReplaceForeignCharacters("Inversion haut/bas");
            EnableVibration = ReplaceForeignCharacters("Activer les vibrations");
            ShowBeltTop = ReplaceForeignCharacters("Ceinture de spectacle au Top");
            GameplayOptions1 = ReplaceForeignCharacters("Ce menu contient des options pour modifier vos contrôles et les paramètres de jeu");
            GameplayOptions2 = ReplaceForeignCharacters("Taper sur n'importe quel élément pour plus d'informations.");
            GameplayOptions3 = ReplaceForeignCharacters("C'est la sensibilité à la recherche d'et vers le bas est.");
            GameplayOptions4 = ReplaceForeignCharacters("C'est la sensibilité de la recherche est de gauche et droite.");
            GameplayOptions5 = ReplaceForeignCharacters("Cela inverse la UP-DOWN contrôle de la caméra.");
            GameplayOptions6 = ReplaceForeignCharacters("Active ou désactive le rumble et vibrations");
            GameplayOptions7 = ReplaceForeignCharacters("Active ou désactive le saut automatique.");
            GameplayOptions8 = ReplaceForeignCharacters("Décollage et mixte utilisent un robinet sur le stick analogique droit.");
            GameplayOptions9 = ReplaceForeignCharacters("Active ou désactive le bouton d'aide de HUD.");
            GameplayOptions10 = ReplaceForeignCharacters("Libère un peu plus d'espace écran pour les joueurs expérimentés.");
            GameplayOptions11 = ReplaceForeignCharacters("Déplace l'inventaire de la ceinture en haut de la page.");
            GameplayOptions12 = ReplaceForeignCharacters("Idéal pour les joueurs beaucoup de creuser");
            GameplayOptions13 = ReplaceForeignCharacters("Revenir à l'écran options.");
            AudioVol = ReplaceForeignCharacters("Volume audio");
            MusicVol = ReplaceForeignCharacters("Volume de la musique");
            Music = ReplaceForeignCharacters("Musique");
            AudioOptions1 = ReplaceForeignCharacters("Ce menu contient des options pour modifier vos contrôles et les paramètres de jeu");
            AudioOptions2 = ReplaceForeignCharacters("Taper sur un élément pour plus d'info.");
            AudioOptions3 = ReplaceForeignCharacters("Contrôle du volume de la musique");
            AudioOptions4 = ReplaceForeignCharacters("Contrôle du volume des effets sonores");
            AudioOptions5 = ReplaceForeignCharacters("Jouer de la musique toujours, jouer de la musique parfois et désactiver complètement la musique");
            AudioOptions6 = ReplaceForeignCharacters("Suis revenu à l'écran options");
            // Every translation for the pause menu goes through the same mapping, so "Jeu de
            // curriculum vitae" is stored unchanged because it has no accented letters.
            ResumeGame = ReplaceForeignCharacters("Jeu de curriculum vitae");
            Wouldyouliketoquit = ReplaceForeignCharacters("Vous voulez cesser de fumer ?");
            forthegraphicsgameplayorsound = ReplaceForeignCharacters("pour les graphismes, gameplay ou sonore.");
            Gobacktothemain = ReplaceForeignCharacters("Revenir au menu principal.");
            Showonscreenhelp = ReplaceForeignCharacters("Montrer sur les icônes d'aide écran");
            AutoJump = ReplaceForeignCharacters("Saut automatique");

            //World Selector / Generator
            SelectAWorld_SinglePlayer = ReplaceForeignCharacters("Sélectionnez un monde!");
            // The world-selection group is assigned in the same order as the field declarations
            // further down, which makes the three language methods easy to compare.
            Selectaworldtodelete = ReplaceForeignCharacters("Sélectionnez un monde de le supprimer");
            Name = ReplaceForeignCharacters("Nom");
            Size = ReplaceForeignCharacters("Taille");
            Generator = ReplaceForeignCharacters("Générateur");
            Mode = ReplaceForeignCharacters("Mode de");
            Created = ReplaceForeignCharacters("Créé");
            Played = ReplaceForeignCharacters("Joué");
            ReallyDeleteWorld = ReplaceForeignCharacters("Supprimer vraiment mondial?");
            WorldType = ReplaceForeignCharacters("Type de monde");
            Seed = ReplaceForeignCharacters("Graines");
            TreeMode = ReplaceForeignCharacters("Mode arborescence");
            Difficulty = ReplaceForeignCharacters("Difficulté");
            EnterWorld = ReplaceForeignCharacters("Entrer dans le monde");

            // WCS fields are help lines for world creation. WCS5 with WCS6 and WCS11 with WCS12
            // each carry one sentence split over two fields, so the two halves need to be
            // translated together.
            WCS1 = ReplaceForeignCharacters("Le nom de votre monde, donc vous ne perdez pas ce...");
            WCS2 = ReplaceForeignCharacters("Les graines pour le générateur de niveau de votre nouveau monde");
            WCS3 = ReplaceForeignCharacters("Consultez nos sites Web FAQ pour plus d'info");
            WCS4 = ReplaceForeignCharacters("La norme générateur niveau de la Terre du milieu");
            WCS5 = ReplaceForeignCharacters("Un générateur spécial île flottante est utilisé pour");
            WCS6 = ReplaceForeignCharacters("créer un monde très intéressant");
            WCS7 = ReplaceForeignCharacters("Un terrain plat pur avec rien sauf vous et le temps de jouer avec");
            WCS8 = ReplaceForeignCharacters("(En mode création uniquement)");
            WCS9 = ReplaceForeignCharacters("Rechercher des ressources, pleine élaboration, gagner des points et survivre");
            WCS10 = ReplaceForeignCharacters("Ressources illimitées, appareil photo, avec la destruction du bloc presque instantanée de vol");
            WCS11 = ReplaceForeignCharacters("Même en mode de survie, mais verrouillé et la difficulté plus difficile et");
            WCS12 = ReplaceForeignCharacters("vous obtenez seulement une vie");
            WCS13 = ReplaceForeignCharacters("Il n'y a pas des créatures...");
            WCS14 = ReplaceForeignCharacters("Vous guérir très vite trop.");
            WCS15 = ReplaceForeignCharacters("Les créatures hostiles frayent, mais traiter moins de dommages");
            WCS16 = ReplaceForeignCharacters("Chute et de noyade de dégâts sont réduit, le joueur se guérit avec le temps");
            WCS17 = ReplaceForeignCharacters("Les créatures hostiles frayent et traiter une quantité standard de dommages");
            WCS18 = ReplaceForeignCharacters("Créatures hostiles, frayent, mais face à une plus grande quantité de dommages");
            WCS19 = ReplaceForeignCharacters("Créatures plus hostiles, moins passives créatures");
            WCS20 = ReplaceForeignCharacters("Aucune des créatures hostiles ne frayent, joueur guérit avec le temps");
            WCS21 = ReplaceForeignCharacters("Tous les dommages au joueur sont considérablement réduit");

            Thanks = ReplaceForeignCharacters("Merci");
            Areyousure = ReplaceForeignCharacters("Es-tu sûr?");
            IsAHugeGame = ReplaceForeignCharacters("est un jeu énorme, toujours en développement. Envisager d'acheter maintenant pour soutenir le développement.");
            // The home-site text is concatenated before mapping, so whatever GetGameHomesite
            // returns is also passed through ReplaceForeignCharacters. The call is made again each
            // time this method runs.
            Visitusonline = ReplaceForeignCharacters("Rendez-vous sur " + (g_PromotionManager.GetGameHomesite()) + " pour en savoir plus...");
            ThisWorldtrailgone = ReplaceForeignCharacters("Durée de l'essai de ce monde a expiré!");
            Pleaserestart = ReplaceForeignCharacters("Veuillez redémarrer");
            FeaturesList1 = ReplaceForeignCharacters("Toutes les mises à jour de soutien aux ventes y compris multijoueur");
            FeaturesList2 = ReplaceForeignCharacters("Plusieurs types de bloc, plus d'éléments et des colorants plus bientôt");
            FeaturesList3 = ReplaceForeignCharacters("Plus générateurs du monde, les biomes et les arbres à venir");
            // FeaturesList1 to FeaturesList4 are separate lines of a list, and each is assigned
            // independently.
            FeaturesList4 = ReplaceForeignCharacters("MAINTENANT m'acheter avant les augmentations de prix!");

            Buy = ReplaceForeignCharacters("Acheter");
            Pressatobuy = ReplaceForeignCharacters("UN INSTANT POUR ACHETER LA PRESSE!");
            Remaining = ReplaceForeignCharacters("Restant");
            Blocks = ReplaceForeignCharacters("Blocs");
            Items = ReplaceForeignCharacters("Articles");
            // "Sac à dos" is stored as "Sac a dos", one of many labels where a single accented
            // letter is flattened.
            Backpack = ReplaceForeignCharacters("Sac à dos");
            Crafting = ReplaceForeignCharacters("Artisanat");
            Dig = ReplaceForeignCharacters("Creuser");
            Place = ReplaceForeignCharacters("Place");
            Died = ReplaceForeignCharacters("Mort");
            Respawning = ReplaceForeignCharacters("Réapparaissent");
        }

        /// <summary>
        /// Follows the same pattern as SetupFrenchLang and assigns the same fields in the same
        /// order, with German text. Umlauts and the sharp s are flattened by
        /// ReplaceForeignCharacters, so "Größe" is stored as "GroBe" and "Zurück" as "Zuruck".
        /// </summary>
        static void SetupGermanLang()
        {
            BackToOptions = ReplaceForeignCharacters("Gehen Sie zurück zum Hauptbildschirm");
            Back = ReplaceForeignCharacters("Zurück");
            Quit = ReplaceForeignCharacters("Beenden Sie");
            Ok = ReplaceForeignCharacters("Okay");
            Yes = ReplaceForeignCharacters("Ja");
            No = ReplaceForeignCharacters("Nr");
            Off = ReplaceForeignCharacters("Ausschalten");
            Low = ReplaceForeignCharacters("Low");
            Medium = ReplaceForeignCharacters("Medium");
            High = ReplaceForeignCharacters("Hohe");
            Tiny = ReplaceForeignCharacters("Winzige");
            Near = ReplaceForeignCharacters("In der Nähe");
            Normal = ReplaceForeignCharacters("Normal");
            Far = ReplaceForeignCharacters("Weit");
            Extreame = ReplaceForeignCharacters("Extreame");
            PressA = ReplaceForeignCharacters("Drücken Sie A weiter");
            Loading = ReplaceForeignCharacters("Laden");
            CalerbrateScreen = ReplaceForeignCharacters("Bildschirm kalibrieren");
            // "Kästchen" is stored as "Kastchen" because the umlaut maps to a plain "a".
            StretchTheBlack = ReplaceForeignCharacters("Strecke das schwarze Kästchen auf dem Bildschirm passen");
            UseTheThumbsticks = ReplaceForeignCharacters("Verwenden Sie die Sticks oder DPAD");
            CoverUpAll = ReplaceForeignCharacters("Alle sichtbaren roten auf dem Bildschirm verdecken");
            PressBackToQuit = ReplaceForeignCharacters("Um zurück zu beenden, drücken Sie");
            SinglePlayer = ReplaceForeignCharacters("Single Player");
            MultiPlayer = ReplaceForeignCharacters("MultiPlayer");
            Options = ReplaceForeignCharacters("Optionen");
            Buyme = ReplaceForeignCharacters("Kaufen Sie mich");
            Graphics = ReplaceForeignCharacters("Grafiken");
            Gameplay = ReplaceForeignCharacters("Gameplay");
            Sound = ReplaceForeignCharacters("Ton");
            Calibrate = ReplaceForeignCharacters("Kalibrieren");
            Selectanyoftheareas = ReplaceForeignCharacters("Wählen Sie einen der Bereiche kommen Sie zu den Einstellungen für die Grafik, Gameplay oder sound.");
            BeltPlacement = ReplaceForeignCharacters("Gürtel-Platzierung, Invert aussehen, Audio und mehr kann geändert werden.");
            ViewDistance = ReplaceForeignCharacters("Sichtweite");
            HDRShader = ReplaceForeignCharacters("HDR-Shader");
            ParticlesEnabled = ReplaceForeignCharacters("Teilchen aktiviert");
            GraphicsOptions1 = ReplaceForeignCharacters("Dieses Menü enthält Optionen für die Grafikeinstellungen ändern");
            GraphicsOptions2 = ReplaceForeignCharacters("zur Verbesserung der Leistung oder Verbesserung der Wiedergabequalität");
            GraphicsOptions3 = ReplaceForeignCharacters("Diese Eigenschaft steuert die Wiedergabe-Auflösung des Spiels, für die erste Generation");
            // Part two of the sentence begun in GraphicsOptions3. Each half is mapped on its own,
            // which is harmless because the mapping works character by character.
            GraphicsOptions4 = ReplaceForeignCharacters("Handys, die es zu niedrig gehalten werden sollte. Auf 2. Erzeugung Telefonen kann es zu hoch eingestellt werden");
            GraphicsOptions5 = ReplaceForeignCharacters("Dies reduziert die Ziel-Framerate des Spiels, reduziert dies");
            GraphicsOptions6 = ReplaceForeignCharacters("die Akkuleistung verwendet das Spiel vor allem bei der zweiten Generation Handys");
            GraphicsOptions7 = ReplaceForeignCharacters("Dies steuert die Grafik des Spiels, gerade diese Einstellung");
            GraphicsOptions8 = ReplaceForeignCharacters("Weg mit die Qualität der Bäume für eine schöne Leistungssteigerung reduzieren");
            GraphicsOptions9 = ReplaceForeignCharacters("Wenn dies eingeschaltet ist macht es die Welt schauen besser und glatter, drehen");
            GraphicsOptions10 = ReplaceForeignCharacters("aus wird die Welt laden schneller und insbesondere die Verbesserung der Leistung machen");
            GraphicsOptions11 = ReplaceForeignCharacters("Dies steuert die Transparenzeinstellung des Wassers, wenn auf off gesetzt");
            GraphicsOptions12 = ReplaceForeignCharacters("all Ihr Wasser werden solide und nicht transparent, sondern verbessert die Leistung");
            GraphicsOptions13 = ReplaceForeignCharacters("Wie viel Land Sie in der Ferne sehen ändern.");
            GraphicsOptions14 = ReplaceForeignCharacters("Dadurch genießen Sie eine schöne Leistungssteigerung niedrig zu halten.");
            LookUD = ReplaceForeignCharacters("Suchen Sie nach oben/unten");
            LookLR = ReplaceForeignCharacters("Sehen Sie links/rechts");
            InvertUD = ReplaceForeignCharacters("Invert oben/unten");
            EnableVibration = ReplaceForeignCharacters("Vibration aktivieren");
            ShowBeltTop = ReplaceForeignCharacters("Gürtel oben zeigen");
            GameplayOptions1 = ReplaceForeignCharacters("Dieses Menü enthält Optionen zum Ändern der Steuerelemente und Gameplay-Einstellungen");
            GameplayOptions2 = ReplaceForeignCharacters("Tippen Sie auf jedes Element Weitere Informationen.");
            GameplayOptions3 = ReplaceForeignCharacters("Das ist, wie sensibel suchen oben und unten ist.");
            GameplayOptions4 = ReplaceForeignCharacters("Dies ist, wie sensibel auf der Suche nach links und rechts ist.");
            GameplayOptions5 = ReplaceForeignCharacters("Dies kehrt die UP/DOWN Kamerasteuerung.");
            GameplayOptions6 = ReplaceForeignCharacters("Aktiviert oder deaktiviert die Rumpeln/vibration");
            GameplayOptions7 = ReplaceForeignCharacters("Aktiviert oder deaktiviert die automatische springen.");
            GameplayOptions8 = ReplaceForeignCharacters("Start und gemischte verwendet ein anklicken der rechten thumbstick.");
            GameplayOptions9 = ReplaceForeignCharacters("Aktiviert oder deaktiviert die Schaltfläche Hilfe HUD.");
            GameplayOptions10 = ReplaceForeignCharacters("Ein wenig mehr Bildschirmfläche für erfahrene Spieler werden freigegeben.");
            GameplayOptions11 = ReplaceForeignCharacters("Bewegt sich den Gürtel Bestand an die Spitze.");
            GameplayOptions12 = ReplaceForeignCharacters("Ideal für Spieler, die eine Menge von Graben");
            GameplayOptions13 = ReplaceForeignCharacters("Gehen Sie zurück zum Hauptbildschirm.");
            AudioVol = ReplaceForeignCharacters("Audio-Lautstärke");
            MusicVol = ReplaceForeignCharacters("Musik Band");
            Music = ReplaceForeignCharacters("Musik");
            AudioOptions1 = ReplaceForeignCharacters("Dieses Menü enthält Optionen zum Ändern der Steuerelemente und Gameplay-Einstellungen");
            AudioOptions2 = ReplaceForeignCharacters("Tippen Sie auf ein Element für mehr info.");
            AudioOptions3 = ReplaceForeignCharacters("Dies regelt die Lautstärke der Musik");
            AudioOptions4 = ReplaceForeignCharacters("Dies regelt die Lautstärke der Soundeffekte");
            AudioOptions5 = ReplaceForeignCharacters("Immer spielen Sie Musik, manchmal spielen Sie Musik und deaktivieren Musik komplett");
            AudioOptions6 = ReplaceForeignCharacters("Habe zurück zum Hauptbildschirm");
            ResumeGame = ReplaceForeignCharacters("Lebenslauf-Spiel");
            Wouldyouliketoquit = ReplaceForeignCharacters("Möchten Sie beenden?");
            forthegraphicsgameplayorsound = ReplaceForeignCharacters("für die Grafik, Gameplay oder sound.");
            Gobacktothemain = ReplaceForeignCharacters("Gehen Sie zurück zum Hauptmenü.");
            Showonscreenhelp = ReplaceForeignCharacters("Auf Bildschirm Hilfe Symbole anzeigen");
            AutoJump = ReplaceForeignCharacters("Auto-Sprung");

            //World Selector / Generator
            SelectAWorld_SinglePlayer = ReplaceForeignCharacters("Wählen Sie eine Welt!");
            Selectaworldtodelete = ReplaceForeignCharacters("Wählen Sie eine Welt zu löschen");
            Name = ReplaceForeignCharacters("Name");
            // The sharp s in "Größe" becomes a capital "B", so the label shown is "GroBe".
            Size = ReplaceForeignCharacters("Größe");
            Generator = ReplaceForeignCharacters("Generator");
            Mode = ReplaceForeignCharacters("Modus");
            Created = ReplaceForeignCharacters("Erstellt");
            Played = ReplaceForeignCharacters("Gespielt");
            ReallyDeleteWorld = ReplaceForeignCharacters("Welt wirklich löschen?");
            WorldType = ReplaceForeignCharacters("Welt-Typ");
            Seed = ReplaceForeignCharacters("Samen");
            TreeMode = ReplaceForeignCharacters("Baum-Modus");
            Difficulty = ReplaceForeignCharacters("Schwierigkeit");
            EnterWorld = ReplaceForeignCharacters("Geben Sie die Welt");

            WCS1 = ReplaceForeignCharacters("Der Name Ihrer Welt, damit Sie es nicht verlieren...");
            WCS2 = ReplaceForeignCharacters("Das Saatgut für die Ebene Generator Ihrer neuen Welt");
            WCS3 = ReplaceForeignCharacters("Finden Sie auf unseren Internetseiten FAQ für mehr info");
            WCS4 = ReplaceForeignCharacters("Der Standard ' Mittelerde Ebene Generator wird verwendet");
            WCS5 = ReplaceForeignCharacters("Ein spezielle schwimmende Insel-Generator wird verwendet, um");
            WCS6 = ReplaceForeignCharacters("eine sehr interessante Welt schaffen");
            WCS7 = ReplaceForeignCharacters("Eine reine Flachland mit nichts außer Sie und Zeit zum spielen");
            WCS8 = ReplaceForeignCharacters("( Nur kreative mode)");
            WCS9 = ReplaceForeignCharacters("Suche nach Ressourcen, voll Handwerk, Elemente zu gewinnen und Überleben");
            WCS10 = ReplaceForeignCharacters("Unbegrenzten Ressourcen, fliegende Kamera, mit nahezu sofortige Block Zerstörung");
            WCS11 = ReplaceForeignCharacters("Wie Survival-Modus, aber gesperrt und die härtesten Schwierigkeit und");
            WCS12 = ReplaceForeignCharacters("Sie erhalten nur ein Leben");
            WCS13 = ReplaceForeignCharacters("Es gibt keine Kreaturen...");
            WCS14 = ReplaceForeignCharacters("Sie heilen auch wirklich schnell.");
            WCS15 = ReplaceForeignCharacters("Feindliche Kreaturen spawnen, aber weniger Schaden");
            WCS16 = ReplaceForeignCharacters("Fallen und Ertrinken Schaden reduziert, Spieler heilt im Laufe der Zeit");
            WCS17 = ReplaceForeignCharacters("Feindliche Kreaturen spawnen und behandeln einen Pauschbetrag von Schäden");
            WCS18 = ReplaceForeignCharacters("Feindliche Kreaturen spawnen, aber eine größere Menge von Schäden befassen");
            WCS19 = ReplaceForeignCharacters("Mehr feindlichen Kreaturen, weniger passive Kreaturen");
            WCS20 = ReplaceForeignCharacters("Keine feindlichen Kreaturen spawnen, Spieler heilt im Laufe der Zeit");
            WCS21 = ReplaceForeignCharacters("Alle Schäden an der Spieler ist stark reduziert.");

            Thanks = ReplaceForeignCharacters("Vielen Dank");
            Areyousure = ReplaceForeignCharacters("Bist du sicher?");
            IsAHugeGame = ReplaceForeignCharacters("ist ein großes Spiel, noch in der Entwicklung. Erwägen Sie die Anschaffung jetzt, um Entwicklung zu unterstützen.");
            // The home site is inserted in the middle of the German sentence, unlike the English
            // text, where it comes last. Both texts pass through the mapping after the
            // concatenation.
            Visitusonline = ReplaceForeignCharacters("Besuchen Sie uns online unter " + (g_PromotionManager.GetGameHomesite()) + " um mehr zu erfahren...");
            ThisWorldtrailgone = ReplaceForeignCharacters("Diese Testversion Weltzeit abgelaufen!");
            Pleaserestart = ReplaceForeignCharacters("Bitte neu starten");
            FeaturesList1 = ReplaceForeignCharacters("Alle sales-Support-Updates, einschließlich Multiplayer");
            FeaturesList2 = ReplaceForeignCharacters("Weitere Block-Typen, weitere Artikel und mehr Farbstoffe in Kürze");
            FeaturesList3 = ReplaceForeignCharacters("Mehr Welt-Generatoren, Biome und Bäume, die in Kürze");
            FeaturesList4 = ReplaceForeignCharacters("Kaufen Sie mich jetzt vor den Preiserhöhungen!");

            Buy = ReplaceForeignCharacters("Kaufen");
            // Upper-case umlauts such as "Ü" map to "U", so the text reads "DRUCKEN SIE JETZT
            // KAUFEN!".
            Pressatobuy = ReplaceForeignCharacters("DRÜCKEN SIE JETZT KAUFEN!");
            Remaining = ReplaceForeignCharacters("Nummer(n)");
            Blocks = ReplaceForeignCharacters("Blöcke");
            Items = ReplaceForeignCharacters("Elemente");
            Backpack = ReplaceForeignCharacters("Rucksack");
            Crafting = ReplaceForeignCharacters("Handwerk");
            Dig = ReplaceForeignCharacters("Graben");
            Place = ReplaceForeignCharacters("Platz");
            Died = ReplaceForeignCharacters("Gestorben");
            Respawning = ReplaceForeignCharacters("Respawning");
        }


        /// <summary>
        /// Restores English text over any French or German values. Its literals are not all equal
        /// to the field initializers, so the English text changes once this runs: PressA becomes
        /// "Press A to continue" instead of "Press A or START to continue", and Music becomes
        /// "Music" instead of "Music Permission". The literals contain no mapped characters, so
        /// ReplaceForeignCharacters returns them unchanged.
        /// </summary>
        static void SetupEnglishLang()
        {
            BackToOptions = ReplaceForeignCharacters("Go back to the options screen");
            Back = ReplaceForeignCharacters("Back");
            Quit = ReplaceForeignCharacters("Quit");
            Ok = ReplaceForeignCharacters("Ok");
            Yes = ReplaceForeignCharacters("Yes");
            No = ReplaceForeignCharacters("No");
            Off = ReplaceForeignCharacters("Off");
            Low = ReplaceForeignCharacters("Low");
            Medium = ReplaceForeignCharacters("Medium");
            High = ReplaceForeignCharacters("High");
            Tiny = ReplaceForeignCharacters("Tiny");
            Near = ReplaceForeignCharacters("Near");
            Normal = ReplaceForeignCharacters("Normal");
            Far = ReplaceForeignCharacters("Far");
            Extreame = ReplaceForeignCharacters("Extreame");
            PressA = ReplaceForeignCharacters("Press A to continue");
            Loading = ReplaceForeignCharacters("Loading");
            // Assigns "Calibrate", shorter than the "Calibrate screen" initializer, so the label
            // changes after BuildForLanguage even in English.
            CalerbrateScreen = ReplaceForeignCharacters("Calibrate");
            StretchTheBlack = ReplaceForeignCharacters("Stretch the black square to fit your screen");
            UseTheThumbsticks = ReplaceForeignCharacters("Use the thumbsticks or DPAD");
            CoverUpAll = ReplaceForeignCharacters("To cover up all the visible red on the screen");
            // Differs from the initializer "Press BACK to quit", so the calibration prompt wording
            // depends on whether a language has been built yet.
            PressBackToQuit = ReplaceForeignCharacters("Press A BACK or B to save and quit");
            SinglePlayer = ReplaceForeignCharacters("Single Player");
            // "MultiPlayer" here versus "Multi Player" in the initializer; the menu label changes
            // once this runs.
            MultiPlayer = ReplaceForeignCharacters("MultiPlayer");
            Options = ReplaceForeignCharacters("Options");
            Buyme = ReplaceForeignCharacters("BUY ME");
            Graphics = ReplaceForeignCharacters("Graphics");
            Gameplay = ReplaceForeignCharacters("Gameplay");
            Sound = ReplaceForeignCharacters("Sound");
            Calibrate = ReplaceForeignCharacters("Calibrate");
            Selectanyoftheareas = ReplaceForeignCharacters("Select any of the areas to get to the settings");
            BeltPlacement = ReplaceForeignCharacters("Belt placement, invert look, audio and more can be changed.");
            ViewDistance = ReplaceForeignCharacters("View Distance");
            HDRShader = ReplaceForeignCharacters("HDR Shader");
            ParticlesEnabled = ReplaceForeignCharacters("Particles Enabled");
            GraphicsOptions1 = ReplaceForeignCharacters("This menu contains options for changing your graphics settings");
            GraphicsOptions2 = ReplaceForeignCharacters("to improve performance or improve rendering quality");
            GraphicsOptions3 = ReplaceForeignCharacters("This controls the rendering resolution of the game, for first generation");
            GraphicsOptions4 = ReplaceForeignCharacters("phones it should be kept to low. On 2nd generation phones it can be set to high");
            GraphicsOptions5 = ReplaceForeignCharacters("This the target framerate of the game, reducing this will reduce");
            GraphicsOptions6 = ReplaceForeignCharacters("the battery power used by the game especially on 2nd generation handsets");
            GraphicsOptions7 = ReplaceForeignCharacters("This controls the graphics level of the game, currently setting this");
            GraphicsOptions8 = ReplaceForeignCharacters("to off with reduce the quality of the trees for a nice performance boost");
            GraphicsOptions9 = ReplaceForeignCharacters("When this is on it makes the world look better and smoother, turning it");
            GraphicsOptions10 = ReplaceForeignCharacters("off will make the world load faster and marginally improve performance");
            GraphicsOptions11 = ReplaceForeignCharacters("This controls the transparency setting of the water, when set to off");
            GraphicsOptions12 = ReplaceForeignCharacters("all your water will be solid and not transparent but improves performance");
            GraphicsOptions13 = ReplaceForeignCharacters("Change how much land you can see in the distance.");
            GraphicsOptions14 = ReplaceForeignCharacters("Keep this low to enjoy a nice performance boost.");
            LookUD = ReplaceForeignCharacters("Look Up/Down");
            LookLR = ReplaceForeignCharacters("Look Left/Right");
            InvertUD = ReplaceForeignCharacters("Invert Up/Down");
            EnableVibration = ReplaceForeignCharacters("Enable Vibration");
            ShowBeltTop = ReplaceForeignCharacters("Show Belt At Top");
            GameplayOptions1 = ReplaceForeignCharacters("This menu contains options for changing your controls and gameplay settings");
            GameplayOptions2 = ReplaceForeignCharacters("Tap on any item for more information.");
            GameplayOptions3 = ReplaceForeignCharacters("This is how sensitive looking up and down is.");
            GameplayOptions4 = ReplaceForeignCharacters("This is how sensitive looking left and right is.");
            GameplayOptions5 = ReplaceForeignCharacters("This inverts the UP/DOWN camera control.");
            GameplayOptions6 = ReplaceForeignCharacters("Enables or disables rumble/vibration");
            GameplayOptions7 = ReplaceForeignCharacters("Enables or disables automatic jumping.");
            GameplayOptions8 = ReplaceForeignCharacters("Off and mixed uses a tap on the right thumbstick.");
            GameplayOptions9 = ReplaceForeignCharacters("Enables or disables the HUD help button.");
            GameplayOptions10 = ReplaceForeignCharacters("Frees up a little more screen space for experienced players.");
            GameplayOptions11 = ReplaceForeignCharacters("Moves the belt inventory to the top.");
            GameplayOptions12 = ReplaceForeignCharacters("Ideal for players doing a lot of digging");
            GameplayOptions13 = ReplaceForeignCharacters("Go back to the options screen.");
            AudioVol = ReplaceForeignCharacters("Audio Volume");
            MusicVol = ReplaceForeignCharacters("Music Volume");
            Music = ReplaceForeignCharacters("Music");
            AudioOptions1 = ReplaceForeignCharacters("This menu contains options for changing your controls and gameplay settings");
            AudioOptions2 = ReplaceForeignCharacters("Tap on a item for more info.");
            AudioOptions3 = ReplaceForeignCharacters("This controls the volume of the Music");
            AudioOptions4 = ReplaceForeignCharacters("This controls the volume of the sound effects");
            AudioOptions5 = ReplaceForeignCharacters("Always play music, somtimes play music and disable music completely");
            AudioOptions6 = ReplaceForeignCharacters("Got back to the options screen");
            ResumeGame = ReplaceForeignCharacters("Resume Game");
            Wouldyouliketoquit = ReplaceForeignCharacters("Would you like to quit?");
            forthegraphicsgameplayorsound = ReplaceForeignCharacters("for the graphics, gameplay or sound.");
            Gobacktothemain = ReplaceForeignCharacters("Go back to the main menu.");
            Showonscreenhelp = ReplaceForeignCharacters("Show help icons");
            AutoJump = ReplaceForeignCharacters("Auto Jump");

            //World Selector / Generator
            SelectAWorld_SinglePlayer = ReplaceForeignCharacters("Select A World!");
            Selectaworldtodelete = ReplaceForeignCharacters("Select a world to delete it");
            Name = ReplaceForeignCharacters("Name");
            Size = ReplaceForeignCharacters("Size");
            Generator = ReplaceForeignCharacters("Generator");
            Mode = ReplaceForeignCharacters("Mode");
            Created = ReplaceForeignCharacters("Created");
            Played = ReplaceForeignCharacters("Played");
            // Ends with a question mark, while the initializer value ends with a space, so text
            // placed after this label renders differently before and after a language is built.
            ReallyDeleteWorld = ReplaceForeignCharacters("Really Delete World?");
            WorldType = ReplaceForeignCharacters("World Type");
            Seed = ReplaceForeignCharacters("Seed");
            TreeMode = ReplaceForeignCharacters("Tree Mode");
            Difficulty = ReplaceForeignCharacters("Difficulty");
            EnterWorld = ReplaceForeignCharacters("Enter World");

            WCS1 = ReplaceForeignCharacters("The name of your world, so you don't lose it...");
            WCS2 = ReplaceForeignCharacters("The seed for the level generator of your new world");
            WCS3 = ReplaceForeignCharacters("See our websites FAQ for more info");
            WCS4 = ReplaceForeignCharacters("The standard 'Middle Earth level generator is used");
            WCS5 = ReplaceForeignCharacters("A special floating island generator is used to");
            WCS6 = ReplaceForeignCharacters("create a very interesting world");
            WCS7 = ReplaceForeignCharacters("A pure flat land with nothing except you and time to play with");
            WCS8 = ReplaceForeignCharacters("(Creative mode only)");
            WCS9 = ReplaceForeignCharacters("Search for resources, full crafting, gain items and survive");
            WCS10 = ReplaceForeignCharacters("Unlimited resources, flying camera, with nearly instant block destruction");
            WCS11 = ReplaceForeignCharacters("Same as survival mode, but locked and the hardest difficulty and ");
            WCS12 = ReplaceForeignCharacters("you only get one life");
            WCS13 = ReplaceForeignCharacters("There are no creatures...");
            WCS14 = ReplaceForeignCharacters("You heal really fast too.");
            WCS15 = ReplaceForeignCharacters("Hostile creatures spawn, but deal less damage");
            WCS16 = ReplaceForeignCharacters("Falling and drowning damage is reduced, player heals over time");
            WCS17 = ReplaceForeignCharacters("Hostile creatures spawn and deal a standard amount of damage");
            WCS18 = ReplaceForeignCharacters("Hostile creatures spawn, but deal a greater amount of damage");
            WCS19 = ReplaceForeignCharacters("More hostile creatures, less passive creatures");
            WCS20 = ReplaceForeignCharacters("No hostile creatures spawn, player heals over time");
            WCS21 = ReplaceForeignCharacters("All damage to the player is greatly reduced");

            Thanks = ReplaceForeignCharacters("Thanks");
            Areyousure = ReplaceForeignCharacters("Are you sure?");
            IsAHugeGame = ReplaceForeignCharacters("is a huge game, still in development. Consider purchasing now to support development of more AWESOME features!");
            // Here the home site is appended at the end of the sentence, and the whole string is
            // then passed through the mapping.
            Visitusonline = ReplaceForeignCharacters("Visit us online to learn more: " + (g_PromotionManager.GetGameHomesite()));
            ThisWorldtrailgone = ReplaceForeignCharacters("This World's trial time has expired!");
            Pleaserestart = ReplaceForeignCharacters("Please restart");
            // The leading spaces are part of the text and pass through the mapping unchanged. The
            // French and German versions have none, so their lines start at a different column.
            FeaturesList1 = ReplaceForeignCharacters("     All sales support updates including Multiplayer");
            FeaturesList2 = ReplaceForeignCharacters("More block types, more items and more dyes coming soon");
            FeaturesList3 = ReplaceForeignCharacters(" More world generators, biomes and trees coming soon");
            FeaturesList4 = ReplaceForeignCharacters("      Buy me RIGHT NOW before the price INCREASES!");

            Buy = ReplaceForeignCharacters("Buy");
            Pressatobuy = ReplaceForeignCharacters("PRESS A NOW TO BUY!");
            Remaining = ReplaceForeignCharacters("Remaining");
            Blocks = ReplaceForeignCharacters("Blocks");
            Items = ReplaceForeignCharacters("Items");
            Backpack = ReplaceForeignCharacters("Backpack");
            Crafting = ReplaceForeignCharacters("Crafting");
            Dig = ReplaceForeignCharacters("Dig");
            Place = ReplaceForeignCharacters("Place");
            Died = ReplaceForeignCharacters("Died");
            Respawning = ReplaceForeignCharacters("Respawning");
        }


        /// <summary>
        /// English defaults, set by the static field initializers before the class is first used.
        /// The screens show these values until a BuildForLanguage call replaces them, and fields
        /// that no setup method assigns keep them permanently.
        /// </summary>
        public static string BackToOptions = "Go back to the options screen";

        public static string Back = "Back";
        public static string Quit = "Quit";
        public static string Ok = "Ok";
        public static string Yes = "Yes";
        public static string No = "No";
        /// <summary>
        /// No setup method assigns Info, so it reads the same in every language.
        /// </summary>
        public static string Info = "Info";

        public static string Off = "Off";
        public static string Low = "Low";
        public static string Medium = "Medium";
        public static string High = "High";
        public static string Tiny = "Tiny";
        public static string Near = "Near";
        public static string Normal = "Normal";
        public static string Far = "Far";
        public static string Extreame = "Extreame";
        /// <summary>
        /// Replaced by every setup method, the English one included, so this longer default appears
        /// only before the first BuildForLanguage call.
        /// </summary>
        public static string PressA = "Press A or START to continue";
        /// <summary>
        /// Holds the same text as PressA's default, but no setup method assigns it, so it stays
        /// English.
        /// </summary>
        public static string TapScreen = "Press A or START to continue";
        public static string Loading = "Loading";

        /// <summary>
        /// The four calibration prompts here are all replaced by each setup method; the defaults
        /// only show before a language is built.
        /// </summary>
        public static string CalerbrateScreen = "Calibrate screen";
        public static string StretchTheBlack = "Stretch the black square ti fit your screen";
        public static string UseTheThumbsticks = "Use the thumbsticks or DPAD";
        public static string CoverUpAll = "To cover up all the visible red on the screen";
        public static string PressBackToQuit = "Press BACK to quit";

        /// <summary>
        /// The main-menu labels are all translated by every setup method.
        /// </summary>
        public static string SinglePlayer = "Single Player";
        public static string MultiPlayer = "Multi Player";
        public static string Options = "Options";
        public static string Buyme = "BUY ME";

        public static string Graphics = "Graphics";
        public static string Gameplay = "Gameplay";
        public static string Sound = "Sound";

        public static string Calibrate = "Calibrate";
        public static string Selectanyoftheareas = "Select any of the areas to get to the settings";

        public static string BeltPlacement = "Belt placement, invert look, audio and more can be changed.";

        public static string ViewDistance = "View Distance";
        public static string HDRShader = "HDR Shader";
        public static string ParticlesEnabled = "Particles Enabled";

        /// <summary>
        /// Graphics help text. Fields 1 to 12 form six pairs, each pair one sentence split over two
        /// lines: 1-2, 3-4, 5-6, 7-8, 9-10 and 11-12. Fields 13 and 14 are separate sentences.
        /// </summary>
        public static string GraphicsOptions1 = "This menu contains options for changing your graphics settings";
        public static string GraphicsOptions2 = "to improve performance or improve rendering quality";

        public static string GraphicsOptions3 = "This controls the rendering resolution of the game, for first generation";
        public static string GraphicsOptions4 = "phones it should be kept to low. On 2nd generation phones it can be set to high";

        public static string GraphicsOptions5 = "This the target framerate of the game, reducing this will reduce";
        public static string GraphicsOptions6 = "the battery power used by the game especially on 2nd generation handsets";

        public static string GraphicsOptions7 = "This controls the graphics level of the game, currently setting this";
        public static string GraphicsOptions8 = "to off with reduce the quality of the trees for a nice performance boost";

        public static string GraphicsOptions9 = "When this is on it makes the world look better and smoother, turning it";
        public static string GraphicsOptions10 = "off will make the world load faster and marginally improve performance";
        public static string GraphicsOptions11 = "This controls the transparency setting of the water, when set to off";
        public static string GraphicsOptions12 = "all your water will be solid and not transparent but improves performance";
        public static string GraphicsOptions13 = "Change how much land you can see in the disance.";
        public static string GraphicsOptions14 = "Keep this low to enjoy a nice performance boost.";

        public static string LookUD = "Look Up/Down";
        public static string LookLR = "Look Left/Right";
        public static string InvertUD = "Invert Up/Down";
        public static string EnableVibration = "Enable Vibration";
        public static string ShowBeltTop = "Show Belt At Top";
        /// <summary>
        /// CrouchMode is not assigned by any setup method, so it stays English.
        /// </summary>
        public static string CrouchMode = "Use Toggle Crouch";

        /// <summary>
        /// The default splits one sentence across GameplayOptions1 and GameplayOptions2. Every
        /// setup method puts a full sentence in 1 and a separate one in 2, so the pair reads
        /// differently once a language is built.
        /// </summary>
        public static string GameplayOptions1 = "This menu contains options for changing your controls and";
        public static string GameplayOptions2 = "gameplay settings. Tap on any item for more information.";

        public static string GameplayOptions3 = "This is how sensitive looking up and down is.";
        public static string GameplayOptions4 = "This is how sensitive looking left and right is.";
        public static string GameplayOptions5 = "This inverts the UP/DOWN camera control.";
        public static string GameplayOptions6 = "Enables or disables rumble/vibration";
        public static string GameplayOptions7 = "Enables or disables automatic jumping.";
        public static string GameplayOptions8 = "Off and mixed uses a tap on the right thumbstick.";
        /// <summary>
        /// The setup methods replace this default with text about the HUD help button, so the
        /// description shown changes after BuildForLanguage runs.
        /// </summary>
        public static string GameplayOptions9 = "Removes or adds controller hints to the gameplay screen.";
        public static string GameplayOptions10 = "For more experience players, this frees up screenspace.";
        public static string GameplayOptions11 = "Moves the belt inventory to the top.";
        public static string GameplayOptions12 = "Ideal for players doing a lot of digging";
        public static string GameplayOptions13 = "Go back to the options screen.";


        public static string AudioVol = "Audio Volume";
        public static string MusicVol = "Music Volume";
        /// <summary>
        /// The default is "Music Permission"; every setup method replaces it with the plain word
        /// for music.
        /// </summary>
        public static string Music = "Music Permission";

        public static string AudioOptions1 = "This menu contains options for changing your controls and gameplay settings";
        public static string AudioOptions2 = "Tap on a item for more info.";
        public static string AudioOptions3 = "This controls the volume of the Music";
        public static string AudioOptions4 = "This controls the volume of the sound effects";
        public static string AudioOptions5 = "Play music constantly, occasionaly or not at all.";
        public static string AudioOptions6 = "Go back to the options screen";

        public static string ResumeGame = "Resume Game";
        public static string Wouldyouliketoquit = "Would you like to quit?";
        public static string forthegraphicsgameplayorsound = "for the graphics, gameplay or sound.";
        public static string Gobacktothemain = "Go back to the main menu.";
        public static string Showonscreenhelp = "Show on screen help icons";
        public static string AutoJump = "Auto Jump";

        //World Selector / Generator
        public static string SelectAWorld_SinglePlayer = "Select World";
        /// <summary>
        /// SelectAWorld_Multiplayer and CaveMode below are not assigned by any setup method and
        /// keep their English text.
        /// </summary>
        public static string SelectAWorld_Multiplayer = "Host World";
        public static string Selectaworldtodelete = "Select a world to delete it";
        public static string Name = "Name";
        public static string Size = "Size";
        public static string Generator = "Generator";
        public static string Mode = "Mode";
        public static string Created = "Created";
        public static string Played = "Played";
        /// <summary>
        /// The trailing space is part of the default; every setup method replaces the value with
        /// one ending in a question mark.
        /// </summary>
        public static string ReallyDeleteWorld = "Really Delete World ";
        public static string WorldType = "World Type";
        public static string Seed = "Seed";
        public static string TreeMode = "Tree Mode";
        public static string CaveMode = "Cave Mode";
        public static string Difficulty = "Difficulty";
        public static string EnterWorld = "Enter World";

        /// <summary>
        /// The English defaults for world-creation help match what SetupEnglishLang assigns word
        /// for word, so only French or German changes these.
        /// </summary>
        public static string WCS1 = "The name of your world, so you don't lose it...";
        public static string WCS2 = "The seed for the level generator of your new world";
        public static string WCS3 = "See our websites FAQ for more info";
        public static string WCS4 = "The standard 'Middle Earth level generator is used";
        public static string WCS5 = "A special floating island generator is used to";
        public static string WCS6 = "create a very interesting world";
        public static string WCS7 = "A pure flat land with nothing except you and time to play with";
        public static string WCS8 = "(Creative mode only)";
        public static string WCS9 = "Search for resources, full crafting, gain items and survive";
        public static string WCS10 = "Unlimited resources, flying camera, with nearly instant block destruction";
        public static string WCS11 = "Same as survival mode, but locked and the hardest difficulty and ";
        public static string WCS12 = "you only get one life";
        public static string WCS13 = "There are no creatures...";
        public static string WCS14 = "You heal really fast too.";
        public static string WCS15 = "Hostile creatures spawn, but deal less damage";
        public static string WCS16 = "Falling and drowning damage is reduced, player heals over time";
        public static string WCS17 = "Hostile creatures spawn and deal a standard amount of damage";
        public static string WCS18 = "Hostile creatures spawn, but deal a greater amount of damage";
        public static string WCS19 = "More hostile creatures, less passive creatures";
        public static string WCS20 = "No hostile creatures spawn, player heals over time";
        public static string WCS21 = "All damage to the player is greatly reduced";

        /// <summary>
        /// The purchase-screen strings up to FeaturesList4 are all replaced by each setup method.
        /// </summary>
        public static string Thanks = "Thanks";
        public static string Areyousure = "Are you sure?";
        public static string IsAHugeGame = "is a huge game, still in development. Consider purchasing now to support development of more AWESOME features!";
        /// <summary>
        /// Evaluated once during static initialization by calling
        /// g_PromotionManager.GetGameHomesite(), so this default holds whatever that call returned
        /// at that moment. Each setup method calls it again and rebuilds the text.
        /// </summary>
        public static string Visitusonline = "Visit us online to learn more: " + (g_PromotionManager.GetGameHomesite());
        public static string ThisWorldtrailgone = "This World's trial time has expired!";
        public static string Pleaserestart = "Please restart";
        /// <summary>
        /// The leading spaces of FeaturesList1 and FeaturesList4 are kept in the default exactly as
        /// SetupEnglishLang writes them.
        /// </summary>
        public static string FeaturesList1 = "     All sales support updates including Multiplayer";
        public static string FeaturesList2 = "More block types, more items and more dyes coming soon";
        public static string FeaturesList3 = " More world generators, biomes and trees coming soon";
        public static string FeaturesList4 = "      Buy me RIGHT NOW before the price INCREASES!";

        /// <summary>
        /// The BlockWorldPromise fields are not assigned by any setup method and stay English in
        /// every language. BlockWorldPromise_9 is a full sentence and lacks the leading dash of the
        /// others.
        /// </summary>
        public static string BlockWorldPromise_1 = "- Advanced World Permissions";
        public static string BlockWorldPromise_2 = "- Physics objects in Multiplayer";
        public static string BlockWorldPromise_3 = "- More Dances!";
        public static string BlockWorldPromise_4 = "- New stair, slab and fence types!";
        public static string BlockWorldPromise_5 = "- New block types!";
        public static string BlockWorldPromise_6 = "- Cross-Bows!";
        public static string BlockWorldPromise_7 = "- New terrain generators!";
        public static string BlockWorldPromise_8 = "- Lava, and steel buckets";
        public static string BlockWorldPromise_9 = "Visit www.gamesite.example for News!";


        /// <summary>
        /// Short labels for the store prompt, inventory and player state. Each one is replaced by
        /// every setup method.
        /// </summary>
        public static string Buy = "Buy";
        public static string Pressatobuy = "PRESS A NOW TO BUY!";
        public static string Remaining = "Remaining";
        public static string Blocks = "Blocks";
        public static string Items = "Items";
        public static string Backpack = "Backpack";
        public static string Crafting = "Crafting";
        public static string Dig = "Dig";
        public static string Place = "Place";
        public static string Died = "Died";
        public static string Respawning = "Respawning";
        /// <summary>
        /// Starts as English to match the default field text. The culture-based BuildForLanguage
        /// assigns it before loading the strings; the explicit overload assigns it after, and only
        /// when the requested language is accepted.
        /// </summary>
        public static Languages CurrentLanguage = Languages.English;
    }
}
