/*
 * Creates a notification template whose subject and content are stored as translations. Handle
 * first generates the template id, because both translation keys embed it, and saves the two texts
 * through TranslationService. It copies the returned translation ids onto the request and maps the
 * request to the entity. It then sets the same id and the context's DralaDexId, adds the entity,
 * commits, and returns the new id.
 */
using AutoMapper;
using Pelbefen.BusinessLogic.Common.Commands;
using Pelbefen.BusinessLogic.Common.Handlers;
using Pelbefen.BusinessLogic.Services.Settings;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.DataAccess.Core.Repositories.Common;
using Pelbefen.Web.DTO.Common.Commands;
using Pelbefen.Web.DTO.Core.NotificationTemplate.Commands;
using System;
using System.Threading;
using System.Threading.Tasks;

namespace Pelbefen.BusinessLogic.Core.NotificationTemplate.CommandHandlers;

internal class CreateNotificationTemplateCommandHandler : CreateCommandHandler<CreateNotificationTemplateCommand, Domain.Entities.Core.NotificationTemplate>
{
    private readonly TranslationService translationService;

    public CreateNotificationTemplateCommandHandler(DAOContext context, IMapper mapper, TranslationService translationService) : base(context, mapper)
    {
        this.translationService = translationService;
    }

    protected override ICRUDDAORepository<Domain.Entities.Core.NotificationTemplate> GetCRUDDAORepository()
    {
        return _context.NotificationTemplateRepository;
    }

    public override async Task<ICommandResult> Handle(CreateNotificationTemplateCommand request, CancellationToken cancellationToken)
    {
        // The id must exist before the translations are saved, because the keys
        // NotificationTemplate_{id}_Subject and NotificationTemplate_{id}_Content contain it. The
        // entity is later given this same id, so the keys match it.
        Guid id = Guid.NewGuid();
        var savedSubject = await translationService.AddOrUpdate(request.Subject, $"NotificationTemplate_{id}_Subject");
        var savedContent = await translationService.AddOrUpdate(request.Content, $"NotificationTemplate_{id}_Content");

        // If AddOrUpdate returns null, the SubjectId or ContentId already on the request is kept.
        request.SubjectId = savedSubject?.Id ?? request.SubjectId;
        request.ContentId = savedContent?.Id ?? request.ContentId;

        // Map the request to the entity
        var notificationTemplate = mapper.Map<Domain.Entities.Core.NotificationTemplate>(request);

        // This is set after mapping, so any Id mapped from the request is replaced by the id used
        // in the translation keys.
        notificationTemplate.Id = id;
        // DralaDexId is taken from the context, not from the request.
        notificationTemplate.DralaDexId = _context.DralaDexId;

        await GetCRUDDAORepository().AddAsync(notificationTemplate);
        await _context.CommitAsync();

        return new CommandResult(notificationTemplate.Id);
    }
}
