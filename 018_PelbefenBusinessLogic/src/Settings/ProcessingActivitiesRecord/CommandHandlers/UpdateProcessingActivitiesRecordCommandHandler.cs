/*
 * Binds the shared update-command handler to processing activities records. The constructor
 * forwards context and mapper to the base, and GetCRUDDAORepository supplies the context's
 * ProcessingActivitiesRecord repository, the one the create and delete handlers also return.
 */
using AutoMapper;
using Pelbefen.BusinessLogic.Common.Handlers;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.DataAccess.Core.Repositories.Common;
using Pelbefen.Web.DTO.Settings.ProcessingActivitiesRecord.Commands;

namespace Pelbefen.BusinessLogic.Settings.ProcessingActivitiesRecord.CommandHandlers
{
    using Domain = Pelbefen.Domain.Entities.Settings;

    public class UpdateProcessingActivitiesRecordCommandHandler : UpdateCommandHandler<UpdateProcessingActivitiesRecordCommand, Domain.ProcessingActivitiesRecord>
    {
        public UpdateProcessingActivitiesRecordCommandHandler(DAOContext context, IMapper mapper) : base(context, mapper)
        {
        }

        protected override ICRUDDAORepository<Domain.ProcessingActivitiesRecord> GetCRUDDAORepository()
        {
            return _context.ProcessingActivitiesRecord;
        }
    }
}
