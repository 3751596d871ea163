/*
 * Creates an issue checklist item template from a command. It stores the raw Title and Description
 * along with plain-text copies made by HtmlHelper.ConvertToPlainText. The creator comes from the
 * injected ICallingUserService, and the creation time is UTC. The entity is added and committed
 * within the same call, and its Id is returned.
 */
using AutoMapper;
using Pelbefen.BusinessLogic.Common.Commands;
using Pelbefen.BusinessLogic.Common.Handlers;
using Pelbefen.BusinessLogic.Common.Services;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.DataAccess.Core.Repositories.Common;
using Pelbefen.Domain.Entities.Common;
using Pelbefen.Domain.Entities.IssueChecklistItems;
using Pelbefen.Utilities.DataQueries;
using Pelbefen.Utilities.Others;
using Pelbefen.Web.DTO.Common.Commands;
using Pelbefen.Web.DTO.Core.IssueChecklistItemTemplate.Commands;

namespace Pelbefen.BusinessLogic.Core.IssueChecklistItemTemplate.CommandHandlers
{
    public class CreateIssueChecklistItemTemplateCommandHandler : CreateCommandHandler<CreateIssueChecklistItemTemplateCommand, Domain.Entities.IssueChecklistItems.IssueChecklistItemTemplate>
    {
        /// <summary>
        /// Supplies IdentityId for CreatedById and is used for nothing else here.
        /// </summary>
        private ICallingUserService userService;
        public CreateIssueChecklistItemTemplateCommandHandler(DAOContext context, IMapper mapper, ICallingUserService userService) : base(context, mapper)
        {
            this.userService = userService;
        }

        protected override ICRUDDAORepository<Domain.Entities.IssueChecklistItems.IssueChecklistItemTemplate> GetCRUDDAORepository()
        {
            return _context.IssueChecklistItemTemplateRepository;
        }

        public override async Task<ICommandResult> Handle(CreateIssueChecklistItemTemplateCommand request, CancellationToken cancellationToken)
        {
            var taskTemplate = new Domain.Entities.IssueChecklistItems.IssueChecklistItemTemplate();

            // Each rich field is kept twice: the HTML as sent, and its plain-text conversion.
            taskTemplate.Title = request.Title;
            taskTemplate.TitlePlainText = HtmlHelper.ConvertToPlainText(request.Title);

            taskTemplate.Description = request.Description;
            // A null Description is stored as null, but its plain-text copy is built from an empty
            // string instead.
            taskTemplate.DescriptionPlainText = HtmlHelper.ConvertToPlainText(request.Description ?? "");

            taskTemplate.BackgroundColor = request.BackgroundColor;
            taskTemplate.ForegroundColor = request.ForegroundColor;

            // CreatedDate and CreatedById are set only here. The update handler leaves them as
            // stored.
            taskTemplate.CreatedDate = DateTime.UtcNow;
            taskTemplate.CreatedById = userService.IdentityId;


            await _context.IssueChecklistItemTemplateRepository.AddAsync(taskTemplate);

            await _context.CommitAsync();

            // The Id is read after AddAsync and CommitAsync have both run. The handler itself
            // never assigns one.
            return new CommandResult(taskTemplate.Id);
        }
    }
}
