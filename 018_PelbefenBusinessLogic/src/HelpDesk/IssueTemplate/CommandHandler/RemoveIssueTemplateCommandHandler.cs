/*
 * Deletes issue templates through the base delete handler. There is no system-object check like
 * the one for issue types, and only the repository is supplied here.
 */
using AutoMapper;
using Pelbefen.BusinessLogic.Common.Handlers;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.DataAccess.Core.Repositories.Common;
using Pelbefen.Web.DTO.HelpDesk.IssueTemplate.Commands;

namespace Pelbefen.BusinessLogic.HelpDesk.IssueTemplate.CommandHandler
{
    public class RemoveIssueTemplateCommandHandler(DAOContext context, IMapper mapper) : DeleteCommandHandler<RemoveIssueTemplateCommand, Domain.Entities.HelpDesk.IssueTemplate>(context, mapper)
    {
        protected override ICRUDDAORepository<Domain.Entities.HelpDesk.IssueTemplate> GetCRUDDAORepository() => this._context.IssueTemplateRepository;
    }
}
