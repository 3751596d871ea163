/*
 * Empty BaseQuery subclass for the infrastructure element details request.
 */
using Pelbefen.Web.DTO.Common.Queries;

namespace Pelbefen.Web.DTO.Virtualization.Queries;

public class GetVInfrastructureElementDetailsDataQuery : BaseQuery
{
}
