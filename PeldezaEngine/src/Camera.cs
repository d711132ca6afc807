/*
 * The 3D game camera. It is made looking at a point from a distance, turned by a yaw (about the
 * up axis) and a pitch (about the right axis): with both 0 it sits in_Distance behind the point
 * on +Z, looking down -Z (Vector3D.Forward). It holds the matrices the engine draws and culls
 * with: ViewMatrix, and projections for the world, the culling, the sky and the in-hand (HUD)
 * items; the fields of view (FieldOfViewMod is added to both); and the culling and view frustums.
 * PeldezaGame.UpdateCamMatrixs rebuilds the projections each frame; the game moves the camera by
 * setting ViewMatrix. Listener is the audio listener at the camera, taken from ViewMatrix each time
 * it is asked for.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Graphics;
using Peldeza.MathHelpers;

namespace Peldeza.Engine
{
    public class Camera
    {
        /// <summary>
        /// The render distance the projections are first made for (PeldezaGame starts with 250).
        /// </summary>
        private const float StartRenderDistance = 250f;

        // Fields, not properties: they are passed by ref to the drawing code.
        public Matrix ViewMatrix;
        public Matrix ProjectionMatrix;
        public Matrix CullingProjectionMatrix;
        public Matrix SkyProjectionMatrix;
        public Matrix InHandProjectionMatrix;

        /// <summary>
        /// Field of view of the world, in radians.
        /// </summary>
        public float WorldFieldOfView = (float)Math.PI * 70f / 180f;

        /// <summary>
        /// Field of view of the in-hand items, in radians.
        /// </summary>
        public float HudFieldOfView = (float)Math.PI * .425f;

        /// <summary>
        /// Added to both fields of view (e.g. to zoom), in radians.
        /// </summary>
        public float FieldOfViewMod;

        public BoundingFrustum2p0 CullingFrustumLogic;
        public BoundingFrustum2p0 CullingFrustumRender;
        public BoundingFrustum2p0 ViewFrustum;

        private readonly AudioListener listener = new AudioListener();

        /// <param name="in_Target">The point the camera looks at.</param>
        /// <param name="in_Distance">How far the camera is from that point.</param>
        /// <param name="in_Yaw">Turn about the up axis, in radians.</param>
        /// <param name="in_Pitch">Turn about the right axis, in radians.</param>
        /// <param name="in_Device">Gives the aspect ratio of the first projections.</param>
        public Camera(Vector3D in_Target, float in_Distance, float in_Yaw, float in_Pitch, GraphicsDevice in_Device)
        {
            Quaternion Rotation = Quaternion.CreateFromYawPitchRoll(in_Yaw, in_Pitch, 0f);
            Vector3D Eye = in_Target + Vector3D.Transform(new Vector3D(0, 0, in_Distance), Rotation);
            Vector3 Up = Vector3.Transform(Vector3.Up, Rotation);

            this.ViewMatrix = Matrix.CreateLookAt(Eye.ToVector3(), in_Target.ToVector3(), Up);

            // The same projections as PeldezaGame.UpdateCamMatrixs makes, until it first runs.
            float AspectRatio = in_Device.Viewport.AspectRatio;
            float FarPlane = StartRenderDistance * 1.5f;

            this.ProjectionMatrix = Matrix.CreatePerspectiveFieldOfView(
                this.WorldFieldOfView + this.FieldOfViewMod, AspectRatio, .1f, FarPlane);
            this.CullingProjectionMatrix = Matrix.CreatePerspectiveFieldOfView(
                this.WorldFieldOfView + this.FieldOfViewMod, AspectRatio, .5f, FarPlane);
            this.SkyProjectionMatrix = Matrix.CreatePerspectiveFieldOfView(
                this.WorldFieldOfView + this.FieldOfViewMod, AspectRatio, 1f, 2048);
            this.InHandProjectionMatrix = Matrix.CreatePerspectiveFieldOfView(
                this.HudFieldOfView + this.FieldOfViewMod, AspectRatio, 0.01f, 50);
        }

        /// <summary>
        /// The audio listener, placed and turned as the camera is in ViewMatrix.
        /// </summary>
        public AudioListener Listener
        {
            get
            {
                Matrix World = Matrix.Invert(this.ViewMatrix);
                this.listener.Position = World.Translation;
                this.listener.Forward = World.Forward;
                this.listener.Up = World.Up;
                return this.listener;
            }
        }
    }
}
