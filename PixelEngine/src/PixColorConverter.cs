/*
 * Lets PixColor be read from text of the form "R,G,B,A" and written back out through its ToString.
 */
using System;
using System.ComponentModel;
using System.Globalization;

namespace PixelEngine {
	public class PixColorConverter : TypeConverter {
		public override bool CanConvertFrom(ITypeDescriptorContext context, Type sourceType) {
			if(sourceType == typeof(string))
				return true;
			return base.CanConvertFrom(context, sourceType);
		}

		public override object ConvertFrom(ITypeDescriptorContext context, CultureInfo culture, object value) {
			if(value is string) {
				// Needs at least four comma-separated parts, or indexing throws. Each part must
				// parse as a byte in 0..255, or byte.Parse throws. The culture argument is not
				// used.
				string[] parts = ((string)value).Split(',');
				return new PixColor(byte.Parse(parts[0]), byte.Parse(parts[1]), byte.Parse(parts[2]), byte.Parse(parts[3]));
			}
			return base.ConvertFrom(context, culture, value);
		}

		public override object ConvertTo(ITypeDescriptorContext context, CultureInfo culture,
			object value, Type destinationType) {
			if(destinationType == typeof(string))
				return value == null ? string.Empty : value.ToString();

			return base.ConvertTo(context, culture, value, destinationType);
		}
	}
}
