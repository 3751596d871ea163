/*
 * List query for logon audit records that adds nothing to BaseListQuery.
 */
using Pelbefen.Web.DTO.Common.Queries;

namespace Pelbefen.Web.DTO.Core.AuditLogon.Queries
{
	public class GetAuditLogonListQuery : BaseListQuery
	{
	}
}
