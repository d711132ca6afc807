/*
 * Each test gives GameRunner.Run a frame count and a callback that receives the game and the frame
 * index. The callback acts only on chosen frames, copies what it sees into captured locals, and
 * the asserts run after Run returns. Two reflection helpers read private state: the OpenAL
 * position of a playing instance, and how many places in AudioManager's _playingSounds array are
 * filled. Shared globals that a test changes (GameSpeed, SoundVolume, GameCamera, MusicMode) are
 * put back before the run ends. Sounds are stopped, so looped instances do not reach the next
 * test.
 */
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.InteropServices;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Media;
using Peldeza.Engine;
using Peldeza.MathHelpers;
using Peldeza.UI;
using Xunit;

namespace PeldezaTests
{
    public class AudioTests
    {
        /// <summary>
        /// OpenAL's source position parameter, which makes alGetSource3f return the source's X, Y
        /// and Z.
        /// </summary>
        private const int AL_POSITION = 0x1004;

        /// <summary>
        /// Reads the native source state directly, because SoundEffectInstance exposes no position
        /// of its own.
        /// </summary>
        [DllImport("openal")]
        private static extern void alGetSource3f(int in_Source, int in_Param, out float out_X, out float out_Y, out float out_Z);

        /// <summary>
        /// How far OpenAL places a sound from the listener: MonoGame keeps OpenAL's listener at the
        /// origin and places each 3D source relative to the XNA listener it is applied against.
        /// </summary>
        private static float DistanceFromListener(SoundEffectInstance in_Sound)
        {
            // SourceId is a private field of SoundEffectInstance, so only reflection reaches it.
            // If the field is missing, GetField returns null and GetValue throws.
            int Source = (int)typeof(SoundEffectInstance).GetField("SourceId", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(in_Sound);
            alGetSource3f(Source, AL_POSITION, out float X, out float Y, out float Z);
            // The length of the position vector is the distance. For example, (0, 40, 0) gives 40.
            return new Vector3(X, Y, Z).Length();
        }

        /// <summary>
        /// Counts the filled places in the manager's private _playingSounds array, which the tests
        /// take as the number of sounds it is tracking.
        /// </summary>
        private static int SoundsPlaying(AudioManager in_Audio)
        {
            int Count = 0;
            // The field is read as object[]. Array covariance allows any array of a reference type
            // to be read this way without naming its element type.
            foreach (object Sound in (object[])typeof(AudioManager).GetField("_playingSounds", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(in_Audio))
            {
                if (Sound != null)
                    Count++;
            }
            return Count;
        }

        [Fact]
        public void SoundsTheProgramLoadedPlayByNameAndBySoundsClampedAndRepeated()
        {
            SoundEffectInstance ByName = null, BySounds = null, WithDefaults = null, Unloaded = null, AtGameSpeed = null;
            float MasterVolume = 0;
            GameRunner.Run(2, (Game, Frame) =>
            {
                if (Frame != 1)
                    return;
                AudioManager Audio = PeldezaGame.GameAudioManager;
                // Volume 2, pitch -3 and pan 5 all lie outside their ranges. The asserts expect
                // them clamped to 1, -1 and 1.
                ByName = Audio.PlaySound("AMP_Oh", 2f, -3f, 5f);
                // The trailing true asks for a looped instance, which IsLooped checks below.
                BySounds = Audio.PlaySound(Sounds.Juicy_MenuSelect, 0.5f, 0.25f, -0.5f, true);
                // With no extra arguments, the expected defaults are volume 1, pitch 0 and pan 0.
                WithDefaults = Audio.PlaySound(Sounds.AMP_Dirt1);
                // An unloaded name still yields an instance here. In the bank test, a manager
                // without AMP_Oh returns null for the same name, so this instance is the AMP_Oh
                // fallback.
                Unloaded = Audio.PlaySound("NotASound", 1f, 0f, 0f);

                // GameSpeed is changed only around this one call and restored at once, so the rest
                // of the run keeps its usual speed.
                float OldGameSpeed = PeldezaGame.GameSpeed;
                PeldezaGame.GameSpeed = 0f;
                // A requested pitch of 0.25 at speed 0 is expected to come out as 0.25 - 0.5 =
                // -0.25.
                AtGameSpeed = Audio.PlaySound(Sounds.AMP_Oh, 1f, 0.25f, 0f);
                PeldezaGame.GameSpeed = OldGameSpeed;

                double OldVolume = Audio.SoundVolume;
                Audio.SoundVolume = 0.25;
                // Setting SoundVolume is expected to set the global SoundEffect.MasterVolume. It
                // is read before the old volume is restored, because restoring overwrites it.
                MasterVolume = SoundEffect.MasterVolume;
                Audio.SoundVolume = OldVolume;
                Audio.StopAllSounds();
            });

            Assert.Equal(new[] { 1f, -1f, 1f }, new[] { ByName.Volume, ByName.Pitch, ByName.Pan });
            Assert.False(ByName.IsLooped);
            Assert.Equal(new[] { 0.5f, 0.25f, -0.5f }, new[] { BySounds.Volume, BySounds.Pitch, BySounds.Pan });
            Assert.True(BySounds.IsLooped);
            Assert.Equal(new[] { 1f, 0f, 0f }, new[] { WithDefaults.Volume, WithDefaults.Pitch, WithDefaults.Pan });
            Assert.NotNull(Unloaded);
            // At game speed 0 the pitch is lowered by (0 + 1) / 2 - 1.
            Assert.Equal(-0.25f, AtGameSpeed.Pitch);
            Assert.Equal(0.25f, MasterVolume);
        }

        [Fact]
        public void SoundBankPlaysOneOfItsVariantsAndAnUnloadedNameFallsBackToAmpOh()
        {
            int Played = 0, NotPlayed = 0;
            SoundEffectInstance BeforeAmpOh = null, AfterAmpOh = null;
            GameRunner.Run(2, (Game, Frame) =>
            {
                if (Frame != 1)
                    return;
                // Only Z1, one of Eat's two variants (Z2 and Z1), is loaded: Z2 finds no sound.
                AudioManager Audio = new AudioManager(Game, @"Content\Audio\");
                Audio.LoadSound(Sounds.Z1.ToString(), @"Sounds\");
                // Which variant is picked changes from call to call. Forty calls make it very
                // likely that both outcomes show up, so that both counters end above zero.
                for (int i = 0; i < 40; i++)
                {
                    if (Audio.PlaySoundEffect(SoundBank.Eat) != null)
                        Played++;
                    else
                        NotPlayed++;
                }
                // Before AMP_Oh is loaded, the fallback has nothing to play and null is expected.
                // After AMP_Oh is loaded, the same unknown name plays.
                BeforeAmpOh = Audio.PlaySound("NotASound", 1f, 0f, 0f);
                Audio.LoadSound(Sounds.AMP_Oh.ToString(), @"Sounds\");
                AfterAmpOh = Audio.PlaySound("NotASound", 1f, 0f, 0f);
                Audio.StopAllSounds();
            });

            Assert.True(Played > 0 && NotPlayed > 0);
            Assert.Null(BeforeAmpOh);
            Assert.NotNull(AfterAmpOh);
        }

        [Fact]
        public void AManagerBuiltOnTheGameAloneLoadsFromTheGamesContentFolder()
        {
            SoundEffectInstance Played = null;
            GameRunner.Run(2, (Game, Frame) =>
            {
                if (Frame != 1)
                    return;
                // Without a folder argument, the manager is expected to resolve paths from the
                // game's content root. That is why this path starts at Audio\ and not at
                // Content\Audio\.
                AudioManager Audio = new AudioManager(Game);
                Audio.LoadSound(Sounds.AMP_Oh.ToString(), @"Audio\Sounds\");
                Played = Audio.PlaySound(Sounds.AMP_Oh);
                Audio.StopAllSounds();
            });

            Assert.NotNull(Played);
        }

        [Fact]
        public void Sounds3DArePlacedAgainstTheCameraListenerAndPooledEmittersGoBackWhenTheirSoundEnds()
        {
            // The shared camera is swapped for this test and restored in finally, even if the run
            // throws.
            Camera OldCamera = PeldezaGame.GameCamera;
            SoundEffectInstance FromEmitter = null, AtPosition = null;
            Peldeza.Engine.Pool<StaticAudioEmitter> Emitters = null;
            List<float> Distances = new List<float>();
            int EmittersInUse = -1;
            try
            {
                GameRunner.Run(60, (Game, Frame) =>
                {
                    AudioManager Audio = PeldezaGame.GameAudioManager;
                    if (Frame == 0)
                    {
                        // Sits on +Z 10 away from the origin, looking down -Z.
                        PeldezaGame.GameCamera = new Camera(Vector3D.Zero, 10, 0, 0, Game.GraphicsDevice);
                        // The private emitter pool is read so the test can see emitters being
                        // taken from it and given back.
                        Emitters = (Peldeza.Engine.Pool<StaticAudioEmitter>)typeof(AudioManager)
                            .GetField("StaticAudioEmitterPool", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(Audio);
                        FromEmitter = Audio.PlaySound3D(Sounds.AMP_Oh, 1f, 0f, true, new StaticAudioEmitter(new Vector3(30, 0, 10)));
                        // This call passes only a position, while the call above brings its own
                        // emitter. Only this one is expected to draw from the pool, so ValidCount
                        // should be 1.
                        AtPosition = Audio.PlaySound3D(Sounds.AMP_Oh, 1f, 0f, true, new Vector3(0, 40, 10));
                        EmittersInUse = Emitters.ValidCount;
                    }
                    else if (Frame == 1)
                    {
                        // On frame 1 the manager has placed both sounds against the camera at (0,
                        // 0, 10). The emitter at (30, 0, 10) is then 30 away, and the position (0,
                        // 40, 10) is 40 away.
                        Distances.Add(DistanceFromListener(FromEmitter));
                        Distances.Add(DistanceFromListener(AtPosition));
                        // Moving the camera to (30, 0, 60) leaves the emitter at (30, 0, 10) 50
                        // away, which frame 2 reads.
                        PeldezaGame.GameCamera.ViewMatrix = Matrix.CreateLookAt(new Vector3(30, 0, 60), new Vector3(30, 0, 0), Vector3.Up);
                    }
                    else if (Frame == 2)
                    {
                        Distances.Add(DistanceFromListener(FromEmitter));
                        // Stopping the position-based sound is expected to dispose it and return
                        // its pooled emitter. Both are checked after the run.
                        AtPosition.Stop();
                    }
                    else if (Frame == 59)
                    {
                        // The frames between 2 and 59 give the manager updates in which to handle
                        // the stopped sound. By the end, the pool is expected to be empty.
                        Audio.StopAllSounds();
                    }
                });
            }
            finally
            {
                PeldezaGame.GameCamera = OldCamera;
            }

            Assert.Equal(1, EmittersInUse);
            // Compared to two decimal places, because the positions pass through float matrix
            // math.
            Assert.Equal(30f, Distances[0], 2);
            Assert.Equal(40f, Distances[1], 2);
            // Each frame the sound is placed again against the camera, which has moved.
            Assert.Equal(50f, Distances[2], 2);
            Assert.True(AtPosition.IsDisposed);
            Assert.Equal(0, Emitters.ValidCount);
        }

        [Fact]
        public void MoreThan64SoundsAtOnceGetNoneUntilKillingOrStoppingFreesTheirPlaces()
        {
            List<SoundEffectInstance> Sounds64 = new List<SoundEffectInstance>();
            SoundEffectInstance The65th = null, Killed = null, AfterKill = null, FullAgain = null, AfterStopAll = null;
            GameRunner.Run(3, (Game, Frame) =>
            {
                AudioManager Audio = PeldezaGame.GameAudioManager;
                if (Frame == 0)
                {
                    // 64 looped sounds fill every place the manager keeps. Looping stops any of
                    // them from ending on its own and freeing a place.
                    for (int i = 0; i < 64; i++)
                        Sounds64.Add(Audio.PlaySound(Sounds.AMP_Oh, 1f, 0f, 0f, true));
                    // With every place taken, the 65th sound gets null.
                    The65th = Audio.PlaySound(Sounds.AMP_Oh, 1f, 0f, 0f, true);
                    Killed = Sounds64[0];
                    // KillSoundEffectInstance takes a ref, so a copy is passed in and written
                    // back. The asserts expect the slot to become null and the old instance to be
                    // disposed.
                    SoundEffectInstance ToKill = Killed;
                    Audio.KillSoundEffectInstance(ref ToKill);
                    Sounds64[0] = ToKill;
                }
                else if (Frame == 1)
                {
                    // On the next frame, the killed sound's place is free again. 63 + 1 fills all
                    // 64 places, so this sound plays and the next one gets null.
                    AfterKill = Audio.PlaySound(Sounds.AMP_Oh, 1f, 0f, 0f, true);
                    FullAgain = Audio.PlaySound(Sounds.AMP_Oh, 1f, 0f, 0f, true);
                    Audio.StopAllSounds();
                    // StopAllSounds frees every place, so a new sound plays again.
                    AfterStopAll = Audio.PlaySound(Sounds.AMP_Oh, 1f, 0f, 0f, true);
                    Audio.StopAllSounds();
                }
            });

            // The other 63 are expected to be disposed by the StopAllSounds on frame 1.
            Assert.All(Sounds64.GetRange(1, 63), Sound => Assert.True(Sound.IsDisposed));
            Assert.Null(The65th);
            Assert.Null(Sounds64[0]);
            Assert.True(Killed.IsDisposed);
            Assert.NotNull(AfterKill);
            Assert.Null(FullAgain);
            Assert.NotNull(AfterStopAll);
        }

        [Fact]
        public void DisablingPausesWhatPlaysAndEnablingResumesItAlsoASoundStartedWhileDisabled()
        {
            SoundState[] States = new SoundState[4];
            GameRunner.Run(2, (Game, Frame) =>
            {
                if (Frame != 1)
                    return;
                AudioManager Audio = PeldezaGame.GameAudioManager;
                SoundEffectInstance Before = Audio.PlaySound(Sounds.AMP_Oh, 1f, 0f, 0f, true);
                // Disabling is expected to pause what is playing and to start new sounds paused.
                // Enabling resumes both.
                Audio.Enabled = false;
                SoundEffectInstance While = Audio.PlaySound(Sounds.AMP_Oh, 1f, 0f, 0f, true);
                States[0] = Before.State;
                States[1] = While.State;
                Audio.Enabled = true;
                States[2] = Before.State;
                States[3] = While.State;
                Audio.StopAllSounds();
            });

            Assert.Equal(new[] { SoundState.Paused, SoundState.Paused, SoundState.Playing, SoundState.Playing }, States);
        }

        [Fact]
        public void SongsPlayByNameAndAtRandomAndSongTimeLeftIsWhatRemains()
        {
            MediaState ByNameState = MediaState.Stopped, OffState = MediaState.Playing;
            string ByNameSong = null;
            float LeftWhilePlaying = -1, LeftAfterStop = -1;
            List<string> RandomSongs = new List<string>();
            GameRunner.Run(2, (Game, Frame) =>
            {
                if (Frame != 1)
                    return;
                AudioManager Audio = PeldezaGame.GameAudioManager;
                // MediaPlayer is global, so it is stopped first to give the test a known starting
                // state.
                MediaPlayer.Stop();
                Audio.PlaySong("AMP_Lobby");
                ByNameState = MediaPlayer.State;
                ByNameSong = MediaPlayer.Queue.ActiveSong.Name;
                LeftWhilePlaying = Audio.SongTimeLeft();
                // Six random picks in a row. The asserts expect no song to be picked twice in
                // succession.
                for (int i = 0; i < 6; i++)
                {
                    Audio.PlaySong();
                    RandomSongs.Add(MediaPlayer.Queue.ActiveSong.Name);
                }
                Audio.Stop();
                // After Stop no song remains, so the time left is expected to be 0.
                LeftAfterStop = Audio.SongTimeLeft();

                MusicModeSettings OldMode = g_EngineSettings.GET.MusicMode;
                // In Off mode, even a request by name is expected to leave the player stopped.
                g_EngineSettings.GET.MusicMode = MusicModeSettings.Off;
                Audio.PlaySong("AMP_Lobby");
                OffState = MediaPlayer.State;
                Audio.Stop();
                g_EngineSettings.GET.MusicMode = OldMode;
            });

            Assert.Equal(MediaState.Playing, ByNameState);
            Assert.Equal("AMP_Lobby", ByNameSong);
            // The placeholder songs last 4 seconds.
            Assert.InRange(LeftWhilePlaying, 0.01f, 4f);
            for (int i = 1; i < RandomSongs.Count; i++)
                Assert.NotEqual(RandomSongs[i - 1], RandomSongs[i]);
            Assert.Equal(0f, LeftAfterStop);
            Assert.Equal(MediaState.Stopped, OffState);
        }

        /// <summary>
        /// The program starts its music on the first poll (after a second); the song is then ended
        /// and the next polls start another only in Always mode.
        /// </summary>
        [Theory]
        [InlineData(MusicModeSettings.Always, 2)]
        [InlineData(MusicModeSettings.Sometimes, 1)]
        [InlineData(MusicModeSettings.Off, 0)]
        public void MusicFollowsMusicMode(MusicModeSettings in_Mode, int in_SongsStarted)
        {
            MusicModeSettings OldMode = MusicModeSettings.Always;
            int SongsStarted = 0;
            MediaState Previous = MediaState.Stopped;
            GameRunner.Run(200, (Game, Frame) =>
            {
                if (Frame == 0)
                {
                    MediaPlayer.Stop();
                    OldMode = g_EngineSettings.GET.MusicMode;
                    g_EngineSettings.GET.MusicMode = in_Mode;
                }
                // A start is counted only on a frame where the state turns to Playing, so one song
                // that keeps playing counts once.
                if (MediaPlayer.State == MediaState.Playing && Previous != MediaState.Playing)
                    SongsStarted++;
                Previous = MediaPlayer.State;
                // Ending the song here lets the polls that follow show whether the mode starts
                // another.
                if (Frame == 80)
                    MediaPlayer.Stop();
                if (Frame == 199)
                {
                    // Music and mode are restored on the last frame so they do not carry into
                    // other tests.
                    PeldezaGame.GameAudioManager.Stop();
                    g_EngineSettings.GET.MusicMode = OldMode;
                }
            });

            Assert.Equal(in_SongsStarted, SongsStarted);
        }

        [Fact]
        public void ReleasingAButtonOfTheProgramsMainMenuPlaysASound()
        {
            int Before = -1, After = -1;
            GameRunner.Run(2, (Game, Frame) =>
            {
                if (Frame != 1)
                    return;
                Before = SoundsPlaying(PeldezaGame.GameAudioManager);
                // Calls the release handler of the first button in the program's first game window
                // directly, without any input.
                MenuManager.GET.GameWindows[0].ButtonArray[0, 0].OnMouseLeftRelease();
                After = SoundsPlaying(PeldezaGame.GameAudioManager);
                PeldezaGame.GameAudioManager.StopAllSounds();
            });

            Assert.Equal(new[] { 0, 1 }, new[] { Before, After });
        }
    }
}
