/*
 * Serializable investor settings; GetDivisor parses the Divisor text once and caches the result,
 * but parses again on every call while the cached value is zero.
 */
using System;

[Serializable]
public class InvestorData
{
    public int Multiplier;
    public string Divisor;
    public double InvestorMultiplierPercent;

    private double parsedDivisor;

	public double GetDivisor() {
		if (parsedDivisor == 0) {
			parsedDivisor = System.Convert.ToDouble(Divisor);
		}
		
		return parsedDivisor;
	}
}
