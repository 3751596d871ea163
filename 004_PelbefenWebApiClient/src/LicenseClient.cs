/*
 * CRUD client for licenses at api/AssetManagement/Licenses, relying entirely on NewBaseClient with
 * the license DTO, command and query types.
 */
using AutoMapper;
using Microsoft.Extensions.Caching.Memory;
using Pelbefen.Web.ApiClient.Client;
using Pelbefen.Web.DTO.CMDB.Licenses.License;
using Pelbefen.Web.DTO.CMDB.Licenses.License.Commands;
using Pelbefen.Web.DTO.CMDB.Licenses.License.Queries;
namespace Pelbefen.Web.ApiClient;

public class LicenseClient(WebApiClient client) : NewBaseClient<
   LicenseDto,
   CreateLicenseCommand,
   UpdateLicenseCommand,
   GetLicenseListQuery>(client, "api/AssetManagement/Licenses")
{
}
