/*
 * Binds the inherited create, read, update and list operations for checklist item templates to the
 * api/Core/IssueChecklistItemTemplates route. It types them with the template DTO, its create and
 * update commands and its list query, and adds no calls of its own.
 */
using Pelbefen.Web.ApiClient.Client;
using Pelbefen.Web.DTO.Core.IssueChecklistItemTemplate;
using Pelbefen.Web.DTO.Core.IssueChecklistItemTemplate.Commands;
using Pelbefen.Web.DTO.Core.IssueChecklistItemTemplate.Queries;

namespace Pelbefen.Web.ApiClient
{
    public class IssueChecklistItemTemplateClient : NewBaseClient<IssueChecklistItemTemplateDto, CreateIssueChecklistItemTemplateCommand, UpdateIssueChecklistItemTemplateCommand, GetIssueChecklistItemTemplateListQuery>
    {
        public IssueChecklistItemTemplateClient(WebApiClient apiClient) : base(apiClient, @"api/Core/IssueChecklistItemTemplates")
        {
        }
    }
}
