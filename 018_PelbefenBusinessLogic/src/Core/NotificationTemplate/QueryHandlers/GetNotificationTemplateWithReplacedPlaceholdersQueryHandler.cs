/*
 * Loads one notification template and returns it with placeholders in its subject and content
 * texts filled in from an issue. Handle builds an IssueAction for request.IssueId and adds
 * Subject.Entries and Content.Entries to the request's includes. It fetches the template by id and
 * overwrites each entry's Text with the result of ReplacePlaceholderFields in the calling user's
 * language. The changed entity is then mapped to NotificationTemplateDto, with SubjectTranslated
 * and ContentTranslated read in the context's user language.
 */
using AutoMapper;
using MediatR;
using Pelbefen.BusinessLogic.Common.Commands;
using Pelbefen.BusinessLogic.Common.Handlers;
using Pelbefen.BusinessLogic.Common.Services;
using Pelbefen.BusinessLogic.Services.HelpDesk.RuleActions.Common;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.DataAccess.Core.Helpers;
using Pelbefen.DataAccess.Core.Repositories.Common;
using Pelbefen.Domain.Entities.Core;
using Pelbefen.Shared;
using Pelbefen.Utilities.DataQueries;
using Pelbefen.Web.DTO.Common.Commands;
using Pelbefen.Web.DTO.Core.NotificationTemplate;
using Pelbefen.Web.DTO.Core.NotificationTemplate.Queries;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace Pelbefen.BusinessLogic.Core.NotificationTemplate.QueryHandlers;

internal class GetNotificationTemplateWithReplacedPlaceholdersQueryHandler : GetQueryHandler<GetNotificationTemplateWithReplacedPlaceholdersQuery, Domain.Entities.Core.NotificationTemplate>
{
    /// <summary>
    /// This service is used only for the UserLanguage passed to placeholder replacement.
    /// </summary>
    private readonly ICallingUserService _callingUserService;

    public GetNotificationTemplateWithReplacedPlaceholdersQueryHandler(DAOContext context, IMapper mapper, ICallingUserService callingUserService) : base(context, mapper)
    {
        _callingUserService = callingUserService;
    }

    protected override IReadDAORepository<Domain.Entities.Core.NotificationTemplate> GetReadDAORepository()
    {
        return _context.NotificationTemplateRepository;
    }

    public override async Task<ICommandResult> Handle(GetNotificationTemplateWithReplacedPlaceholdersQuery request, CancellationToken cancellationToken)
    {
        var issueAction = new IssueAction(request.IssueId, _context);
        // The paths are built with nameof, so they yield "Subject.Entries" and "Content.Entries".
        // They are added before GetAsync so the fetch receives them along with the request.
        request.AddWith(nameof(Domain.Entities.Core.NotificationTemplate.Subject) + "." + nameof(Domain.Entities.Core.NotificationTemplate.Subject.Entries));
        request.AddWith(nameof(Domain.Entities.Core.NotificationTemplate.Content) + "." + nameof(Domain.Entities.Core.NotificationTemplate.Content.Entries));

        var result = await GetReadDAORepository().GetAsync(request.Id, request);

        // First() throws if the result holds no template, and only the first template is
        // processed.
        foreach (var entry in result.Data.First().Content.Entries)
        {
            var fieldWithPlaceholders = new FieldsWithPlaceholders
            {
                Contents = entry.Text
            };
            // Each entry's text is overwritten on the loaded entity, so the mapping below sees the
            // replaced text rather than the raw placeholders.
            entry.Text = (await issueAction.ReplacePlaceholderFields(fieldWithPlaceholders, _callingUserService.UserLanguage)).Contents;
        }

        foreach (var entry in result.Data.First().Subject.Entries)
        {
            var fieldWithPlaceholders = new FieldsWithPlaceholders
            {
                Contents = entry.Text
            };
            entry.Text = (await issueAction.ReplacePlaceholderFields(fieldWithPlaceholders, _callingUserService.UserLanguage)).Contents;
        }

        return new CommandResult(result.Convert(a =>
        {
            var dto = mapper.Map<NotificationTemplateDto>(a);
            // The translated text here uses _context.UserLanguage, while the replacement above
            // used the calling user service's UserLanguage.
            dto.SubjectTranslated = a.Subject?.GetText(_context.UserLanguage);
            dto.ContentTranslated = a.Content?.GetText(_context.UserLanguage);
            return dto;
        }));
    }
}
