/*
 * Reads the request culture from the culture cookie through a wrapped
 * CookieRequestCultureProvider. When that finds nothing, it returns a result whose culture and UI
 * culture are both null rather than returning null itself.
 */
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.Localization;
using Microsoft.Extensions.Primitives;
using System.Threading.Tasks;

namespace Pelbefen.Web.Console.Helpers
{
	public class CookieWhenAuthorizedRequestCultrureProvider : IRequestCultureProvider
	{
		private CookieRequestCultureProvider cultureProvider;
		public CookieWhenAuthorizedRequestCultrureProvider()
		{
			cultureProvider = new CookieRequestCultureProvider();
		}

		public async Task<ProviderCultureResult?> DetermineProviderCultureResult(HttpContext httpContext)
		{
			var result = await cultureProvider.DetermineProviderCultureResult(httpContext);
			if (result != null)
			{
				return result;
			}
			result = new ProviderCultureResult((StringSegment)(string)null, (StringSegment)(string)null);
			ProviderCultureResult? result2 = await Task.FromResult<ProviderCultureResult>(result);
			return result2;
		}
	}
}
