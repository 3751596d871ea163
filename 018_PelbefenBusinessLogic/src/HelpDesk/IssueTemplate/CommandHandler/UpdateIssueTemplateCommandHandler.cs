/*
 * Updates issue templates through the base update handler unchanged. This class only points that
 * handler at the context's IssueTemplateRepository.
 */
using AutoMapper;
using Pelbefen.BusinessLogic.Common.Handlers;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.DataAccess.Core.Repositories.Common;
using Pelbefen.Web.DTO.HelpDesk.IssueTemplate.Commands;

namespace Pelbefen.BusinessLogic.HelpDesk.IssueTemplate.CommandHandler
{
    public class UpdateIssueTemplateCommandHandler(DAOContext context, IMapper mapper) : UpdateCommandHandler<UpdateIssueTemplateCommand, Domain.Entities.HelpDesk.IssueTemplate>(context, mapper)
    {
        protected override ICRUDDAORepository<Domain.Entities.HelpDesk.IssueTemplate> GetCRUDDAORepository() => this._context.IssueTemplateRepository;
    }
}
