/*
 * Read-only position, orientation and velocity vectors of a sound source, declared outside any
 * namespace.
 */
using Microsoft.Xna.Framework;

public interface IAudioEmitter
{
    Vector3 Position { get; }
    Vector3 Forward { get; }
    Vector3 Up { get; }
    Vector3 LinearVelocity { get; }
}
