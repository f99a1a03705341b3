using System;
using System.Globalization;

/// <summary>
/// Text for money and counts: up to two decimals under 1,000, whole numbers with separators under
/// a million, then two decimals and the short-scale name ("1.50 Million").
/// </summary>
public static class DoubleFormatter
{
	private static readonly string[] scaleNames =
	{
		"Million", "Billion", "Trillion", "Quadrillion", "Quintillion", "Sextillion", "Septillion",
		"Octillion", "Nonillion", "Decillion", "Undecillion", "Duodecillion", "Tredecillion",
		"Quattuordecillion", "Quindecillion", "Sexdecillion", "Septendecillion", "Octodecillion",
		"Novemdecillion", "Vigintillion"
	};

	public static string Format(double value)
	{
		double size = Math.Abs(value);

		if (size < 1000)
		{
			return value.ToString("0.##", CultureInfo.InvariantCulture);
		}

		if (size < 1000000)
		{
			return Math.Floor(value).ToString("#,0", CultureInfo.InvariantCulture);
		}

		int scale = 0;
		double shortValue = value / 1000000;
		while (Math.Abs(shortValue) >= 1000 && scale < scaleNames.Length - 1)
		{
			shortValue /= 1000;
			scale++;
		}

		shortValue = Math.Floor(shortValue * 100 + 1e-6) / 100;
		return shortValue.ToString("0.00", CultureInfo.InvariantCulture) + " " + scaleNames[scale];
	}
}
