using Pelbefen.Web.ApiClient.Client;
using Pelbefen.Web.DTO.Common.Commands;

namespace Pelbefen.Web.ApiClient
{
    /// <summary>
    /// A client whose route can clone an object; the response content is the new object's id.
    /// </summary>
    public interface ICloneApiClient
    {
        Task<ApiResponse<Guid>> CloneAsync(CloneCommand o);
    }
}
