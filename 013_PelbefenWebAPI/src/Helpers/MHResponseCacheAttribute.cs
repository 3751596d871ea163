/*
 * Response caching attribute whose cached responses vary by the request header named MH.
 */
using Microsoft.AspNetCore.Mvc;

namespace Pelbefen.Web.API.Helpers
{
    public class MHResponseCacheAttribute : ResponseCacheAttribute
    {
        public MHResponseCacheAttribute()
        {
            VaryByHeader = "MH";
        }
    }
}
