/*
 * Deletes issue checklist item templates. All the deletion logic comes from DeleteCommandHandler,
 * and this class only names IssueChecklistItemTemplateRepository as the repository.
 */
using AutoMapper;
using Pelbefen.BusinessLogic.Common.Handlers;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.DataAccess.Core.Repositories.Common;
using Pelbefen.Domain.Entities.IssueChecklistItems;
using Pelbefen.Web.DTO.Core.IssueChecklistItemTemplate.Commands;

namespace Pelbefen.BusinessLogic.Core.IssueChecklistItemTemplate.CommandHandlers
{
    public class DeleteIssueChecklistItemTemplateCommandHandler : DeleteCommandHandler<DeleteIssueChecklistItemTemplateCommand, Domain.Entities.IssueChecklistItems.IssueChecklistItemTemplate>
    {
        public DeleteIssueChecklistItemTemplateCommandHandler(DAOContext context, IMapper mapper) : base(context, mapper)
        {
        }

        protected override ICRUDDAORepository<Domain.Entities.IssueChecklistItems.IssueChecklistItemTemplate> GetCRUDDAORepository()
        {
            return _context.IssueChecklistItemTemplateRepository;
        }
    }
}
