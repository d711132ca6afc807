/*
 * Keeps a shared list of debug spheres and draws each one with a single loaded model, lit by the
 * ball's own color and the sky dome's light. Callers add balls with an integer ID and later move
 * them by that ID, reaching the list through the GET instance. LoadContent must run before Render,
 * because Render walks the model's meshes.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using System.Collections.Generic;

/// <summary>
/// This allows us to quickly render spheres to test things.
/// It is not the fastest, but works wonders for debugging
/// </summary>
/// 

namespace Peldeza.Engine
{
    /// <summary>
    /// A plain value type. MoveDebugBall replaces whole entries instead of editing fields, because
    /// reading a struct out of a list gives a copy.
    /// </summary>
    public struct DebugBall
    {
        public Vector3 Color;
        /// <summary>
        /// This is the key MoveDebugBall searches for. Nothing stops two balls from sharing an ID.
        /// </summary>
        public int ID;
        public Vector3 Position;
        public Quaternion Rotation;
        public Vector3 Scale;

        public DebugBall(Vector3 in_Position, Quaternion in_Rotation, Vector3 in_Color, Vector3 in_Scale, int in_ID)
        {
            Position = in_Position;
            Color = in_Color;
            Scale = in_Scale;
            ID = in_ID;
            Rotation = in_Rotation;
        }
    }

    public class BallManager
    {
        public static readonly BallManager GET = new BallManager();

        private Model DebugBallModel;

        public List<DebugBall> Balls = new List<DebugBall>();

        public BallManager()
        {
        }

        public void LoadContent()
        {
            DebugBallModel = g_ContentLoader.GameContent.Load<Model>(@"Models\DebugBall");
        }

        public void Render()
        {
            foreach (DebugBall Ball in Balls)
            {
                foreach (ModelMesh mesh in DebugBallModel.Meshes)
                {
                    foreach (BasicEffect effect in mesh.Effects)
                    {
                        effect.View = PeldezaGame.GameCamera.ViewMatrix;
                        effect.Projection = PeldezaGame.GameCamera.ProjectionMatrix;
                        // With XNA row vectors the ball is rotated, then scaled, then translated,
                        // so a non-uniform Scale stretches along world axes after the rotation.
                        // For example, Scale (2,1,1) at Position (0,5,0) doubles the width and
                        // then lifts the ball by 5.
                        effect.World = Matrix.CreateFromQuaternion(Ball.Rotation) * Matrix.CreateScale(Ball.Scale) * Matrix.CreateTranslation(Ball.Position);
                        // The ball's Color tints the directional light, while the material diffuse
                        // comes from the sky dome brightness.
                        effect.DirectionalLight0.DiffuseColor = Ball.Color;
                        effect.DirectionalLight0.Enabled = true;
                        effect.LightingEnabled = true;

                        effect.SpecularPower = 0f;
                        effect.PreferPerPixelLighting = false;

                        effect.DiffuseColor = SkyDome.GET.TerrainBrightnessV3WithMin;
                        effect.DirectionalLight0.Direction = SkyDome.GET.SunLightDirection;
                    }
                    // Each mesh is drawn once per ball, after every one of its effects has been
                    // set up for that ball.
                    mesh.Draw();
                }
            }
        }

        public void AddDebugBall(Vector3 in_Position, Vector3 in_Color, Vector3 in_Scale, int in_ID)
        {
            Balls.Add(new DebugBall(in_Position, Quaternion.Identity, in_Color, in_Scale, in_ID));
        }

        public bool MoveDebugBall(int in_ID, Vector3 in_Position)
        {
            for (int i = 0; i < Balls.Count; i++)
            {
                if (Balls[i].ID == in_ID)
                {
                    // Only the first ball with a matching ID is moved, and this overload resets
                    // its Rotation to identity. It returns false when no ball matches.
                    Balls[i] = new DebugBall(in_Position, Quaternion.Identity, Balls[i].Color, Balls[i].Scale, Balls[i].ID);
                    return true;
                }
            }
            return false;
        }

        public bool MoveDebugBall(int in_ID, Vector3 in_Position, Quaternion in_Rotation)
        {
            for (int i = 0; i < Balls.Count; i++)
            {
                if (Balls[i].ID == in_ID)
                {
                    // This works like the overload above, except that the given rotation is stored
                    // instead of identity.
                    Balls[i] = new DebugBall(in_Position, in_Rotation, Balls[i].Color, Balls[i].Scale, Balls[i].ID);
                    return true;
                }
            }
            return false;
        }
    }
}
