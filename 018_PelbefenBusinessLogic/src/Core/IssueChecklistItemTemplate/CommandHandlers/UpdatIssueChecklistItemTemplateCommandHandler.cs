/*
 * Overwrites an existing checklist item template's title, description and colours with the
 * request's values and recomputes the plain-text copies. It then edits the entity and commits. The
 * creation date and creator stay as they were.
 */
using AutoMapper;
using Pelbefen.BusinessLogic.Common.Commands;
using Pelbefen.BusinessLogic.Common.Handlers;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.DataAccess.Core.Repositories.Common;
using Pelbefen.Domain.Entities.Common;
using Pelbefen.Domain.Entities.IssueChecklistItems;
using Pelbefen.Utilities.DataQueries;
using Pelbefen.Utilities.Others;
using Pelbefen.Web.DTO.Common.Commands;
using Pelbefen.Web.DTO.Core.IssueChecklistItemTemplate.Commands;
using System;

namespace Pelbefen.BusinessLogic.Core.IssueChecklistItemTemplate.CommandHandlers
{
    public class UpdatIssueChecklistItemTemplateCommandHandler : UpdateCommandHandler<UpdateIssueChecklistItemTemplateCommand, Domain.Entities.IssueChecklistItems.IssueChecklistItemTemplate>
    {
        public UpdatIssueChecklistItemTemplateCommandHandler(DAOContext context, IMapper mapper) : base(context, mapper)
        {
        }

        protected override ICRUDDAORepository<Domain.Entities.IssueChecklistItems.IssueChecklistItemTemplate> GetCRUDDAORepository()
        {
            return _context.IssueChecklistItemTemplateRepository;
        }

        public override async Task<ICommandResult> Handle(UpdateIssueChecklistItemTemplateCommand request, CancellationToken cancellationToken)
        {
            // The template is loaded by Id with an empty DataQuery, and the first match is taken.
            var taskTemplate = (await _context.IssueChecklistItemTemplateRepository.GetAsync(request.Id, new DataQuery())).Data.FirstOrDefault();

            taskTemplate.Title = request.Title;
            taskTemplate.TitlePlainText = HtmlHelper.ConvertToPlainText(request.Title);

            taskTemplate.Description = request.Description;
            // As on create, a null Description stays null, while its plain-text copy is computed
            // from an empty string.
            taskTemplate.DescriptionPlainText = HtmlHelper.ConvertToPlainText(request.Description ?? "");

            // Both colours are replaced as sent. A request that omits them therefore overwrites
            // the stored values with whatever the command holds, null included.
            taskTemplate.BackgroundColor = request.BackgroundColor;
            taskTemplate.ForegroundColor = request.ForegroundColor;

            // EditAsync queues the change, and only the following CommitAsync persists it.
            await GetCRUDDAORepository().EditAsync(taskTemplate);
            await _context.CommitAsync();

            return new CommandResult(taskTemplate.Id);
        }
    }
}
