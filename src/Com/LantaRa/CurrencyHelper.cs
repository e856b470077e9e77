using System.Globalization;

namespace Com.LantaRa
{
	// Maps an ISO 4217 currency code to the symbol store prices are written with.
	public static class CurrencyHelper
	{
		// Unknown codes come back unchanged, as stores then print the code itself.
		public static string GetCurrencySymbol(string currencyCode)
		{
			foreach (CultureInfo culture in CultureInfo.GetCultures(CultureTypes.SpecificCultures))
			{
				RegionInfo region = new RegionInfo(culture.Name);
				if (region.ISOCurrencySymbol == currencyCode)
				{
					return region.CurrencySymbol;
				}
			}
			return currencyCode;
		}
	}
}
