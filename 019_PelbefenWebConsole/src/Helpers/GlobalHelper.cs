/*
 * Returns the current thread's UI culture name, such as "pl-PL".
 */
using System.Threading;

namespace Pelbefen.Web.Console.Helpers
{
	public class GlobalHelper
	{
		public static string CurrentLang { get => Thread.CurrentThread.CurrentUICulture.Name; }
	}
}
