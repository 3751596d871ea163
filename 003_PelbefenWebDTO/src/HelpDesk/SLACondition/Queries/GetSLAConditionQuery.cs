/*
 * Looks up a single SLA condition using only BaseQuery's members.
 */
using Pelbefen.Web.DTO.Common.Queries;

namespace Pelbefen.Web.DTO.HelpDesk.SLACondition.Queries;

public class GetSLAConditionQuery : BaseQuery
{
    
}
