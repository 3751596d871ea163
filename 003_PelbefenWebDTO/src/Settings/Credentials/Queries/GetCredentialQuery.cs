/*
 * Single-credential query that adds no fields to BaseQuery.
 */
using Pelbefen.Web.DTO.Common.Queries;

namespace Pelbefen.Web.DTO.Settings.Credentials.Queries;
public class GetCredentialQuery : BaseQuery
{
}
