/*
 * Wraps a cloud shader, looking up its named parameters and exposing them as properties, and
 * multiplies world, view and projection into one uploaded matrix. The effect is built either from
 * raw bytes or from the ShaderWatcher cache by name. Update fetches the cached effect again and
 * rebinds the parameters. View and Projection should be set before World, because World reads
 * their stored values at the moment it is assigned.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;


namespace Peldeza.Engine
{
    public class CloudPeldezaEffect : IDisposable
    {
        public string EffectFileName = "CloudEffect";
        EffectParameter _DiffuseColor;
        EffectParameter _DiffuseTexture;
        public Effect _Effect;
        EffectParameter _FadeDistance;
        EffectParameter _WorldViewProj;
        /// <summary>
        /// These start as all-zero matrices rather than identity, so assigning World before View
        /// and Projection uploads a zero matrix.
        /// </summary>
        Matrix _projection = new Matrix();
        Matrix _view = new Matrix();
        Matrix _worldView = new Matrix();
        public CloudPeldezaEffect(byte[] in_Data) { _Effect = new Effect(g_Camera2D.Device, in_Data); InitializeEffect(); }
        public CloudPeldezaEffect() {
            ShaderWatcher.LoadEffect(EffectFileName);
            _Effect = ShaderWatcher.GameEffects[EffectFileName];
            InitializeEffect(); }
        public void Dispose() { _Effect.Dispose(); }
        /// <summary>
        /// Parameter handles belong to the current _Effect, so this must run again whenever _Effect
        /// is replaced.
        /// </summary>
        public void InitializeEffect()
        {
            _WorldViewProj = _Effect.Parameters["WorldViewProj"];
            _DiffuseColor = _Effect.Parameters["DiffuseColor"];
            _FadeDistance = _Effect.Parameters["FadeDistance"];
            _DiffuseTexture = _Effect.Parameters["DiffuseTexture"];
        }
        public void Apply() { _Effect.Techniques[0].Passes[0].Apply(); }
        public void Update()
        {
            // Picks up whatever effect the cache now holds under the same name, so a reloaded
            // shader is used.
            _Effect = ShaderWatcher.GameEffects[EffectFileName];
            InitializeEffect();
        }

        public Vector4 FadeDistance
        {
            get { return _FadeDistance.GetValueVector4(); }
            set { _FadeDistance.SetValue(value); }
        }

        public Vector4 Color
        {
            get { return _DiffuseColor.GetValueVector4(); }
            set { _DiffuseColor.SetValue(value); }
        }

        public Matrix World
        {
            // World is write-only: it uploads World*View*Projection at assignment, so later View
            // or Projection changes need World set again.
            set
            {
                Matrix.Multiply(ref value, ref _view, out _worldView);
                Matrix worldViewProj;
                Matrix.Multiply(ref _worldView, ref _projection, out worldViewProj);
                _WorldViewProj.SetValue(worldViewProj);
            }
        }


        public Matrix View
        {
            get { return _view; }
            set { _view = value; }
        }

        public Matrix Projection
        {
            get { return _projection; }
            set { _projection = value; }
        }
    }
}
