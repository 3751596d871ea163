/*
 * Looks up a single SLA definition using only BaseQuery's members.
 */
using Pelbefen.Web.DTO.Common.Queries;

namespace Pelbefen.Web.DTO.HelpDesk.SLADefinition.Queries
{
    public class GetSLADefinitionQuery : BaseQuery
    {
        
    }
}
