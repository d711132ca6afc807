/*
 * Static extension methods for XNA-style math, rectangle, string-splitting, collision and
 * serialization work, called with instance syntax on the values they act on. Its biggest group
 * pairs writers and readers for a binary format through BinaryWriter/BinaryReader and a
 * line-per-value text format through StreamWriter/StreamReader. Composite values are written field
 * by field by calling the scalar overloads, so a file is just a flat sequence of scalars with no
 * tags or counts. A reader therefore has to request exactly the same types in exactly the same
 * order the writer used. No state is shared between calls; every method works only on its
 * arguments.
 */
using System;
using System.Collections.Generic;
using Peldeza.MathHelpers;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Graphics.PackedVector;
using Microsoft.Xna.Framework.Input;
using System.IO;
using System.Globalization;

namespace Peldeza.Helpers {
    public static class MyExtensions {

        /// <summary>
        /// True when any bit of matchTo is also set in input, so for a multi-bit mask it means
        /// "any", not "all": input 0b0110 with matchTo 0b0011 gives true. A matchTo of 0 always
        /// gives false.
        /// </summary>
        public static bool IsSet(this byte input, byte matchTo) {
            return ((input & matchTo) != 0);
        }

        #region Colors
        /// <summary>
        /// The result is a grey whose three channels all equal Amount; the receiver's own channels
        /// do not enter the result, and the alpha comes from the three-float Color constructor.
        /// </summary>
        public static Color ColorByFloat(this Color in_Color, float Amount) {
            return new Color(Amount, Amount, Amount);
        }
        #endregion

        #region collision
        /// <summary>
        /// Picks the box corner furthest along v, one axis at a time: a non-negative component
        /// takes Max and a negative one takes Min. For example, v = (1, -2, 0) gives (Max.X, Min.Y,
        /// Max.Z); a zero component counts as positive.
        /// </summary>
        public static void SupportMappings(this BoundingBox THIS, ref Vector3 v, out Vector3 result) {
            result = Vector3.Zero;
            result.X = (v.X >= 0.0) ? THIS.Max.X : THIS.Min.X;
            result.Y = (v.Y >= 0.0) ? THIS.Max.Y : THIS.Min.Y;
            result.Z = (v.Z >= 0.0) ? THIS.Max.Z : THIS.Min.Z;
        }
        /// <summary>
        /// Returns the point on the sphere's surface in direction v by scaling v to the radius and
        /// adding the centre. v must be non-zero because its length is the divisor.
        /// </summary>
        public static void SupportMappings(this BoundingSphere THIS, ref Vector3 v, out Vector3 result) {
            result = Vector3.Zero;
            // With Radius 2 and v = (0, 4, 0), scale is 0.5, so the result is Center + (0, 2, 0).
            float scale = THIS.Radius / v.Length();
            result.X = THIS.Center.X + v.X * scale;
            result.Y = THIS.Center.Y + v.Y * scale;
            result.Z = THIS.Center.Z + v.Z * scale;
        }
        #endregion collision
        #region MathHelpers
        /// <summary>
        /// Half the texture size in pixels, kept as floats so odd sizes give .5 values; this suits
        /// the origin argument of a sprite draw call.
        /// </summary>
        public static Vector2 Center(this Texture2D in_Texture2D) {
            return new Vector2(in_Texture2D.Width / 2f, in_Texture2D.Height / 2f);
        }
        /// <summary>
        /// Copies the viewport's position and size into integer rectangle form; this is the screen
        /// area the viewport covers.
        /// </summary>
        public static Rectangle ToRectangle(this Viewport vp) {
            return new Rectangle(vp.X, vp.Y, vp.Width, vp.Height);
        }
        /// <summary>
        /// The centre relative to the viewport's own origin; the viewport's X and Y offset is not
        /// added.
        /// </summary>
        public static Vector2 GetCenter(this Viewport viewPort) {
            return new Vector2(viewPort.Width / 2f, viewPort.Height / 2f);
        }
        public static Vector2 ToVector2(this Point v) {
            return new Vector2(v.X, v.Y);
        }
        /// <summary>
        /// Puts the 2D vector on the ground plane: its Y becomes the 3D Z and the height becomes Y.
        /// The overload below is the same but takes the height as an argument.
        /// </summary>
        public static Vector3 ToVector3XZ(this Vector2 v) {
            return new Vector3(v.X, 0f, v.Y);
        }
        public static Vector3 ToVector3XZ(this Vector2 v, float Height) {
            return new Vector3(v.X, Height, v.Y);
        }
        /// <summary>
        /// Appends each '\n'-separated segment of in_Text to Lines; Lines is not cleared first, and
        /// a null or empty string adds nothing. Tracing "ab\ncd": the first pass collects 'a','b',
        /// stops at index 2, adds "ab" and jumps to 3; the second collects 'c','d', runs off the
        /// end and adds "cd". A trailing '\n' adds no final empty line, but "a\n\nb" yields "a",
        /// "", "b". A '\r' before the '\n' stays in the line.
        /// </summary>
        public static void SplitLines(this string in_Text, List<string> Lines) {
            if (in_Text == null) { return; }
            for (int i = 0; i < in_Text.Length;) {
                int j = i;
                List<char> text = new List<char>();
                // The character is tested before j moves, and the break after the increment stops
                // j from reading past the end on the last line.
                while (in_Text[j] != '\n') {
                    text.Add(in_Text[j]);
                    j++;
                    if (j >= in_Text.Length) { break; }
                }
                string line = new string(text.ToArray());
                Lines.Add(line);
                i = j + 1;
            }
        }
        /// <summary>
        /// Like SplitLines but splits on '\r' and then drops one leading '\n' from each piece, so
        /// "ab\r\ncd" yields "ab" and "cd". Text that uses only '\n' line endings is not split at
        /// all.
        /// </summary>
        public static void SplitLinesFromWeb(this string in_Text, List<string> Lines) {
            if (in_Text == null) { return; }
            for (int i = 0; i < in_Text.Length;) {
                int j = i;
                List<char> text = new List<char>();
                while (in_Text[j] != '\r') {
                    text.Add(in_Text[j]);
                    j++;
                    if (j >= in_Text.Length) { break; }
                }
                string line = new string(text.ToArray());
                if (line.Length > 0 && line[0] == '\n')
                    line = line.Remove(0, 1);
                Lines.Add(line);
                i = j + 1;
            }
        }

        public static Rectangle GetSourceRectangle(this Texture2D entity) {
            return new Rectangle(0, 0, entity.Width, entity.Height);
        }
        public static Vector2 GetSize(this Texture2D texture) {
            return new Vector2(texture.Width, texture.Height);
        }

        /// <summary>
        /// Keeps the size and moves the rectangle so its centre sits at (x, y), using integer
        /// division: a width of 5 centred at x = 10 gives X = 8.
        /// </summary>
        public static Rectangle CenterRectangle(this Rectangle r, int x, int y) {
            return new Rectangle(x - r.Width / 2, y - r.Height / 2, r.Width, r.Height);
        }
        public static Point GetSizeAsPoint(this Rectangle r) {
            return new Point(r.Width, r.Height);
        }
        public static Vector2 GetSizeAsVector2(this Rectangle r) {
            return new Vector2(r.Width, r.Height);
        }
        public static Point BottomRightAsPoint(this Rectangle r) {
            return new Point(r.Right, r.Bottom);
        }
        public static Vector2 BottomRightAsVector2(this Rectangle r) {
            return new Vector2(r.Right, r.Bottom);
        }
        /// <summary>
        /// The test is inclusive on all four edges, so a point exactly on the right or bottom edge
        /// (x == X + Width) still counts as inside.
        /// </summary>
        public static bool Contains(this Rectangle r, float x, float y) {
            return (x >= r.X && x <= r.X + r.Width) && (y >= r.Y && y <= r.Y + r.Height);
        }
        public static bool Contains(this Rectangle r, Vector2 pos) {
            return (pos.X >= r.X && pos.X <= r.X + r.Width) && (pos.Y >= r.Y && pos.Y <= r.Y + r.Height);
        }
        /// <summary>
        /// Only the four edges decide the result. Width and height come from the float differences
        /// before truncation: left 1.7 and right 5.2 give X = 1 and Width = (int)3.5 = 3.
        /// </summary>
        public static Rectangle FromLTRB(this Rectangle src, float left, float top, float right, float bottom) {
            return new Rectangle((int)left, (int)top, (int)(right - left), (int)(bottom - top));
        }
        /// <summary>
        /// Applies a yaw turn by multiplying q on the right by the new rotation. The out and
        /// normalize overloads that follow use the same product.
        /// </summary>
        public static Quaternion Yaw(this Quaternion q, float value) {
             return q * Quaternion.CreateFromYawPitchRoll(value, 0f, 0f);
         }
         public static void Yaw(this Quaternion q, float value, out Quaternion result) {
             result = q * Quaternion.CreateFromYawPitchRoll(value, 0f, 0f);
         }
         /// <summary>
         /// Normalizing rescales the product to unit length, which stops rounding error from
         /// building up when a rotation is updated again and again.
         /// </summary>
         public static Quaternion Yaw(this Quaternion q, float value, bool normalize) {
            Quaternion result = q * Quaternion.CreateFromYawPitchRoll(value, 0f, 0f);

             if ( normalize ) {
                 result.Normalize();
             }
             return result;
         }
         public static void Yaw(this Quaternion q, float value, bool normalize, out Quaternion result) {
             result = q * Quaternion.CreateFromYawPitchRoll(value, 0f, 0f);

             if ( normalize ) {
                 result.Normalize();
             }
         }
        public static Vector4 ToVector4(this Quaternion q) {
            return new Vector4(q.X, q.Y, q.Z, q.W);
        }
        /// <summary>
        /// Compares the signed components, so a negative value never wins over a smaller positive
        /// one: (-5, 1, 2) returns 2. Ties are settled in favour of X, then Y.
        /// </summary>
        public static float GetLargestLength(this Vector3 v) {
            if ( v.X >= v.Y && v.X >= v.Z)
                return v.X;
            else if ( v.Y >= v.X && v.Y >= v.Z)
                return v.Y;
            else
                return v.Z;
        }
        /// <summary>
        /// Multiplies by the constant from PeldezaMath. ToDegrees divides by the same constant, so
        /// each reverses the other.
        /// </summary>
        public static float ToRadians(this float in_Float) {
            return (float)(in_Float * PeldezaMath.RadiansPerDegree);
        }
        public static float ToDegrees(this float in_Float) {
            return (float)(in_Float / PeldezaMath.RadiansPerDegree);
        }
        /// <summary>
        /// The value is widened to double, rounded and narrowed back. Math.Round rounds halfway
        /// cases to even, and Places must lie between 0 and 15 or it throws; because a float stores
        /// inexact values, the result may still print with more digits.
        /// </summary>
        public static float ToDecimalPlace(this float in_Float, int Places) {
            return (float)Math.Round(in_Float, Places);
        }
        public static double ToDecimalPlace(this double in_Double, int Places) {
            return Math.Round(in_Double, Places);
        }
        /// <summary>
        /// Writes one bool per line with no count in front, so the reader has to be told how many
        /// lines to read (see ReadLines).
        /// </summary>
        public static void Write(this List<bool> in_bools, StreamWriter sw) {
            for (int i = 0; i < in_bools.Count; i++)
                sw.WriteLine(in_bools[i]);
        }
        /// <summary>
        /// The quaternion should be unit length for these angle formulas to hold. In GetYaw below,
        /// a non-unit input can push the Asin argument outside [-1, 1], which gives NaN.
        /// </summary>
        public static float GetPitch(this Quaternion q) {
            float m_x = q.X,
            m_y = q.Y,
            m_z = q.Z,
            m_w = q.W;
            return (float)Math.Atan2(2f * (m_y * m_z + m_w * m_x), m_w * m_w - m_x * m_x - m_y * m_y + m_z * m_z);
        }
        public static float GetYaw(this Quaternion q) {
            float m_x = q.X,
            m_y = q.Y,
            m_z = q.Z,
            m_w = q.W;
            return (float)Math.Asin(-2f * (m_x * m_z - m_w * m_y));
        }

        public static float GetRoll(this Quaternion q) {
            float m_x = q.X,
                m_y = q.Y,
                m_z = q.Z,
                m_w = q.W;
            return (float)Math.Atan2(2f * (m_x * m_y + m_w * m_z), m_w * m_w + m_x * m_x - m_y * m_y - m_z * m_z);
        }
        /// <summary>
        /// Only value is used; the receiver exists to provide instance-style call syntax, and its
        /// own components are ignored.
        /// </summary>
        public static Quaternion SetAQuaternionFromVector4(this Quaternion q, Vector4 value) {
            return new Quaternion(value.X, value.Y, value.Z, value.W);
        }
        /// <summary>
        /// The same pattern as the Yaw group, but here the right-hand rotation is a pitch.
        /// </summary>
        public static Quaternion Pitch(this Quaternion q, float value) {

              return q * Quaternion.CreateFromYawPitchRoll(0f, value, 0f);
          }
          public static void Pitch(this Quaternion q, float value, out Quaternion result) {
              result = q * Quaternion.CreateFromYawPitchRoll(0f, value, 0f);
          }
          public static Quaternion Pitch(this Quaternion q, float value, bool normalize) {
              Quaternion result = q * Quaternion.CreateFromYawPitchRoll(0f, value, 0f);

              if ( normalize ) {
                  result.Normalize();
              }
             return result;
          }
        public static void Pitch(this Quaternion q, float value, bool normalize, out Quaternion result) {
            result = q * Quaternion.CreateFromYawPitchRoll(0f, value, 0f);

              if ( normalize ) {
                  result.Normalize();
              }
          }
        /// <summary>
        /// The same pattern again, with a roll as the right-hand rotation.
        /// </summary>
        public static Quaternion Roll(this Quaternion q, float value) {

             return q * Quaternion.CreateFromYawPitchRoll(0f, 0f, value);
         }
         public static void Roll(this Quaternion q, float value, out Quaternion result) {
             result = q * Quaternion.CreateFromYawPitchRoll(0f, 0f, value);
         }
         public static Quaternion Roll(this Quaternion q, float value, bool normalize) {
             Quaternion result = q * Quaternion.CreateFromYawPitchRoll(0f, 0f, value);

             if ( normalize ) {
                 result.Normalize();
             }
            return result;
         }
        public static void Roll(this Quaternion q, float value, bool normalize, out Quaternion result) {
            result = q * Quaternion.CreateFromYawPitchRoll(0f, 0f, value);

             if ( normalize ) {
                 result.Normalize();
             }
              
         }
        /// <summary>
        /// Merges the spheres of all meshes into one. The starting sphere has zero radius at the
        /// origin, so the merged sphere always contains the origin, and a model with no meshes
        /// returns that zero sphere.
        /// </summary>
        public static BoundingSphere BuildBoundingSphere(this Model model) {
            BoundingSphere SourceSphere = new BoundingSphere(Vector3.Zero, 0f);
            foreach ( ModelMesh mesh in model.Meshes ) { SourceSphere = BoundingSphere.CreateMerged(SourceSphere, mesh.BoundingSphere); }
            return SourceSphere;
        }
        /// <summary>
        /// Forms a look-at view matrix, then inverts it to get the camera's world transform and
        /// keeps only its rotation as a quaternion. It rebuilds the camera matrix from that
        /// rotation plus the given position and inverts it back into a view. The frustum is made
        /// from view times projection; the aspect ratio is read from the device's current viewport.
        /// </summary>
        public static BoundingFrustum BuildFrustum(this BoundingFrustum v, GraphicsDevice device, Vector3 up, float fov, float near, float far, Vector3 position, Vector3 target) {
              Matrix viewMatrix = Matrix.CreateLookAt(position, target, up);

             Quaternion q = Quaternion.CreateFromRotationMatrix(Matrix.Invert(viewMatrix));
             Matrix projMatrix = Matrix.CreatePerspectiveFieldOfView(fov, device.Viewport.AspectRatio, near, far);
             Matrix cameraMatrix = Matrix.CreateFromQuaternion(q);
             // Setting Translation after CreateFromQuaternion puts the camera at position, so the
             // second inverse gives a view matrix placed at that point.
             cameraMatrix.Translation = position;
             viewMatrix = Matrix.Invert(cameraMatrix);

             //To make frustum-Objects
             BoundingFrustum frustum = new BoundingFrustum(Matrix.Multiply(viewMatrix, projMatrix));
             return frustum;
         }
         //Falls Vector zu langsam, alternative Version
        public static BoundingFrustum BuildFrustum(this BoundingFrustum v, GraphicsDevice device, Vector3 up, float fov, float near, float far, float yaw, float pitch, float roll, float x, float y, float z, float tx, float ty, float tz) {
            
             // The camera position and target come as separate floats and are built into vectors
             // here; the rest of the steps match the vector overload above.
             Matrix viewMatrix = Matrix.CreateLookAt(new Vector3(x, y, z), new Vector3(tx, ty, tz), up);
       
             Quaternion q = Quaternion.CreateFromRotationMatrix(Matrix.Invert(viewMatrix));
             Matrix projMatrix = Matrix.CreatePerspectiveFieldOfView(fov, device.Viewport.AspectRatio, near, far);
             Matrix cameraMatrix = Matrix.CreateFromQuaternion(q);
             cameraMatrix.Translation = new Vector3(x, y, z);
             viewMatrix = Matrix.Invert(cameraMatrix);

             BoundingFrustum frustum = new BoundingFrustum(Matrix.Multiply(viewMatrix, projMatrix));
             return frustum;
         }
        #endregion
        /// <summary>
        /// Looks the service up by the type T. If nothing is registered, GetService returns null,
        /// so a reference type T comes back null and a value type T throws on the cast.
        /// </summary>
        public static T GetService<T>(this GameComponent component) {
            return (T)component.Game.Services.GetService(typeof(T));
        }
        public static T GetService<T>(this GameServiceContainer service) {
            return (T)service.GetService(typeof(T));
        }
        public static Vector2 GetPosition(this MouseState mouse) {
            return new Vector2(mouse.X, mouse.Y);
        }
        /// <summary>
        /// Pos arrives as a copy because Vector3 is a struct, so rounding it to one decimal here
        /// does not change the caller's vector.
        /// </summary>
        public static string ToLittleString(this Vector3 Pos) {
            Pos.X = (float)Math.Round(Pos.X, 1);
            Pos.Y = (float)Math.Round(Pos.Y, 1);
            Pos.Z = (float)Math.Round(Pos.Z, 1);

            return Pos.ToString();
        }
        /// <summary>
        /// Converts the quaternion to Euler angles. The general formulas are tried first, then the
        /// two pole cases override X and Z.
        /// </summary>
        public static Vector3 QuaternionToEuler(this Quaternion q) {

            Vector3 euler = new Vector3();
            euler.X = (float)Math.Atan2(2f * q.Y * q.W - 2f * q.X * q.Z, 1 - 2 * Math.Pow(q.Y, 2) - 2 * Math.Pow(q.Z, 2));
            euler.Y = (float)Math.Asin(2f * q.X * q.Y + 2f * q.Z * q.W);
            euler.Z = (float)Math.Atan2(2f * q.X * q.W - 2f * q.Y * q.Z, 1 - 2 * Math.Pow(q.X, 2) - 2 * Math.Pow(q.Z, 2));

            // When the test value is exactly +0.5 or -0.5 the rotation sits at a pole. There X is
            // taken from atan2 of q.X and q.W and Z is forced to zero.
            if ( q.X * q.Y + q.Z * q.W == 0.5 ) {
                euler.X = (float)(2 * Math.Atan2(q.X, q.W));
                euler.Z = 0;
            } else if ( q.X * q.Y + q.Z * q.W == -0.5 ) {
                euler.X = (float)(-2 * Math.Atan2(q.X, q.W));
                euler.Z = 0;
            }

            return euler;
        }
        /// <summary>
        /// Because the receiver is passed by ref, the caller's own vector is changed in place, and
        /// the call has to be made on a variable, not on a computed value.
        /// </summary>
        public static void ABS(this ref Vector3 in_Vector3) {
            in_Vector3.X = Math.Abs(in_Vector3.X);
            in_Vector3.Y = Math.Abs(in_Vector3.Y);
            in_Vector3.Z = Math.Abs(in_Vector3.Z);
        }
        #region Packer/Reader

        /// <summary>
        /// Writes four 4-byte floats in X, Y, Z, W order; Read(Vector4) must read them back in that
        /// same order.
        /// </summary>
        public static void Write(this Vector4 in_Vector4, BinaryWriter bw) {
            in_Vector4.X.Write(bw);
            in_Vector4.Y.Write(bw);
            in_Vector4.Z.Write(bw);
            in_Vector4.W.Write(bw); 
        }
        public static void Write(this Vector3 in_Vector3, BinaryWriter bw) {
            in_Vector3.X.Write(bw);
            in_Vector3.Y.Write(bw);
            in_Vector3.Z.Write(bw); 
        }
        /// <summary>
        /// Writes x, y, z through the matching scalar overloads, so the byte count depends on the
        /// declared types of those fields.
        /// </summary>
        public static void Write(this Point3 in_Vector3, BinaryWriter bw) {
            in_Vector3.x.Write(bw);
            in_Vector3.y.Write(bw);
            in_Vector3.z.Write(bw); 
        }
        public static void Write(this Vector3D in_Vector3D, BinaryWriter bw) {
            in_Vector3D.X.Write(bw);
            in_Vector3D.Y.Write(bw);
            in_Vector3D.Z.Write(bw);
        }
        public static void Write(this Vector2 in_Vector2, BinaryWriter bw) {
            in_Vector2.X.Write(bw);
            in_Vector2.Y.Write(bw);
        }
        /// <summary>
        /// A colour is stored as four floats from ToVector4, each in 0..1, taking 16 bytes;
        /// Read(Color) turns them back into byte channels.
        /// </summary>
        public static void Write(this Color in_Color, BinaryWriter bw) {
            Vector4 value = in_Color.ToVector4();
            value.Write(bw);
        }
        public static void Write(this float in_Float, BinaryWriter bw) {
            bw.Write(in_Float);
        }
        public static void Write(this string in_string, BinaryWriter bw) {
            bw.Write(in_string);
        }
        public static void Write(this byte in_Byte, BinaryWriter bw) {
            bw.Write(in_Byte);
        }
        public static void Write(this uint in_uint, BinaryWriter bw) {
            bw.Write(in_uint);
        }
        public static void Write(this sbyte in_Byte, BinaryWriter bw) {
            bw.Write(in_Byte);
        }
        public static void Write(this long in_long, BinaryWriter bw) {
            bw.Write(in_long);
        }
        public static void Write(this int in_int, BinaryWriter bw) {
            bw.Write(in_int);
        }
        public static void Write(this short in_Short, BinaryWriter bw) {
            bw.Write(in_Short);
        }
        public static void Write(this bool in_bool, BinaryWriter bw) {
            bw.Write(in_bool);
        }
        /// <summary>
        /// Packs the quaternion's components into one NormalizedByte4, a 32-bit value with one
        /// signed byte per component. This saves space but lowers precision, and components are
        /// expected to lie within [-1, 1].
        /// </summary>
        public static void Write(this Quaternion in_Quaternion, BinaryWriter bw) {
            bw.Write(new NormalizedByte4(ToVector4(in_Quaternion)).PackedValue);
        }
        public static void Write(this char in_Char, BinaryWriter bw) {
            bw.Write(in_Char);
        }
        public static void Write(this double in_Double, BinaryWriter bw) {
            bw.Write(in_Double);
        }


        #region Binary Reader Methods

        public static string Read(this string in_string, BinaryReader br) {
            return br.ReadString();
        }
        /// <summary>
        /// The receiver is a copy of the caller's struct, so the values read are only seen if the
        /// caller assigns the result, as in v = v.Read(br).
        /// </summary>
        public static Vector4 Read(this Vector4 in_Vector4, BinaryReader br) {
            in_Vector4.X = in_Vector4.X.Read(br);
            in_Vector4.Y = in_Vector4.Y.Read(br);
            in_Vector4.Z = in_Vector4.Z.Read(br);
            in_Vector4.W = in_Vector4.W.Read(br);

            return in_Vector4;
        }
        public static Vector3 Read(this Vector3 in_Vector3, BinaryReader br) {
            in_Vector3.X = in_Vector3.X.Read(br);
            in_Vector3.Y = in_Vector3.Y.Read(br);
            in_Vector3.Z = in_Vector3.Z.Read(br);

            return in_Vector3;
        }
        public static Point3 Read(this Point3 in_Vector3, BinaryReader br) {
            // C# evaluates arguments left to right, so x, y and z are read from the stream in the
            // order Write(Point3) put them there.
            return new Point3(in_Vector3.x.Read(br), in_Vector3.y.Read(br), in_Vector3.z.Read(br));
        }
        public static Vector3D Read(this Vector3D in_Vector3D, BinaryReader br) {
            in_Vector3D.X = in_Vector3D.X.Read(br);
            in_Vector3D.Y = in_Vector3D.Y.Read(br);
            in_Vector3D.Z = in_Vector3D.Z.Read(br);

            return in_Vector3D;
        }
        public static Vector2 Read(this Vector2 in_Vector2, BinaryReader br) {
            in_Vector2.X = in_Vector2.X.Read(br);
            in_Vector2.Y = in_Vector2.Y.Read(br);

            return in_Vector2;
        }
        /// <summary>
        /// Reads the four floats into a fresh vector, then builds the colour from it.
        /// </summary>
        public static Color Read(this Color in_Color, BinaryReader br) {
            Vector4 value = Vector4.Zero;
            value = value.Read(br);
            return new Color(value);
        }
        /// <summary>
        /// Reverses Write(Quaternion): it loads the 32-bit packed value and unpacks it into a
        /// Vector4. What comes back is the quantized quaternion, not the exact one that was
        /// written.
        /// </summary>
        public static Quaternion Read(this Quaternion in_Quaternion, BinaryReader br) {
            NormalizedByte4 normVector = new NormalizedByte4();
            normVector.PackedValue = br.ReadUInt32();

            in_Quaternion=in_Quaternion.SetAQuaternionFromVector4(normVector.ToVector4());

            return in_Quaternion;
        }
        public static bool Read(this bool in_bool, BinaryReader br) {
            return Convert.ToBoolean(br.Read(), CultureInfo.InvariantCulture);
        }
        public static float Read(this float in_Float, BinaryReader br) {
            return br.ReadSingle();
        }
        public static long Read(this long in_long, BinaryReader br) {
            return br.ReadInt64();
        }
        public static int Read(this int in_int, BinaryReader br) {
            return br.ReadInt32();
        }
        public static uint Read(this uint in_uint, BinaryReader br) {
            return br.ReadUInt32();
        }
        public static double Read(this double in_Double, BinaryReader br) {
            return br.ReadDouble();
        }
        public static byte Read(this byte in_Byte, BinaryReader br) {
            return br.ReadByte();
        }
        public static sbyte Read(this sbyte in_Byte, BinaryReader br) {
            return br.ReadSByte();
        }
        public static short Read(this short in_Short, BinaryReader br) {
            return br.ReadInt16();
        }
        public static char Read(this char in_Char, BinaryReader br) {
            return br.ReadChar();
        }
        #endregion
        #endregion

      
        #region String Writer Methods

        #region StreamWriter Read/Write
        /// <summary>
        /// The text format puts each component on its own line in X, Y, Z, W order.
        /// ReadLine(Vector4) takes them back in that order.
        /// </summary>
        public static void WriteLine(this Vector4 in_Vector4, StreamWriter sw) {
            in_Vector4.X.WriteLine(sw);
            in_Vector4.Y.WriteLine(sw);
            in_Vector4.Z.WriteLine(sw);
            in_Vector4.W.WriteLine(sw);
        }
        public static void WriteLine(this Vector3 in_Vector3, StreamWriter sw) {
            in_Vector3.X.WriteLine(sw);
            in_Vector3.Y.WriteLine(sw);
            in_Vector3.Z.WriteLine(sw);
        }
        public static void WriteLine(this Point3 in_Vector3, StreamWriter sw) {
            in_Vector3.x.WriteLine(sw);
            in_Vector3.y.WriteLine(sw);
            in_Vector3.z.WriteLine(sw);
        }
        public static void WriteLine(this Vector3D in_Vector3D, StreamWriter sw) {
            in_Vector3D.X.WriteLine(sw);
            in_Vector3D.Y.WriteLine(sw);
            in_Vector3D.Z.WriteLine(sw);
        }
        public static void WriteLine(this Vector2 in_Vector2, StreamWriter sw) {
            in_Vector2.X.WriteLine(sw);
            in_Vector2.Y.WriteLine(sw);
        }
        public static void WriteLine(this Color in_Color, StreamWriter sw) {
            Vector4 value = in_Color.ToVector4();
            value.WriteLine(sw);
        }
        /// <summary>
        /// The invariant culture always writes '.' as the decimal separator, whatever the machine's
        /// locale, so ReadLine(float) can parse the text.
        /// </summary>
        public static void WriteLine(this float in_Float, StreamWriter sw) {
            sw.WriteLine(in_Float.ToString(CultureInfo.InvariantCulture));
        }
        public static void WriteLine(this string in_string, StreamWriter sw) {
            sw.WriteLine(in_string);
        }
        public static void WriteLine(this byte in_Byte, StreamWriter sw) {
            sw.WriteLine(in_Byte.ToString(CultureInfo.InvariantCulture));
        }
        public static void WriteLine(this short in_Short, StreamWriter sw) {
            sw.WriteLine(in_Short.ToString(CultureInfo.InvariantCulture));
        }
        public static void WriteLine(this long in_long, StreamWriter sw) {
            sw.WriteLine(in_long.ToString(CultureInfo.InvariantCulture));
        }
        public static void WriteLine(this int in_int, StreamWriter sw) {
            sw.WriteLine(in_int.ToString(CultureInfo.InvariantCulture));
        }
        public static void WriteLine(this uint in_uint, StreamWriter sw) {
            sw.WriteLine(in_uint.ToString(CultureInfo.InvariantCulture));
        }
        public static void WriteLine(this bool in_bool, StreamWriter sw) {
            sw.WriteLine(in_bool.ToString());
        }
        /// <summary>
        /// The line holds the decimal form of the packed 32-bit value, which is what
        /// ReadLine(Quaternion) parses.
        /// </summary>
        public static void WriteLine(this Quaternion in_Quaternion, StreamWriter sw) {
            sw.WriteLine(new NormalizedByte4(ToVector4(in_Quaternion)).PackedValue);
        }
        public static void WriteLine(this char in_Char, StreamWriter sw) {
            sw.WriteLine(in_Char.ToString());
        }
        public static void WriteLine(this double in_Double, StreamWriter sw) {
            sw.WriteLine(in_Double.ToString(CultureInfo.InvariantCulture));
        }
        #endregion

        #endregion
        public static Vector3D ToVector3D(this Vector3 in_Vector3) {
            return new Vector3D(in_Vector3.X, in_Vector3.Y, in_Vector3.Z);
        }
        public static Vector3D ToVector3D(this Point in_Point) {
            // Maps the 2D point onto the ground plane: Point.Y becomes the 3D Z and the 3D Y is 0.
            // ToVector3 below does the same mapping.
            return new Vector3D(in_Point.X, 0, in_Point.Y);
        }
        public static Vector3 ToVector3(this Point in_Point) {
            return new Vector3(in_Point.X, 0, in_Point.Y);
        }
        /// <summary>
        /// Takes X and Z, dropping the height, and casts each to int, which truncates toward zero:
        /// (-1.5, 9, 2.7) becomes (-1, 2).
        /// </summary>
        public static Point ToPoint2D(this Vector3D in_Vector3) {
            return new Point((int)in_Vector3.X, (int)in_Vector3.Z);
        }
        public static Point ToPoint2D(this Vector3 in_Vector3) {
            return new Point((int)in_Vector3.X, (int)in_Vector3.Z);
        }
        public static Vector2 ToVector2D(this Vector3D in_Vector3) {
            return new Vector2((float)in_Vector3.X, (float)in_Vector3.Z);
        }
        public static Vector2 ToVector2D(this Vector3 in_Vector3) {
            return new Vector2(in_Vector3.X, in_Vector3.Z);
        }
        /// <summary>
        /// Every component is cast to int and truncated toward zero, so 3.9 becomes 3 and -0.5
        /// becomes 0.
        /// </summary>
        public static Point3 ToPoint3(this Vector3 in_Vector3) {
            return new Point3((int)in_Vector3.X, (int)in_Vector3.Y, (int)in_Vector3.Z);
        }
        #region Binary Reader Methods

 
        public static string ReadLine(this string in_string, StreamReader sr) {
            return sr.ReadLine();
        }
        /// <summary>
        /// As with the binary readers, the caller must keep the returned value, since changes to
        /// the receiver copy are lost.
        /// </summary>
        public static Vector4 ReadLine(this Vector4 in_Vector4, StreamReader sr) {
            in_Vector4.X = in_Vector4.X.ReadLine(sr);
            in_Vector4.Y = in_Vector4.Y.ReadLine(sr);
            in_Vector4.Z = in_Vector4.Z.ReadLine(sr);
            in_Vector4.W = in_Vector4.W.ReadLine(sr);

            return in_Vector4;
        }
        public static Vector3 ReadLine(this Vector3 in_Vector3, StreamReader sr) {
            in_Vector3.X = in_Vector3.X.ReadLine(sr);
            in_Vector3.Y = in_Vector3.Y.ReadLine(sr);
            in_Vector3.Z = in_Vector3.Z.ReadLine(sr);

            return in_Vector3;
        }
        public static Point3 ReadLine(this Point3 in_Vector3, StreamReader sr) {
            return new Point3(in_Vector3.x.ReadLine(sr), in_Vector3.y.ReadLine(sr), in_Vector3.z.ReadLine(sr));
        }
        public static Vector3D ReadLine(this Vector3D in_Vector3D, StreamReader sr) {
            in_Vector3D.X = in_Vector3D.X.ReadLine(sr);
            in_Vector3D.Y = in_Vector3D.Y.ReadLine(sr);
            in_Vector3D.Z = in_Vector3D.Z.ReadLine(sr);

            return in_Vector3D;
        }
        public static Vector2 ReadLine(this Vector2 in_Vector2, StreamReader sr) {
            in_Vector2.X = in_Vector2.X.ReadLine(sr);
            in_Vector2.Y = in_Vector2.Y.ReadLine(sr);

            return in_Vector2;
        }
        public static Color ReadLine(this Color in_Color, StreamReader sr) {
            Vector4 value = Vector4.Zero;
            value = value.ReadLine(sr);

            return new Color(value );
        }
        /// <summary>
        /// Changing ',' to '.' before an invariant parse means text written with a comma decimal
        /// separator, such as "1,5", still reads as 1.5. A null line from the end of the stream
        /// fails at Replace.
        /// </summary>
        public static float ReadLine(this float in_Float, StreamReader sr) {
            string a = sr.ReadLine();
            a = a.Replace(',', '.');
            return float.Parse(a, CultureInfo.InvariantCulture);
        }
        /// <summary>
        /// Parses the packed value written by WriteLine(Quaternion) and unpacks it the same way as
        /// the binary reader.
        /// </summary>
        public static Quaternion ReadLine(this Quaternion in_Quaternion, StreamReader sr) {
            NormalizedByte4 normVector = new NormalizedByte4();
            normVector.PackedValue = Convert.ToUInt32(sr.ReadLine(), CultureInfo.InvariantCulture);
            in_Quaternion=in_Quaternion.SetAQuaternionFromVector4(normVector.ToVector4());
            return in_Quaternion;
        }
        /// <summary>
        /// The incoming list is not read or changed; the method returns a new list made from
        /// exactly AmountToRead lines. Convert.ToBoolean ignores case, so "True" and "False" from
        /// WriteLine(bool) parse.
        /// </summary>
        public static List<bool> ReadLines(this List<bool> in_bools, StreamReader sr, int AmountToRead) {
            List<bool> bools = new List<bool>();

            for (int i = 0; i < AmountToRead; i++)
                bools.Add(Convert.ToBoolean(sr.ReadLine(), CultureInfo.InvariantCulture));

            return bools;
        }
        public static bool ReadLine(this bool in_bool, StreamReader sr) {
            return Convert.ToBoolean(sr.ReadLine(), CultureInfo.InvariantCulture);
        }
        /// <summary>
        /// Convert turns a null string into 0, so reading past the end of the stream yields 0 here
        /// instead of an exception. The same holds for the other integer readers below.
        /// </summary>
        public static long ReadLine(this long in_long, StreamReader sr) {
            return Convert.ToInt64(sr.ReadLine(), CultureInfo.InvariantCulture);
        }
        public static int ReadLine(this int in_int, StreamReader sr) {
            return Convert.ToInt32(sr.ReadLine(), CultureInfo.InvariantCulture);
        }
        public static uint ReadLine(this uint in_uint, StreamReader sr) {
            return Convert.ToUInt32(sr.ReadLine(), CultureInfo.InvariantCulture);
        }
        public static double ReadLine(this double in_Double, StreamReader sr) {
            string s = sr.ReadLine();
            s = s.Replace(',', '.');
            return double.Parse(s, CultureInfo.InvariantCulture);
        }
        public static byte ReadLine(this byte in_Byte, StreamReader sr) {
            return Convert.ToByte(sr.ReadLine(), CultureInfo.InvariantCulture);
        }
        public static short ReadLine(this short in_Short, StreamReader sr) {
            return Convert.ToInt16(sr.ReadLine(), CultureInfo.InvariantCulture);
        }
        public static sbyte ReadLine(this sbyte in_Byte, StreamReader sr) {
            return Convert.ToSByte(sr.ReadLine(), CultureInfo.InvariantCulture);
        }
        /// <summary>
        /// Convert.ToChar needs a string of exactly one character, so a line with any other length
        /// makes it throw.
        /// </summary>
        public static char ReadLine(this char in_Char, StreamReader sr) {
            return Convert.ToChar(sr.ReadLine(), CultureInfo.InvariantCulture);
        }
        #endregion
        #region Byte Converter
        /// <summary>
        /// Maps 0..255 onto 0..1: 255 gives 1.0 and 128 gives about 0.502.
        /// </summary>
        public static float ToNormalizedFloat(this byte in_Byte) {
            float value = in_Byte / 255f;
            return value;
        }
        /// <summary>
        /// The cast truncates, so 0.5 becomes 127 (from 127.5) and a round trip through
        /// ToNormalizedFloat can come back one step lower.
        /// </summary>
        public static byte ToByteFromNormalized(this float in_Float) {
            return (byte)(in_Float * 255f);
        }
        #endregion
    }
}
