/*
 * Chooses the Polish noun form for a count of days, months or years. A count of 1 is singular,
 * counts ending in 2–4 other than 12–14 take the few-form, and all others, negatives included,
 * take the many-form.
 */
using Microsoft.Extensions.Localization;

namespace Pelbefen.Web.Console.Helpers
{
	public class DateTimeHelper
	{
		public static string PluralizeDay(int n, IStringLocalizer localizer = null)
		{
			if (n == 1)
				return "dzień"; // singular

			int lastDigit = n % 10;
			if (lastDigit >= 2 && lastDigit <= 4)
			{
				var lastTwoDigits = n % 100;
				if (lastTwoDigits < 10 || lastTwoDigits >= 20)
				{
					return "dni";
				}
			}

			// Days use one plural word, "dni", for every count except 1.
			return "dni";
		}
		public static string PluralizeMonth(int n, IStringLocalizer localizer = null)
		{
			if (n == 1)
				return "miesiąc"; // singular

			int lastDigit = n % 10;
			if (lastDigit >= 2 && lastDigit <= 4)
			{
				var lastTwoDigits = n % 100;
				if (lastTwoDigits < 10 || lastTwoDigits >= 20)
				{
					return "miesiące";
				}
			}
			return "miesięcy";
		}
		public static string PluralizeYear(int n, IStringLocalizer localizer = null)
		{
			if (n == 1)
				return "rok"; // singular

			int lastDigit = n % 10;
			if (lastDigit >= 2 && lastDigit <= 4)
			{
				var lastTwoDigits = n % 100;
				// For example, 22 has last digit 2 and last two digits 22, giving "lata", while 12
				// fails this check and gives "lat".
				if (lastTwoDigits < 10 || lastTwoDigits >= 20)
				{
					return "lata";
				}
			}

			return "lat";
		}
	}
}
