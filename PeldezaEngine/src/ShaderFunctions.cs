/*
 * Draws sprites through custom effects and assigns one effect to every part of a model. Each
 * render method opens its own SpriteBatch in Immediate mode, applies the first pass of the
 * effect's current technique, draws once and ends the batch, so calls never share a batch.
 * ShaderParam is a tagged value whose Type tells RenderSpriteWithShader which field to send to the
 * effect parameter with the same name. Some overloads bind extra textures into device sampler
 * slots 1 and 2 for the shader to sample alongside the sprite texture.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace Peldeza.Engine
{
    /// <summary>
    /// Exactly one value field is meaningful per instance, chosen by Type; each constructor sets
    /// that field and zeroes or nulls the others.
    /// </summary>
    public struct ShaderParam
    {
        public ShaderParam(string in_Name, float in_FloatValue)
        {
            Name = in_Name;
            TexValue = null;
            FloatValue = in_FloatValue;
            Vector2Value = Vector2.Zero;
            Type = ShaderParamType.FLOAT;
        }
        public ShaderParam(string in_Name, Vector2 in_Vector2Value)
        {
            Name = in_Name;
            TexValue = null;
            FloatValue = 0f;
            Vector2Value = in_Vector2Value;
            Type = ShaderParamType.VECTOR2;
        }
        public ShaderParam(string in_Name, Texture2D in_TexValue)
        {
            Name = in_Name;
            TexValue = in_TexValue;
            FloatValue = 0f;
            Vector2Value = Vector2.Zero;
            Type = ShaderParamType.TEXTURE;
        }

        public string Name;
        public float FloatValue;
        public Vector2 Vector2Value;
        public Texture2D TexValue;
        public ShaderParamType Type;
    }


    public static class ShaderFunctions
    {
        public static void RemapModel(Model model, Effect effect)
        {
            // When we load a model, the program which references it will be using the 
            // default effects, we need to replace those effects with our own
            for (int i = 0; i < model.Meshes.Count; i++)
            {
                for (int j = 0; j < model.Meshes[i].MeshParts.Count; j++)
                {
                    // Every mesh part shares the same Effect instance, so a parameter set on it
                    // affects the whole model.
                    model.Meshes[i].MeshParts[j].Effect = effect;
                }
            }
        }
        public static void RenderSpriteWithShader(Effect in_Effect, Texture2D in_Texture2D)
        {
            // Immediate sort mode makes SpriteBatch set its states at Begin and draw at each Draw
            // call, so the pass applied afterwards is active for that draw.
            g_Camera2D.SpriteBatch.Begin(SpriteSortMode.Immediate, BlendState.AlphaBlend);
            in_Effect.CurrentTechnique.Passes[0].Apply();
            // Stretches the texture over the settings' full-screen rectangle.
            g_Camera2D.SpriteBatch.Draw(in_Texture2D, g_EngineSettings.GET.BB_FullScreenRect, Color.White);
            g_Camera2D.SpriteBatch.End();
        }
        public static void RenderSpriteWithShader(Effect in_Effect, Rectangle in_Rectangle, Texture2D in_Texture2D)
        {
            g_Camera2D.SpriteBatch.Begin(SpriteSortMode.Immediate, BlendState.AlphaBlend);
            in_Effect.CurrentTechnique.Passes[0].Apply();
            g_Camera2D.SpriteBatch.Draw(in_Texture2D, in_Rectangle, Color.White);
            g_Camera2D.SpriteBatch.End();
        }
        public static void RenderSpriteWithoutShader(Rectangle in_Rectangle, Texture2D in_Texture2D)
        {
            // A failed Begin throws to the caller; End runs after the try block, so it still runs
            // when Draw throws, and that exception is discarded and nothing is drawn.
            g_Camera2D.SpriteBatch.Begin(SpriteSortMode.Immediate, BlendState.AlphaBlend, SamplerState.PointClamp, null, null);
            try
            {
                g_Camera2D.SpriteBatch.Draw(in_Texture2D, in_Rectangle, Color.White);
            }
            catch
            {
                // Note: i swear it does this sometimes, so catch it and we'll get em' later
            }
            g_Camera2D.SpriteBatch.End();
        }
        public static void RenderSpriteWithoutShader(Rectangle in_Rectangle, Texture2D in_Texture2D, Color in_Color)
        {
            // NonPremultiplied blending treats the tint's alpha as straight alpha.
            g_Camera2D.SpriteBatch.Begin(SpriteSortMode.Immediate, BlendState.NonPremultiplied);
            g_Camera2D.SpriteBatch.Draw(in_Texture2D, in_Rectangle, in_Color);
            g_Camera2D.SpriteBatch.End();
        }
        public static void RenderSpriteWithShader(Effect in_Effect, Vector2 in_Position, Texture2D in_Texture2D, Color in_Color)
        {
            g_Camera2D.SpriteBatch.Begin(SpriteSortMode.Immediate, BlendState.AlphaBlend);
            in_Effect.CurrentTechnique.Passes[0].Apply();
            // Draws at this position at the texture's own size, tinted by in_Color.
            g_Camera2D.SpriteBatch.Draw(in_Texture2D, in_Position, in_Color);
            g_Camera2D.SpriteBatch.End();
        }
        public static void RenderSpriteWithShader(Effect in_Effect, Rectangle in_Rectangle, Texture2D in_Texture2D, Color in_Color, ShaderParam[] in_Params)
        {
            g_Camera2D.SpriteBatch.Begin(SpriteSortMode.Immediate, BlendState.AlphaBlend);
            in_Effect.CurrentTechnique.Passes[0].Apply();

            // A null array skips parameter setting; an empty array does nothing.
            if (in_Params != null)
            {
                for (int j = 0; j < in_Params.Length; j++)
                {
                    if (in_Params[j].Type == ShaderParamType.FLOAT)
                    {
                        // The name is looked up in the effect's Parameters; a name the effect
                        // lacks yields null, so SetValue would throw here.
                        in_Effect.Parameters[in_Params[j].Name].SetValue(in_Params[j].FloatValue);
                    }
                    else if (in_Params[j].Type == ShaderParamType.VECTOR2)
                    {
                        in_Effect.Parameters[in_Params[j].Name].SetValue(in_Params[j].Vector2Value);
                    }
                    else if (in_Params[j].Type == ShaderParamType.TEXTURE)
                    {
                        in_Effect.Parameters[in_Params[j].Name].SetValue(in_Params[j].TexValue);
                    }
                }
                // Applied again so the values just set are the ones the draw uses.
                in_Effect.CurrentTechnique.Passes[0].Apply();
            }

            g_Camera2D.SpriteBatch.Draw(in_Texture2D, in_Rectangle, in_Color);
            g_Camera2D.SpriteBatch.End();
        }
        public static void RenderSpriteWithShader(Effect in_Effect, Rectangle in_Rectangle, Texture2D in_Texture2D, Texture2D in_SecondTexture2D, Color in_Color, ShaderParam[] in_Params)
        {
            g_Camera2D.SpriteBatch.Begin(SpriteSortMode.Immediate, BlendState.AlphaBlend);
            in_Effect.CurrentTechnique.Passes[0].Apply();

            if (in_Params != null)
            {
                for (int j = 0; j < in_Params.Length; j++)
                {
                    // Same type dispatch as the single-texture overload.
                    if (in_Params[j].Type == ShaderParamType.FLOAT)
                    {
                        in_Effect.Parameters[in_Params[j].Name].SetValue(in_Params[j].FloatValue);
                    }
                    else if (in_Params[j].Type == ShaderParamType.VECTOR2)
                    {
                        in_Effect.Parameters[in_Params[j].Name].SetValue(in_Params[j].Vector2Value);
                    }
                    else if (in_Params[j].Type == ShaderParamType.TEXTURE)
                    {
                        in_Effect.Parameters[in_Params[j].Name].SetValue(in_Params[j].TexValue);
                    }
                }
                in_Effect.CurrentTechnique.Passes[0].Apply();
            }

            // The sprite texture goes into slot 0 and the second texture into slot 1, where the
            // shader can sample it when the sprite is drawn.
            g_Camera2D.Device.Textures[0] = in_Texture2D;
            g_Camera2D.Device.Textures[1] = in_SecondTexture2D;

            g_Camera2D.SpriteBatch.Draw(in_Texture2D, in_Rectangle, in_Color);

            g_Camera2D.SpriteBatch.End();
        }

        public static void RenderSpriteWithShader(Effect in_Effect, Rectangle in_Rectangle, Texture2D in_Texture2D, Color in_Color)
        {
            g_Camera2D.SpriteBatch.Begin(SpriteSortMode.Immediate, BlendState.AlphaBlend);
            in_Effect.CurrentTechnique.Passes[0].Apply();
            g_Camera2D.SpriteBatch.Draw(in_Texture2D, in_Rectangle, in_Color);
            g_Camera2D.SpriteBatch.End();
        }
        public static void RenderSpriteWithShader(Effect in_Effect, Rectangle in_Rectangle, Texture2D in_Texture2D, Texture2D in_SecondTexture2D, SamplerState in_SampleState)
        {
            // The caller's sampler state replaces SpriteBatch's default for this one batch.
            g_Camera2D.SpriteBatch.Begin(SpriteSortMode.Immediate, BlendState.AlphaBlend, in_SampleState, null, null);
            in_Effect.CurrentTechnique.Passes[0].Apply();

            g_Camera2D.Device.Textures[0] = in_Texture2D;
            g_Camera2D.Device.Textures[1] = in_SecondTexture2D;

            g_Camera2D.SpriteBatch.Draw(in_Texture2D, in_Rectangle, Color.White);
            g_Camera2D.SpriteBatch.End();
        }
        public static void RenderSpriteWithShader(Effect in_Effect, Rectangle in_Rectangle, Texture2D in_Texture2D, Texture2D in_SecondTexture2D)
        {
            g_Camera2D.SpriteBatch.Begin(SpriteSortMode.Immediate, BlendState.AlphaBlend);
            in_Effect.CurrentTechnique.Passes[0].Apply();

            // Both textures are bound before Draw, so slot 1 holds the second texture when the
            // sprite is drawn.
            g_Camera2D.Device.Textures[0] = in_Texture2D;
            g_Camera2D.Device.Textures[1] = in_SecondTexture2D;

            g_Camera2D.SpriteBatch.Draw(in_Texture2D, in_Rectangle, Color.White);
            g_Camera2D.SpriteBatch.End();
        }
        public static void RenderSpriteWithShader(Effect in_Effect, Rectangle in_Rectangle, Texture2D in_Texture2D, Texture2D in_SecondTexture2D, Texture2D in_ThirdTexture2D, BlendState in_BlendMode)
        {
            // The caller picks the blend state; only slots 1 and 2 are set by hand because Draw
            // supplies the sprite texture itself.
            g_Camera2D.SpriteBatch.Begin(SpriteSortMode.Immediate, in_BlendMode);
            in_Effect.CurrentTechnique.Passes[0].Apply();

            g_Camera2D.Device.Textures[1] = in_SecondTexture2D;
            g_Camera2D.Device.Textures[2] = in_ThirdTexture2D;

            g_Camera2D.SpriteBatch.Draw(in_Texture2D, in_Rectangle, Color.White);

            g_Camera2D.SpriteBatch.End();
        }
    }
}
