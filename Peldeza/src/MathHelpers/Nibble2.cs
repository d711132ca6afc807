using System;

namespace Peldeza.MathHelpers
{
	/// <summary>
	/// Packs two 4-bit values into one byte: X in the low nibble, Y in the high, each 0 to 15.
	/// </summary>
	public struct Nibble2 : IEquatable<Nibble2>
	{
		byte packedValue;

		public Nibble2(byte x, byte y)
		{
			// Setters read packedValue to keep the other nibble, so it must be assigned first.
			packedValue = 0;

			X = x;
			Y = y;
		}
		public Nibble2(byte in_PackedValue)
		{
			packedValue = in_PackedValue;
		}

		public byte PackedValue
		{
		    get { return packedValue; }
		    set { packedValue = value; }
		}
	
		public byte X
		{
			get	{ return (byte)(packedValue & 15); }
			// Only value's low 4 bits are stored, so X = 18 stores 2.
			set	{ packedValue = (byte)((packedValue & 240) | (value & 15)); }
		}

		public byte Y
		{
			get	{ return (byte)(packedValue >> 4); }
			// The byte cast drops bits shifted past the high nibble: Y = 18 gives 288, truncated
			// to 32, read back as 2.
			set	{ packedValue = (byte)((value << 4 ) | (packedValue & 15)); }
		}

		#region IEquatable<Nibble2> Members

		public bool Equals(Nibble2 other)
		{
            return packedValue == other.packedValue;
		}

		#endregion

		public static bool operator ==(Nibble2 a, Nibble2 b)
		{
			return a.packedValue == b.packedValue;
		}
		public static bool operator !=(Nibble2 a, Nibble2 b)
		{
			return a.packedValue != b.packedValue;	
		}
	
		public override string ToString()
		{
			return "X : " + X + " Y : " + Y;
		}

        public override int GetHashCode()
        {
            return packedValue;
        }

        public override bool Equals(object obj)
        {
            return obj is Nibble2 && Equals((Nibble2)obj);
        }

        public static explicit operator Nibble2(byte T)
        {
            return new Nibble2(T);
        }
	}
}
