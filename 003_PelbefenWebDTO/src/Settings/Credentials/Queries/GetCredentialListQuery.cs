/*
 * List query over credentials that adds an optional CredentialType, which may be left null.
 */
using Pelbefen.Shared;
using Pelbefen.Web.DTO.Common.Queries;

namespace Pelbefen.Web.DTO.Settings.Credentials.Queries;
public class GetCredentialListQuery : BaseListQuery
{
    public CredentialType? CredentialType { get; set; }
}
