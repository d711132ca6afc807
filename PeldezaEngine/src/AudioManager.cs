/*
 * Plays background music through MediaPlayer and short or positional sound effects through
 * SoundEffect instances, as a game component updated every frame. Songs and sounds are loaded by
 * name into dictionaries from a content manager. Each effect then takes one of 64 slots in
 * _playingSounds, wrapped in an ActiveSound. Each Update reclaims finished slots and pooled static
 * emitters, re-applies 3D positioning to positional sounds, and then polls MediaPlayer about once
 * a second to start a random song according to the engine's music mode. Enabling or disabling the
 * component pauses or resumes both effects and music, and failures while starting music raise
 * PlaybackFailed.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Media;
using Peldeza.Content;
using Peldeza.Engine;
using Peldeza.MathHelpers;

public class AudioManager : GameComponent
{
  /// <summary>
  /// Seconds between polls of MediaPlayer in UpdateMusic; checking every frame is not needed.
  /// </summary>
  private const float PollDelay = 1f;
  /// <summary>
  /// Upper bound, in seconds, of the random wait PlaySongSafe sets before the Sometimes music mode
  /// may start another song.
  /// </summary>
  private const float SometimesModeMaxTimerSeconds = 420f;
  private const float SometimesModeMinTimerSeconds = 180f;
  /// <summary>
  /// Fixed number of effect slots; when all are occupied, new PlaySound calls return null.
  /// </summary>
  private const int MaxSounds = 64;
  private readonly Dictionary<string, Song> _songs = new Dictionary<string, Song>();
  private readonly PeldezaContentManager _content;
  public bool DisableMusicPlayback;
  public bool MusicEnabled;
  /// <summary>
  /// Index of the last song picked by the parameterless PlaySong; -1 means none yet, so the first
  /// pick is never rerolled.
  /// </summary>
  private int PreviousSong = -1;
  /// <summary>
  /// Counts down every frame while music is enabled and is reset to 180 to 420 seconds each time a
  /// song starts.
  /// </summary>
  private float SometimesModeSongTimer;
  private Song currentSong;
  /// <summary>
  /// Cached MediaPlayer.GameHasControl, refreshed on activation and on each poll, so Stop, Play and
  /// the pause logic never start music over the user's own playback.
  /// </summary>
  private bool gameHasControl;
  private float gameHasControlTimer;
  private readonly ActiveSound[] _playingSounds = new ActiveSound[MaxSounds];
  private readonly Dictionary<string, SoundEffect> _sounds = new Dictionary<string, SoundEffect>();
  /// <summary>
  /// Starts far outside any real volume so the first SoundVolume assignment is never skipped by the
  /// change threshold.
  /// </summary>
  private double OldMusicVolume = -10.0;
  private double OldVolume = -10.0;
  private readonly Pool<StaticAudioEmitter> StaticAudioEmitterPool = new Pool<StaticAudioEmitter>();
  private readonly List<StaticAudioEmitter> StaticAudioEmitters = new List<StaticAudioEmitter>();
  private readonly AudioEmitter emitter = new AudioEmitter();
  private EventHandler<EventArgs> PromptGameHasControlHandler;
  private EventHandler<EventArgs> PlaybackFailedHandler;
  /// <summary>
  /// Counts exceptions in the 2D PlaySound; once it passes 100, that method stops trying and
  /// returns null.
  /// </summary>
  private int FailCount;

  public AudioManager(Game game)
    : base(game)
  {
    this._content = new PeldezaContentManager(game.Content.ServiceProvider, game.Content.RootDirectory);
    this.gameHasControl = MediaPlayer.GameHasControl;
    // Lets music that was selected while the user held the player start as soon as the game window
    // is activated again.
    game.Activated += new EventHandler<EventArgs>(this.game_Activated);
  }

  /// <summary>
  /// Set only at each poll in UpdateMusic, from the MediaPlayer state read at that poll, so a song
  /// started during the poll shows here at the next one.
  /// </summary>
  public bool IsGameMusicPlaying { get; private set; }

  public event EventHandler<EventArgs> PromptGameHasControl
  {
    add
    {
      // Lock-free subscribe: the combined delegate is swapped in only if the field still holds the
      // value read, otherwise the loop retries with the newer value, so concurrent subscribers are
      // not lost.
      EventHandler<EventArgs> eventHandler = this.PromptGameHasControlHandler;
      EventHandler<EventArgs> comparand;
      do
      {
        comparand = eventHandler;
        EventHandler<EventArgs> handler2 = (EventHandler<EventArgs>)Delegate.Combine(comparand, value);
        eventHandler = Interlocked.CompareExchange<EventHandler<EventArgs>>(ref this.PromptGameHasControlHandler, handler2, comparand);
      }
      while (eventHandler != comparand);
    }
    remove
    {
      // Same compare-and-swap retry as add, removing the handler instead of combining it.
      EventHandler<EventArgs> eventHandler = this.PromptGameHasControlHandler;
      EventHandler<EventArgs> comparand;
      do
      {
        comparand = eventHandler;
        EventHandler<EventArgs> handler2 = (EventHandler<EventArgs>)Delegate.Remove(comparand, value);
        eventHandler = Interlocked.CompareExchange<EventHandler<EventArgs>>(ref this.PromptGameHasControlHandler, handler2, comparand);
      }
      while (eventHandler != comparand);
    }
  }

  public event EventHandler<EventArgs> PlaybackFailed
  {
    add
    {
      EventHandler<EventArgs> eventHandler = this.PlaybackFailedHandler;
      EventHandler<EventArgs> comparand;
      do
      {
        comparand = eventHandler;
        EventHandler<EventArgs> handler2 = (EventHandler<EventArgs>)Delegate.Combine(comparand, value);
        eventHandler = Interlocked.CompareExchange<EventHandler<EventArgs>>(ref this.PlaybackFailedHandler, handler2, comparand);
      }
      while (eventHandler != comparand);
    }
    remove
    {
      EventHandler<EventArgs> eventHandler = this.PlaybackFailedHandler;
      EventHandler<EventArgs> comparand;
      do
      {
        comparand = eventHandler;
        EventHandler<EventArgs> handler2 = (EventHandler<EventArgs>)Delegate.Remove(comparand, value);
        eventHandler = Interlocked.CompareExchange<EventHandler<EventArgs>>(ref this.PlaybackFailedHandler, handler2, comparand);
      }
      while (eventHandler != comparand);
    }
  }

  private void game_Activated(object sender, EventArgs e)
  {
    this.gameHasControl = MediaPlayer.GameHasControl;
    // Restarts the selected song only when the game has control, a song is selected and nothing is
    // already playing, so an active song is not restarted.
    if (!this.gameHasControl || this.currentSong == null || MediaPlayer.State == MediaState.Playing)
      return;
    this.PlaySongSafe();
  }

  private void Play(Song song)
  {
    // The song is stored even without control, so game_Activated can start it later once the
    // user's playback ends.
    this.currentSong = song;
    if (this.gameHasControl)
    {
      this.PlaySongSafe();
    }
    else
    {
      if (this.PromptGameHasControlHandler == null)
        return;
      this.PromptGameHasControlHandler(this, EventArgs.Empty);
    }
  }

  public void Stop()
  {
    if (this.gameHasControl)
      MediaPlayer.Stop();
    // Clearing the song makes the next poll in UpdateMusic treat music as idle and possibly pick a
    // new random song.
    this.currentSong = null;
  }

  private void UpdateMusic(GameTime gameTime)
  {
    if (!this.MusicEnabled)
      return;
    // Both timers advance each frame, but the control check below runs only once the poll timer
    // reaches one second; at 60 frames per second that is about every 60 frames.
    this.gameHasControlTimer += (float) gameTime.ElapsedGameTime.TotalSeconds;
    this.SometimesModeSongTimer -= (float) gameTime.ElapsedGameTime.TotalSeconds;
    if (this.gameHasControlTimer >= PollDelay)
    {
      this.gameHasControlTimer = 0.0f;
      this.gameHasControl = MediaPlayer.GameHasControl;
      MediaState state = MediaPlayer.State;
      // Acts only when the game owns the player and either no song is selected or the player is
      // not playing, such as after a song ends because repeat is off.
      if (this.gameHasControl && (this.currentSong == null || state != MediaState.Playing))
      {
        // A paused player is stopped first so the new song starts from a known state.
        if (state != MediaState.Stopped)
          MediaPlayer.Stop();
        // Songs are chosen only after engine settings have actually been loaded, and not while
        // playback is disabled by the caller.
        if (!this.DisableMusicPlayback && (g_EngineSettings.GET.LoadedFromContainer || g_EngineSettings.GET.LoadedFromContent))
        {
          switch (g_EngineSettings.GET.MusicMode)
          {
            case MusicModeSettings.Off:
              break;
            case MusicModeSettings.Always:
              if (this.IsGameMusicPlaying)
                break;
              this.PlaySong();
              break;
            case MusicModeSettings.Sometimes:
              // Sometimes mode waits until the countdown set when the last song started runs out;
              // since it counts from the song's start, a song longer than the wait is followed
              // right away when it ends.
              if (this.IsGameMusicPlaying || this.SometimesModeSongTimer > 0.0)
                break;
              this.PlaySong();
              break;
          }
        }
      }
      this.IsGameMusicPlaying = state == MediaState.Playing && this.gameHasControl;
    }
  }

  private void PlaySongSafe()
  {
    if (this.currentSong == null)
      return;
    if (g_EngineSettings.GET.MusicMode == MusicModeSettings.Off)
      return;
    // A new random gap of 180 to 420 seconds begins each time a song starts.
    this.SometimesModeSongTimer = PeldezaMath.Rand.NextFloat(SometimesModeMinTimerSeconds, SometimesModeMaxTimerSeconds);
    try
    {
      if (this.currentSong != null)
      {
        MediaPlayer.Play(this.currentSong);
        // Repeat is turned off so a finished song returns the player to idle, letting UpdateMusic
        // choose the next one.
        MediaPlayer.IsRepeating = false;
        MediaPlayer.Volume = (float) g_EngineSettings.GET.MusicVolume;
      }
    }
    catch
    {
      // Any exception while starting clears the song so polling does not keep retrying it, then
      // listeners are told.
      this.currentSong = null;
      if (this.PlaybackFailedHandler == null)
        return;
      this.PlaybackFailedHandler(this, EventArgs.Empty);
    }
  }

  private void ResumeSongSafe()
  {
    try
    {
      // Only InvalidOperationException is handled here; the song is cleared and PlaybackFailed
      // raised as in PlaySongSafe.
      MediaPlayer.Resume();
    }
    catch (InvalidOperationException)
    {
      this.currentSong = null;
      if (this.PlaybackFailedHandler == null)
        return;
      this.PlaybackFailedHandler(this, EventArgs.Empty);
    }
  }

  public float SongTimeLeft()
  {
    if (this.currentSong == null)
      return 0.0f;
    if (MediaPlayer.State == MediaState.Stopped)
      return 0.0f;
    // Duration minus position; a 180-second song at 150 seconds yields 30.
    return (float) (this.currentSong.Duration - MediaPlayer.PlayPosition).TotalSeconds;
  }

  public void LoadSong(string in_SongName, string in_SongPath)
  {
    // The first load under a name wins; later loads with the same name are ignored, unlike
    // LoadSound.
    if (this._songs.ContainsKey(in_SongName))
      return;
    this._songs.Add(in_SongName, this._content.Load<Song>("Songs\\" + in_SongPath));
  }

  public void PlaySong(string in_SongName)
  {
    // The dictionary indexer throws if the name was never loaded.
    this.Play(this._songs[in_SongName]);
  }

  public void PlaySong()
  {
    // The number of candidates comes from the Songs enum, and each index is looked up by its enum
    // name, so songs must be loaded under those names.
    int songCount = (int) Songs.MaxSongs;
    int songIndex = PeldezaMath.Rand.Next(0, songCount);
    if (songCount > 1)
    {
      // With three songs and PreviousSong 1, draws of 1 are repeated until 0 or 2 comes up; with a
      // single song the reroll is skipped so it cannot loop forever.
      while (songIndex == this.PreviousSong)
        songIndex = PeldezaMath.Rand.Next(0, songCount);
    }
    this.PreviousSong = songIndex;
    // Returns without playing when fewer songs are loaded than the index needs; PreviousSong has
    // already been updated.
    if (this._songs == null || this._songs.Count <= songIndex || this._songs[((Songs) songIndex).ToString()] == null)
      return;
    this.Play(this._songs[((Songs) songIndex).ToString()]);
  }

  public AudioManager(Game game, string contentFolder) : this(game)
  {
        // Replaces the content manager built by the chained constructor with one rooted at the
        // given folder; only this constructor sets the 3D distance and Doppler scales.
        this._content = new PeldezaContentManager(game.Content.ServiceProvider, contentFolder);
        SoundEffect.DistanceScale = 4f;
        SoundEffect.DopplerScale = 1f;
  }
  public double SoundVolume
  {
    get
    {
      return SoundEffect.MasterVolume;
    }
    set
    {
      // Changes of 0.0001 or less are ignored; the new value is recorded before the assignment, so
      // a failed assignment is not retried for the same value.
      if (Math.Abs(value - this.OldVolume) <= 0.0001)
        return;
      this.OldVolume = value;
      try
      {
        SoundEffect.MasterVolume = (float) value;
      }
      catch (Exception)
      {
      }
    }
  }

  public void LoadSound(string in_SoundName, string in_SoundPath)
  {
    if (this._sounds.ContainsKey(in_SoundName))
      throw new InvalidOperationException(string.Format("Sound '{0}' has already been loaded", in_SoundName));
    // The asset path is the path and name joined with no separator, so in_SoundPath must carry any
    // trailing separator.
    this._sounds.Add(in_SoundName, this._content.Load<SoundEffect>(in_SoundPath + in_SoundName));
  }

  public SoundEffectInstance PlaySound(string soundName, float volume, float pitch, float pan)
  {
    return this.PlaySound(soundName, volume, pitch, pan, false);
  }

  public SoundEffectInstance PlaySound(Sounds soundName, float volume, float pitch, float pan)
  {
    return this.PlaySound(soundName.ToString(), volume, pitch, pan, false);
  }

  public SoundEffectInstance PlaySound(Sounds soundName)
  {
    AudioVolumeAndPitch pitchAndVolume = AudioHelper.GetPitchAndVolume(soundName);
    float volume = pitchAndVolume._VolumeMin;
    float pitch = pitchAndVolume._PitchMin;
    float pan = pitchAndVolume._Pan;
    // A random value is drawn only when the maximum exceeds the minimum; otherwise the minimum is
    // used as is, for volume and pitch alike.
    if (pitchAndVolume._VolumeMax > pitchAndVolume._VolumeMin)
      volume = PeldezaMath.Rand.NextFloat(pitchAndVolume._VolumeMin, pitchAndVolume._VolumeMax);
    if (pitchAndVolume._PitchMax > pitchAndVolume._PitchMin)
      pitch = PeldezaMath.Rand.NextFloat(pitchAndVolume._PitchMin, pitchAndVolume._PitchMax);
    return this.PlaySound(soundName.ToString(), volume, pitch, pan, false);
  }

  public SoundEffectInstance PlaySoundEffect(SoundBank soundName)
  {
    List<AudioVolumeAndPitch> pitchAndVolume = AudioHelper.GetPitchAndVolume(soundName);
    // One entry of the bank is chosen at random, and its _Effect name decides which loaded sound
    // plays.
    AudioVolumeAndPitch audioVolumeAndPitch = pitchAndVolume[PeldezaMath.Rand.Next(0, pitchAndVolume.Count)];
    float volume = audioVolumeAndPitch._VolumeMin;
    float pitch = audioVolumeAndPitch._PitchMin;
    float pan = audioVolumeAndPitch._Pan;
    if (audioVolumeAndPitch._VolumeMax > audioVolumeAndPitch._VolumeMin)
      volume = PeldezaMath.Rand.NextFloat(audioVolumeAndPitch._VolumeMin, audioVolumeAndPitch._VolumeMax);
    if (audioVolumeAndPitch._PitchMax > audioVolumeAndPitch._PitchMin)
      pitch = PeldezaMath.Rand.NextFloat(audioVolumeAndPitch._PitchMin, audioVolumeAndPitch._PitchMax);
    return this.PlaySound(audioVolumeAndPitch._Effect.ToString(), volume, pitch, pan, false);
  }

  public SoundEffectInstance PlaySound(Sounds soundName, float volume, float pitch, float pan, bool Repeat)
  {
    return this.PlaySound(soundName.ToString(), volume, pitch, pan, Repeat);
  }

  private SoundEffectInstance PlaySound(string soundName, float volume, float pitch, float pan, bool Repeat)
  {
    // After more than 100 caught failures every later 2D request returns null at once.
    if (this.FailCount > 100)
      return null;
    try
    {
      SoundEffect soundEffect;
      if (!this._sounds.TryGetValue(soundName, out soundEffect))
        this._sounds.TryGetValue(Sounds.AMP_Oh.ToString(), out soundEffect);
      if (soundEffect == null)
        return null;
      int availableSoundIndex = this.GetAvailableSoundIndex();
      if (availableSoundIndex != -1)
      {
        this._playingSounds[availableSoundIndex] = new ActiveSound(soundEffect.CreateInstance());
        this._playingSounds[availableSoundIndex].Volume = volume;
        if (PeldezaGame.GameSpeed != 1.0)
        {
          // Pitch is shifted by half the speed's distance from 1: speed 2 adds 0.5 and speed 0.5
          // subtracts 0.25, then the sum is capped to -1..1.
          float speedPitchShift = (float) ((PeldezaGame.GameSpeed + 1.0) / 2.0 - 1.0);
          double shiftedPitch = (double) pitch + speedPitchShift;
          PeldezaMath.CapValue(ref shiftedPitch, -1.0, 1.0);
          this._playingSounds[availableSoundIndex].Pitch = (float) shiftedPitch;
        }
        else
          this._playingSounds[availableSoundIndex].Pitch = pitch;
        this._playingSounds[availableSoundIndex].Pan = pan;
        this._playingSounds[availableSoundIndex].Instance.IsLooped = Repeat;
        this._playingSounds[availableSoundIndex].Play();
        // A sound started while the component is disabled is paused at once, so OnEnabledChanged
        // resumes it along with the rest.
        if (!this.Enabled)
          this._playingSounds[availableSoundIndex].Pause();
        return this._playingSounds[availableSoundIndex].Instance;
      }
    }
    catch
    {
      ++this.FailCount;
    }
    return null;
  }
  public SoundEffectInstance PlaySound3D(Sounds soundName, float volume, float pitch, bool Repeat, IAudioEmitter Emitter)
  {
    return this.PlaySound3D(soundName.ToString(), volume, pitch, Repeat, Emitter);
  }
  public SoundEffectInstance PlaySound3D(Sounds soundName, float volume, float pitch, bool Repeat, Vector3 PositionInWorld)
  {
    // The emitter comes from a pool and stays in StaticAudioEmitters until Update sees its sound
    // null or disposed; a failed start leaves Sound null, so it is returned on the next Update.
    StaticAudioEmitter staticAudioEmitter = this.StaticAudioEmitterPool.Get();
    staticAudioEmitter._position = PositionInWorld;
    staticAudioEmitter.Sound = this.PlaySound3D(soundName.ToString(), volume, pitch, Repeat, staticAudioEmitter);
    this.StaticAudioEmitters.Add(staticAudioEmitter);
    return staticAudioEmitter.Sound;
  }

  private SoundEffectInstance PlaySound3D(string soundName, float volume, float pitch, bool Repeat, IAudioEmitter Emitter)
  {
    SoundEffect soundEffect;
    if (!this._sounds.TryGetValue(soundName, out soundEffect))
      this._sounds.TryGetValue(Sounds.AMP_Oh.ToString(), out soundEffect);
    // This 3D path neither checks FailCount nor null-checks the sound; a missing sound raises an
    // exception that the outer catch turns into null.
    int availableSoundIndex = this.GetAvailableSoundIndex();
    try
    {
      if (availableSoundIndex != -1)
      {
        // The slot is filled before the checks below, so an early return leaves an entry whose
        // IsDisposed is true, which Update clears.
        ActiveSound activeSound = this._playingSounds[availableSoundIndex] = new ActiveSound(soundEffect.CreateInstance());
        if (activeSound.Instance == null)
          return null;
        if (activeSound.IsDisposed)
          return null;
        activeSound.Instance.IsLooped = Repeat;
        activeSound.IsSound3D = true;
        activeSound.Emitter = Emitter;
        activeSound.Volume = volume;
        if (PeldezaGame.GameSpeed != 1.0)
        {
          float speedPitchShift = (float) ((PeldezaGame.GameSpeed + 1.0) / 2.0 - 1.0);
          double shiftedPitch = (double) pitch + speedPitchShift;
          PeldezaMath.CapValue(ref shiftedPitch, -1.0, 1.0);
          activeSound.Pitch = (float) shiftedPitch;
        }
        else
          activeSound.Pitch = pitch;
        // Pan is left at centre because direction comes from Apply3D.
        activeSound.Pan = 0.0f;
        try
        {
          // Positioning is applied before Play so the sound starts at the emitter's position
          // instead of jumping there on the next Update.
          this.Apply3D(activeSound);
        }
        catch
        {
          return null;
        }
        if (activeSound.Instance == null)
          return null;
        if (activeSound.IsDisposed)
          return null;
        try
        {
          activeSound.Instance.Play();
        }
        catch (Exception)
        {
          return null;
        }
        if (!this.Enabled)
          activeSound.Pause();
        return activeSound.Instance;
      }
    }
    catch
    {
      return null;
    }
    return null;
  }

  /// <summary>
  /// Taking the reference lets the caller's variable be cleared; the slot holding the instance is
  /// freed on the next Update because it now reports disposed.
  /// </summary>
  public void KillSoundEffectInstance(ref SoundEffectInstance in_Sound)
  {
    if (in_Sound != null)
    {
      if (!in_Sound.IsDisposed)
      {
        in_Sound.Stop();
        in_Sound.Dispose();
      }
      in_Sound = null;
    }
  }

  public void StopAllSounds()
  {
    for (int index = 0; index < this._playingSounds.Length; ++index)
    {
      if (this._playingSounds[index] != null)
      {
        // Looped sounds are stopped too; static emitters whose sounds are disposed here are
        // reclaimed on the next Update.
        this._playingSounds[index].Stop();
        this._playingSounds[index].Dispose();
        this._playingSounds[index] = null;
      }
    }
  }

  public override void Update(GameTime gameTime)
  {
    for (int index = 0; index < this.StaticAudioEmitters.Count; ++index)
    {
      // Removing at the current index shifts the rest down, so the index is decremented to avoid
      // skipping the next emitter.
      if (this.StaticAudioEmitters[index] != null && (this.StaticAudioEmitters[index].Sound == null || this.StaticAudioEmitters[index].Sound.IsDisposed))
      {
        this.StaticAudioEmitterPool.Return(this.StaticAudioEmitters[index]);
        this.StaticAudioEmitters.RemoveAt(index);
        --index;
      }
    }
    for (int index = 0; index < this._playingSounds.Length; ++index)
    {
      ActiveSound activeSound = this._playingSounds[index];
      // Slots whose instance was disposed elsewhere are just cleared; stopped ones are disposed
      // first, and live 3D ones get their position refreshed every frame.
      if (activeSound != null && activeSound.IsDisposed)
        this._playingSounds[index] = null;
      else if (activeSound != null && activeSound.State == SoundState.Stopped)
      {
        activeSound.Dispose();
        this._playingSounds[index] = null;
      }
      else if (activeSound != null && activeSound.IsSound3D)
        this.Apply3D(activeSound);
    }
    this.UpdateMusic(gameTime);
    base.Update(gameTime);
  }

  protected override void OnEnabledChanged(object sender, EventArgs args)
  {
    if (this.Enabled)
    {
      // Only paused sounds are resumed and only playing ones are paused, so stopped sounds are
      // left for Update to reclaim.
      for (int index = 0; index < this._playingSounds.Length; ++index)
      {
        if (this._playingSounds[index] != null && this._playingSounds[index].State == SoundState.Paused)
          this._playingSounds[index].Resume();
      }
      // Music is paused and resumed only when the game has control, leaving the user's own
      // playback alone.
      if (this.gameHasControl && MediaPlayer.State == MediaState.Paused)
        this.ResumeSongSafe();
    }
    else
    {
      for (int index = 0; index < this._playingSounds.Length; ++index)
      {
        if (this._playingSounds[index] != null && this._playingSounds[index].State == SoundState.Playing)
          this._playingSounds[index].Pause();
      }
      if (this.gameHasControl)
        MediaPlayer.Pause();
    }
    base.OnEnabledChanged(sender, args);
  }

  /// <summary>
  /// Linear scan for the first empty slot; -1 means all 64 are in use.
  /// </summary>
  private int GetAvailableSoundIndex()
  {
    for (int index = 0; index < this._playingSounds.Length; ++index)
    {
      if (this._playingSounds[index] == null)
        return index;
    }
    return -1;
  }

  private void Apply3D(ActiveSound activeSound)
  {
    try
    {
      // One shared AudioEmitter is refilled for every sound, so its values hold only during this
      // call; any exception, such as a missing Emitter, is swallowed.
      this.emitter.Position = activeSound.Emitter.Position;
      this.emitter.Forward = activeSound.Emitter.Forward;
      this.emitter.Up = activeSound.Emitter.Up;
      this.emitter.Velocity = activeSound.Emitter.LinearVelocity;
      if (!activeSound.IsSound3D)
        return;
      // The listener is the game camera's, so positional sounds follow the camera.
      activeSound.Instance.Apply3D(PeldezaGame.GameCamera.Listener, this.emitter);
    }
    catch
    {
    }
  }

  private class ActiveSound
  {
    /// <summary>
    /// Read through Instance, which returns null once the instance is disposed, so every member
    /// treats a disposed instance as absent.
    /// </summary>
    private SoundEffectInstance _instance;
    public IAudioEmitter Emitter;
    public bool IsSound3D;

    public ActiveSound(SoundEffectInstance in_CreateInstance)
    {
      this.Instance = in_CreateInstance;
    }

    public float Volume
    {
      get
      {
        if (this.Instance != null && !this.Instance.IsDisposed)
          return this.Instance.Volume;
        return 0.0f;
      }
      set
      {
        // Setters clamp volume to 0..1 and pitch and pan to -1..1, and assume a live instance; the
        // callers set them inside try blocks.
        this.Instance.Volume = MathHelper.Clamp(value, 0.0f, 1f);
      }
    }

    public float Pitch
    {
      get
      {
        if (this.Instance != null && !this.Instance.IsDisposed)
          return this.Instance.Pitch;
        return 0.0f;
      }
      set
      {
        this.Instance.Pitch = MathHelper.Clamp(value, -1f, 1f);
      }
    }

    public float Pan
    {
      get
      {
        if (this.Instance != null && !this.Instance.IsDisposed)
          return this.Instance.Pan;
        return 0.0f;
      }
      set
      {
        this.Instance.Pan = MathHelper.Clamp(value, -1f, 1f);
      }
    }

    public SoundState State
    {
      get
      {
        try
        {
          if (this.Instance != null)
            return this.Instance.State;
        }
        catch
        {
        }
        // A missing instance or a failing state read counts as stopped, so Update disposes and
        // frees the slot.
        return SoundState.Stopped;
      }
    }

    public bool IsDisposed
    {
      get
      {
        if (this.Instance != null)
          return this.Instance.IsDisposed;
        // A missing instance counts as disposed, letting Update clear the slot.
        return true;
      }
    }

    public SoundEffectInstance Instance
    {
      get
      {
        if (this._instance != null && !this._instance.IsDisposed)
          return this._instance;
        return null;
      }
      private set
      {
        this._instance = value;
      }
    }

    public void Play()
    {
      if (this.Instance == null || this.Instance.IsDisposed)
        return;
      this.Instance.Play();
    }

    public void Stop()
    {
      if (this.Instance == null || this.Instance.IsDisposed)
        return;
      this.Instance.Stop();
    }

    public void Pause()
    {
      if (this.Instance == null || this.Instance.IsDisposed)
        return;
      this.Instance.Pause();
    }

    public void Resume()
    {
      if (this.Instance == null || this.Instance.IsDisposed)
        return;
      this.Instance.Resume();
    }

    public void Dispose()
    {
      if (this.Instance != null)
        this.Instance.Dispose();
      this.Instance = null;
    }
  }
}
