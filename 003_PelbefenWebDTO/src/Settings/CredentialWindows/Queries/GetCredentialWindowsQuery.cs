/*
 * Single-record query for credential windows that adds no fields to BaseQuery.
 */
using Pelbefen.Web.DTO.Common.Queries;

namespace Pelbefen.Web.DTO.Settings.CredentialWindows.Queries;
public class GetCredentialWindowsQuery : BaseQuery
{

}
