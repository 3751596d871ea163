/*
 * Creates issue templates through the base create handler. This class only names the repository
 * the base works on, which is the context's IssueTemplateRepository.
 */
using AutoMapper;
using Pelbefen.BusinessLogic.Common.Handlers;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.DataAccess.Core.Repositories.Common;
using Pelbefen.Web.DTO.HelpDesk.IssueTemplate.Commands;

namespace Pelbefen.BusinessLogic.HelpDesk.IssueTemplate.CommandHandler
{
    public class CreateIssueTemplateCommandHandler(DAOContext context, IMapper mapper) : CreateCommandHandler<CreateIssueTemplateCommand, Domain.Entities.HelpDesk.IssueTemplate>(context, mapper)
    {
        protected override ICRUDDAORepository<Domain.Entities.HelpDesk.IssueTemplate> GetCRUDDAORepository() => this._context.IssueTemplateRepository;
    }
}
