using AutoMapper;

namespace Pelbefen.Web.ApiClient.Helpers
{
    /// <summary>
    /// Registered by AddPelbefenWebApiClient; it defines no mappings yet.
    /// </summary>
    public class AutoMapProfile : Profile
    {
        public AutoMapProfile()
        {
        }
    }
}
