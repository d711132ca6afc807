/*
 * Round-trips sample vectors, points, colors, quaternions and floats through paired extension
 * methods, first as raw binary with Write and Read, then as text lines with WriteLine and
 * ReadLine. Values are read back in the order they were written, and each Read is called on a
 * default value and returns what it read. Every value must come back exactly, except the
 * quaternion, which is packed lossily and compared within half a packing step. The remaining tests
 * cover decimal-comma parsing, splitting text into a list, two rectangle helpers and an in-place
 * absolute value.
 */
using System.Collections.Generic;
using System.IO;
using Microsoft.Xna.Framework;
using Peldeza.Helpers;
using Peldeza.MathHelpers;
using Xunit;

namespace PeldezaTests
{
    public class MyExtensionsTests
    {
        // Quaternions are packed as NormalizedByte4: each component is rounded to a step of 1/127.
        const float QuaternionStep = 0.5f / 127 + 1e-6f;

        /// <summary>
        /// These values break lossy formats: a float component of 1e-7, a double with more digits
        /// than a float keeps, one near the bottom of the double range, int.MaxValue, and a color
        /// whose alpha is not 255.
        /// </summary>
        static readonly Vector3 SomeVector3 = new Vector3(1.1f, -2.25f, 1e-7f);
        static readonly Vector3D SomeVector3D = new Vector3D(123456789.123456789, -0.1, 1e-300);
        static readonly Point3 SomePoint3 = new Point3(-7, 2147483647, 300);
        static readonly Color SomeColor = new Color(12, 128, 201, 77);
        /// <summary>
        /// Normalized so every component lies in -1..1, the range the packed bytes can hold.
        /// </summary>
        static readonly Quaternion SomeQuaternion = Quaternion.Normalize(new Quaternion(0.3f, -0.5f, 0.1f, 0.8f));
        const float SomeFloat = -0.3f;

        static void AssertQuaternionClose(Quaternion Expected, Quaternion Actual)
        {
            Assert.Equal(Expected.X, Actual.X, QuaternionStep);
            Assert.Equal(Expected.Y, Actual.Y, QuaternionStep);
            Assert.Equal(Expected.Z, Actual.Z, QuaternionStep);
            Assert.Equal(Expected.W, Actual.W, QuaternionStep);
        }

        [Fact]
        public void BinaryWriterRoundTripsValues()
        {
            var Stream = new MemoryStream();
            var Writer = new BinaryWriter(Stream);
            SomeVector3.Write(Writer);
            SomeVector3D.Write(Writer);
            SomePoint3.Write(Writer);
            SomeColor.Write(Writer);
            SomeQuaternion.Write(Writer);
            SomeFloat.Write(Writer);
            // Flush pushes buffered bytes into the stream before it is rewound, and position 0
            // makes the reader start at the first value.
            Writer.Flush();
            Stream.Position = 0;
            var Reader = new BinaryReader(Stream);

            Assert.Equal(SomeVector3, new Vector3().Read(Reader));
            Assert.Equal(SomeVector3D, new Vector3D().Read(Reader));
            Assert.Equal(SomePoint3, new Point3().Read(Reader));
            Assert.Equal(SomeColor, new Color().Read(Reader));
            AssertQuaternionClose(SomeQuaternion, new Quaternion().Read(Reader));
            Assert.Equal(SomeFloat, 0f.Read(Reader));
            // Ending exactly at the stream's end shows each Read consumed as many bytes as its
            // Write produced.
            Assert.Equal(Stream.Length, Stream.Position);
        }

        [Fact]
        public void StreamWriterRoundTripsValues()
        {
            var Stream = new MemoryStream();
            var Writer = new StreamWriter(Stream);
            SomeVector3.WriteLine(Writer);
            SomeVector3D.WriteLine(Writer);
            SomePoint3.WriteLine(Writer);
            SomeColor.WriteLine(Writer);
            SomeQuaternion.WriteLine(Writer);
            SomeFloat.WriteLine(Writer);
            // StreamWriter buffers text, so without this flush the rewound stream would have
            // nothing to read.
            Writer.Flush();
            Stream.Position = 0;
            var Reader = new StreamReader(Stream);

            Assert.Equal(SomeVector3, new Vector3().ReadLine(Reader));
            Assert.Equal(SomeVector3D, new Vector3D().ReadLine(Reader));
            Assert.Equal(SomePoint3, new Point3().ReadLine(Reader));
            Assert.Equal(SomeColor, new Color().ReadLine(Reader));
            AssertQuaternionClose(SomeQuaternion, new Quaternion().ReadLine(Reader));
            Assert.Equal(SomeFloat, 0f.ReadLine(Reader));
            // No line is left over: each WriteLine wrote one line and each ReadLine took one.
            Assert.Null(Reader.ReadLine());
        }

        [Fact]
        public void FloatReadLineAcceptsDecimalComma()
        {
            var Reader = new StreamReader(new MemoryStream(System.Text.Encoding.UTF8.GetBytes("-1,5\n")));
            Assert.Equal(-1.5f, 0f.ReadLine(Reader));
        }

        [Fact]
        public void SplitLinesAppendsOneEntryPerLine()
        {
            var Lines = new List<string> { "kept" };
            "one\n\ntwo\n".SplitLines(Lines);
            // The list is appended to, not cleared. The empty line between one and two becomes an
            // empty entry, while the trailing newline adds none.
            Assert.Equal(new[] { "kept", "one", "", "two" }, Lines);
            "last".SplitLines(Lines);
            Assert.Equal("last", Lines[^1]);
            ((string)null).SplitLines(Lines);
            // A null string adds nothing: kept, one, empty, two and last make five.
            Assert.Equal(5, Lines.Count);
        }

        [Fact]
        public void RectangleHelpersUseTheirArguments()
        {
            var Source = new Rectangle(100, 50, 40, 20);
            // FromLTRB ignores the source's own values: width 40 - 10 = 30 and height 70 - 20 =
            // 50. CenterRectangle keeps the 40 by 20 size and centres it on (200, 200): 200 - 40/2
            // = 180 and 200 - 20/2 = 190.
            Assert.Equal(new Rectangle(10, 20, 30, 50), Source.FromLTRB(10, 20, 40, 70));
            Assert.Equal(new Rectangle(180, 190, 40, 20), Source.CenterRectangle(200, 200));
        }

        [Fact]
        public void ABSChangesTheCallersVector()
        {
            var Vector = new Vector3(-1, 2, -3);
            // The result is never assigned, so the assertion holds only if ABS updates the
            // caller's Vector3 through a ref receiver.
            Vector.ABS();
            Assert.Equal(new Vector3(1, 2, 3), Vector);
        }
    }
}
