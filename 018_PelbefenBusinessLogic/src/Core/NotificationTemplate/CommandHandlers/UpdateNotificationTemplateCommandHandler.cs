/*
 * Updates a stored notification template together with its translated subject and content. Handle
 * loads the template by the request id and saves both texts through TranslationService under keys
 * built from the stored id. It copies the returned translation ids onto the request, maps the
 * request onto the loaded entity, and points the Subject and Content navigations at the saved
 * translations. It then edits and commits, and the result carries only an OK status.
 */
using Microsoft.AspNetCore.Http;
using AutoMapper;
using Pelbefen.BusinessLogic.Common.Commands;
using Pelbefen.BusinessLogic.Common.Handlers;
using Pelbefen.BusinessLogic.Services.Settings;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.DataAccess.Core.Repositories.Common;
using Pelbefen.Shared;
using Pelbefen.Utilities;
using Pelbefen.Web.DTO.Common.Commands;
using Pelbefen.Web.DTO.Core.NotificationTemplate.Commands;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace Pelbefen.BusinessLogic.Core.NotificationTemplate.CommandHandlers;

internal class UpdateNotificationTemplateCommandHandler : UpdateCommandHandler<UpdateNotificationTemplateCommand, Domain.Entities.Core.NotificationTemplate>
{
    private readonly TranslationService translationService;

    public UpdateNotificationTemplateCommandHandler(DAOContext context, IMapper mapper, TranslationService translationService) : base(context, mapper)
    {
        this.translationService = translationService;
    }

    protected override ICRUDDAORepository<Domain.Entities.Core.NotificationTemplate> GetCRUDDAORepository()
    {
        return _context.NotificationTemplateRepository;
    }

    public override async Task<ICommandResult> Handle(UpdateNotificationTemplateCommand request, CancellationToken cancellationToken)
    {
        var storedNotificationTemplate = (await GetCRUDDAORepository().GetAsync(request.Id)).Data.FirstOrDefault();

        // The keys use the stored template's id and follow the same
        // NotificationTemplate_{id}_Subject and _Content pattern as the create handler, so
        // existing translations are updated rather than duplicated under new keys.
        var savedSubject = await translationService.AddOrUpdate(request.Subject, $"NotificationTemplate_{storedNotificationTemplate.Id}_Subject");
        var savedContent = await translationService.AddOrUpdate(request.Content, $"NotificationTemplate_{storedNotificationTemplate.Id}_Content");

        // When AddOrUpdate returns null, the ids already on the request are kept.
        request.SubjectId = savedSubject?.Id ?? request.SubjectId;
        request.ContentId = savedContent?.Id ?? request.ContentId;

        mapper.Map(request, storedNotificationTemplate);

        // These are assigned after mapping, so the navigations hold the saved translation objects
        // whatever the mapper set. If a save returned null, the navigation becomes null.
        storedNotificationTemplate.Subject = savedSubject;
        storedNotificationTemplate.Content = savedContent;

        await _context.NotificationTemplateRepository.EditAsync(storedNotificationTemplate);
        await _context.CommitAsync();

        return new CommandResult
        {
            CommandStatus = ResultStatus.OK
        };
    }
}
