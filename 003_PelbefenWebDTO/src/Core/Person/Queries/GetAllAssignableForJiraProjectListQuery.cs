/*
 * List query that adds a project key and a free-text search string on top of BaseListQuery.
 */
using MediatR;
using Pelbefen.Web.DTO.Common.Commands;
using Pelbefen.Web.DTO.Common.Queries;

namespace Pelbefen.Web.DTO.Core.Person.Queries;

public class GetAllAssignableForJiraProjectListQuery : BaseListQuery
{
    public string ProjectKey { get; set; }
    
    public string Search { get; set; }
}
