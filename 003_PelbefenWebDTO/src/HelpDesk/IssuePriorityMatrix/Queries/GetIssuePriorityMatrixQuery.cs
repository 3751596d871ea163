/*
 * Single matrix entry query adding nothing to BaseQuery.
 */
using Pelbefen.Web.DTO.Common.Queries;

namespace Pelbefen.Web.DTO.HelpDesk.IssuePriorityMatrix.Queries;

public class GetIssuePriorityMatrixQuery : BaseQuery
{
   
}
