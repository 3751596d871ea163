/*
 * List query over credential-windows records that adds one credential's Guid, CredentiaId, to
 * BaseListQuery.
 */
using Pelbefen.Web.DTO.Common.Queries;
using System;

namespace Pelbefen.Web.DTO.Settings.CredentialWindows.Queries;
public class GetCredentialWindowsListQuery : BaseListQuery
{
    public Guid CredentiaId { get; set; }
}
