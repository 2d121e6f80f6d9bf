using System;

namespace Calrafen.LongDouble
{
	/// <summary>
	/// Converts between 80-bit extended precision values and doubles.
	/// </summary>
	public class BitConverter
	{
		/// <summary>
		/// Converts a little-endian 80-bit extended precision value to a double.
		/// bits	0-62	- significance
		/// bits	63		- 1 if integer portion of significance present
		/// bits	64-78	- exponent
		/// bits	79		- sign
		/// </summary>
		public static double ToDouble(byte[] Value, int StartIndex)
		{
			// Value must hold ten bytes from StartIndex; the sign and top exponent bits live in
			// the last byte, so the input is little-endian.
			if (Value == null) throw new ArgumentNullException("Value");
			if (Value.Length < StartIndex + 10) throw new ArgumentException("Combination of Value length and StartIndex was not large enough.");

			byte sgnE, sgnP;
			short exp;
			long mant;

			// sgnE keeps only bit 7 of byte 9, so it can be ORed straight into the top byte of the
			// double below.
			sgnE = (byte)(Value[StartIndex + 9] & 0x80);
			exp = (short)(((Value[StartIndex + 9] & 0x7F) << 8) | Value[StartIndex + 8]);

			// Bit 63 is the explicit integer bit; a non-zero exponent with it clear is an
			// unnormalized value and is rejected below.
			sgnP =  (byte)(Value[StartIndex + 7] & 0x80);
			mant =   Value[StartIndex + 7] & 0x7F;

			for(sbyte i = 6; i >= 0; i--)
			{
				mant <<= 8; 
				mant |= Value[StartIndex + i];
			}

		    
			// A zero exponent yields 0 whatever the mantissa, so extended denormals and negative
			// zero both come back as positive 0.
			if(0 == exp) return 0;
			if(0 == sgnP) throw new NotSupportedException();
		    
			if(exp == 0x7FFF)
			{
				if(0 != mant)
					return double.NaN;
				else if(0 == sgnE)
					return double.PositiveInfinity ;
				else
					return double.NegativeInfinity ;
			}
		    
			// Dropping 11 of the 63 fraction bits leaves the 52 a double holds; the low bits are
			// truncated, not rounded.
			mant >>= 11;						// precision lost
			// 15360 is 16383 minus 1023, the difference between the two exponent biases; for
			// example 16383 becomes 1023, which is 1.0.
			exp -= 15360;		// re-bias number
		    
			if(exp >= 2047)
				throw new OverflowException();

			// Below -51 even a denormal shift would leave no mantissa bits, so the result flushes
			// to zero.
			if(exp <-51)
				return 0.0;

			// -51 <= exp < 2047	
			if(exp < 0)
			{
				// For a denormal result the hidden leading 1 must become explicit before the
				// shift; exp -1 shifts by 2, exp -51 by 52.
				mant |= 0x10000000000000;
				mant >>= 1-exp;
				exp = 0;
			}
		    
			byte[] dbl = System.BitConverter.GetBytes(mant);		
			// Byte 7 takes the sign and the top 7 exponent bits, and byte 6 takes the low 4
			// exponent bits above the top fraction nibble.
			dbl[7] = (byte)(sgnE|exp>>4);			
			dbl[6] = (byte)((exp&0xF)<<4 | dbl[6]);

			return System.BitConverter.ToDouble( dbl, 0 );
		}

		/// <summary>
		/// Converts a double to a little-endian 80-bit extended precision value.
		/// </summary>
		/// <param name="Value"></param>
		/// <returns></returns>
		public static byte[] GetBytes(double Value)
		{
			// The double is read in machine byte order, which is assumed little-endian like the
			// 10-byte output.
			byte[] bits = System.BitConverter.GetBytes(Value);
			byte sExp = (byte)(bits[7] & 0x80);
			short exp = (short)((bits[7] & 0x7F) << 4 | (bits[6] & 0xF0)>>4);
			byte sMant = 0x80;
			long mant = bits[6] & 0x0F;

			for (sbyte i = 5; i >= 0; i--)
			{
				mant <<= 8;
				mant |= bits[i];
			}

			//align the 52 bit double fraction with the 63 bit long double fraction
			mant <<= 11;

			if (exp == 2047) //infinty or NaN
			{
				exp = 0x7FFF;
			}
			else if (exp == 0 && mant == 0) //zero value
			{
				// Zero keeps exponent 0 and clears the integer bit; every other finite value gets
				// the integer bit set through sMant.
				sMant = 0;
			}
			else
			{
				//renorm
				if (exp == 0)//denormalized, convert it into normalized value
				{
					// A denormal has no hidden 1, so the fraction is shifted until its top bit
					// reaches bit 63 and exp drops by one per extra shift; the mask then removes
					// that bit because sMant adds it back.
					mant <<= 1;
					while (mant > 0)
					{
						exp = (short)(exp - 1);
						mant <<= 1;
					}
					mant &= 0x7FFFFFFFFFFFFFFF;
				}

				// Infinity and NaN skip the re-bias because 0x7FFF is already the extended
				// all-ones exponent.
				exp = (short)(exp + 15360); //adjust bias (16383 for 80 bits extended minus 1023 for double)
			}

			byte[] b = new byte[10];
			System.BitConverter.GetBytes(mant).CopyTo(b, 0);
			b[9] = (byte)(sExp | exp >> 8);
			b[8] = (byte)(exp & 0xFF);
			b[7] = (byte)(sMant | b[7]);
			return b;
		}
	}
}
