/*
 * A sound source fixed in place: its position is set once at construction, it always reports an
 * upward orientation and zero velocity, and nothing about it changes over time.
 */
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework;

public class StaticAudioEmitter : IAudioEmitter, Peldeza.Parallels.IPoolable
{
    internal Vector3 _position;

    public StaticAudioEmitter(Vector3 Pos)
    {
        this._position = Pos;
    }
    public StaticAudioEmitter()
    {
    }

    public Vector3 Position
    {
        get
        {
            return _position;
        }
    }

    #region IAudioEmitter Members

    public Vector3 Forward
    {
        get
        {
            return Vector3.Up;
        }
    }

    public Vector3 Up
    {
        get
        {
            return Vector3.Up;
        }
    }

    public Vector3 LinearVelocity
    {
        get
        {
            return Vector3.Zero;
        }
    }

    #endregion

    public SoundEffectInstance Sound;

    /// <summary>
    /// Does nothing, so a pooled emitter keeps its position and Sound between uses.
    /// </summary>
    public void Reset()
    {
    }
}
