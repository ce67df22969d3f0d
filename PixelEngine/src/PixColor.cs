/*
 * An RGBA color stored as four bytes, with named constants and constructors that take bytes, ints
 * or 0..1 floats. It also provides HSV conversion, RGB scaling, premultiplication by alpha and
 * per-channel interpolation. The TypeConverter attribute lets PixColorConverter read and write it
 * as text.
 */
using System;
using System.ComponentModel;

namespace PixelEngine
{

	[TypeConverter(typeof(PixColorConverter))]
	public struct PixColor
	{
		/// <summary>
		/// Every channel, alpha included, runs from 0 to 255.
		/// </summary>
		public byte R;
		public byte G;
		public byte B;
		public byte A;

		public static PixColor White
		{
			get
			{
				return new PixColor(255, 255, 255, 255);
			}
		}

		public static PixColor Black
		{
			get
			{
				return new PixColor(0, 0, 0, 255);
			}
		}

		public static PixColor Red
		{
			get
			{
				return new PixColor(255, 0, 0, 255);
			}
		}

		public static PixColor Green
		{
			get
			{
				return new PixColor(0, 255, 0, 255);
			}
		}

		public static PixColor Blue
		{
			get
			{
				return new PixColor(0, 0, 255, 255);
			}
		}

		public static PixColor Yellow
		{
			get
			{
				return new PixColor(255, 255, 0, 255);
			}
		}

		public static PixColor Orange
		{
			get
			{
				// Uses the three-byte constructor, so alpha defaults to 255.
				return new PixColor(255, 165, 0);
			}
		}

		public static PixColor Transparent
		{
			get
			{
				return new PixColor(0, 0, 0, 0);
			}
		}

		/// <summary>
		/// Scales only R, G and B and leaves alpha as it is. The value is meant to lie in 0..1 so
		/// each product still fits in a byte.
		/// </summary>
		public static PixColor operator *(PixColor c, float value)
		{
			return new PixColor((byte)(c.R * value), (byte)(c.G * value), (byte)(c.B * value), c.A);
		}

		/// <summary>
		/// Premultiplies by alpha. For R 200 and A 128, alpha is about 0.502, so R becomes 100 and
		/// A stays 128.
		/// </summary>
		public static PixColor FromNonPremultiplied(PixColor c)
		{
			float alpha = c.A / 255f;
			return new PixColor((byte)(c.R * alpha), (byte)(c.G * alpha), (byte)(c.B * alpha), c.A);
		}

		/// <summary>
		/// h is in degrees and is split into six 60-degree sectors; s and v are 0..1. An h below 0
		/// or at 360 or above falls into no case and gives black.
		/// </summary>
		public static PixColor FromHSV(double h, double s, double v)
		{
			double red = 0.0;
			double green = 0.0;
			double blue = 0.0;
			if (s == 0.0)
			{
				blue = v;
				green = v;
				red = v;
			}
			else
			{
				// For h 90, s 1 and v 1: sector 1.5, index 1, fraction 0.5, p 0 and q 0.5. Case 1
				// gives (0.5, 1, 0), which becomes the bytes (127, 255, 0).
				double sector = h / 60.0;
				int sectorIndex = (int)Math.Floor(sector);
				double fraction = sector - sectorIndex;
				double p = v * (1.0 - s);
				double q = v * (1.0 - s * fraction);
				double t = v * (1.0 - s * (1.0 - fraction));
				switch (sectorIndex)
				{
				case 0:
					red = v;
					green = t;
					blue = p;
					break;
				case 1:
					red = q;
					green = v;
					blue = p;
					break;
				case 2:
					red = p;
					green = v;
					blue = t;
					break;
				case 3:
					red = p;
					green = q;
					blue = v;
					break;
				case 4:
					red = t;
					green = p;
					blue = v;
					break;
				case 5:
					red = v;
					green = p;
					blue = q;
					break;
				}
			}
			return new PixColor((float)red, (float)green, (float)blue);
		}

		public PixColor(byte r, byte g, byte b) : this(r, g, b, (byte)255)
		{
		}

		public PixColor(byte r, byte g, byte b, byte a)
		{
			R = r;
			G = g;
			B = b;
			A = a;
		}

		public PixColor(int r, int g, int b) : this(r, g, b, 255)
		{
		}

		/// <summary>
		/// Each value is cast to a byte, so the inputs should lie in 0..255.
		/// </summary>
		public PixColor(int r, int g, int b, int a)
		{
			R = (byte)r;
			G = (byte)g;
			B = (byte)b;
			A = (byte)a;
		}

		public PixColor(float r, float g, float b) : this(r, g, b, 1f)
		{
		}

		public PixColor(float r, float g, float b, float a)
		{
			R = (byte)(r * 255f);
			G = (byte)(g * 255f);
			B = (byte)(b * 255f);
			A = (byte)(a * 255f);
		}

		public static PixColor Lerp(PixColor color1, PixColor color2, float lerp)
		{
			// Interpolates all four channels, alpha included, with PixUtil.Lerp and truncates each
			// result to an int.
			return new PixColor((int)PixUtil.Lerp(color1.R, color2.R, lerp), (int)PixUtil.Lerp(color1.G, color2.G, lerp), (int)PixUtil.Lerp(color1.B, color2.B, lerp), (int)PixUtil.Lerp(color1.A, color2.A, lerp));
		}

		public override string ToString()
		{
			// The "R, G, B, A" output reads back through PixColorConverter, because byte.Parse
			// accepts the spaces after the commas.
			return this.R + ", " + this.G + ", " + this.B + ", " + this.A;
		}
	}
}
