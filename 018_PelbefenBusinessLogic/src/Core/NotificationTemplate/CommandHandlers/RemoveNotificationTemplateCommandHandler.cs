/*
 * Deletes a notification template using the inherited DeleteCommandHandler behaviour. The only
 * thing defined here is that the context's template repository is the one it works on.
 */
using AutoMapper;
using Pelbefen.BusinessLogic.Common.Handlers;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.DataAccess.Core.Repositories.Common;
using Pelbefen.Web.DTO.Core.NotificationTemplate.Commands;

namespace Pelbefen.BusinessLogic.Core.NotificationTemplate.CommandHandlers;

internal class RemoveNotificationTemplateCommandHandler : DeleteCommandHandler<RemoveNotificationTemplateCommand, Domain.Entities.Core.NotificationTemplate>
{

    public RemoveNotificationTemplateCommandHandler(DAOContext context, IMapper mapper) : base(context, mapper)
    {
    }

    protected override ICRUDDAORepository<Domain.Entities.Core.NotificationTemplate> GetCRUDDAORepository()
    {
        return _context.NotificationTemplateRepository;
    }
}
