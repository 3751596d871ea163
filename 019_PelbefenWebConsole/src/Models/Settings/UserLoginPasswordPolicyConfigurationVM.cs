/*
 * Form model for password policy: length bounds, minimum counts per character class, and two
 * switches. No range attributes are present, so any integers bind as they are entered.
 */
using System.ComponentModel.DataAnnotations;

namespace Pelbefen.Web.Console.Models.Settings
{
	public class UserLoginPasswordPolicyConfigurationVM
	{
		[Display(Name = "Min password length")]
		public int MinPasswordLength { get; set; }

		[Display(Name = "Max password length")]
		public int MaxPasswordLength { get; set; }

		[Display(Name = "Min upper case")]
		public int MinUpperCase { get; set; }

		[Display(Name = "Min lower case")]
		public int MinLowerCase { get; set; }

		[Display(Name = "Min numeric")]
		public int MinNumeric { get; set; }

		[Display(Name = "Min symbols")]
		public int MinSymbols { get; set; }

		[Display(Name = "Min letters")]
		public int MinLetters { get; set; }

		/// <summary>
		/// A plain switch. This model holds no password list.
		/// </summary>
		[Display(Name = "Search in top popular passwords")]
		public bool SearchInTopPopularPasswords { get; set; }

		[Display(Name = "Force password change on first login")]
		public bool ForcePasswordChangeOnFirstLogin { get; set; }
	}
}
