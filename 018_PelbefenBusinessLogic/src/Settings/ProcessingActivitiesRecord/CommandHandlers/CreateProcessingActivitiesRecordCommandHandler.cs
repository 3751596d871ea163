/*
 * Binds the shared create-command handler to processing activities records. The constructor passes
 * the context and mapper to the base, and GetCRUDDAORepository returns the context's
 * ProcessingActivitiesRecord repository for the base to store the new entity through.
 */
using AutoMapper;
using Pelbefen.BusinessLogic.Common.Handlers;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.DataAccess.Core.Repositories.Common;
using Pelbefen.Web.DTO.Settings.ProcessingActivitiesRecord.Commands;

namespace Pelbefen.BusinessLogic.Settings.ProcessingActivitiesRecord.CommandHandlers
{
    using Domain = Pelbefen.Domain.Entities.Settings;

    public class CreateProcessingActivitiesRecordCommandHandler : CreateCommandHandler<CreateProcessingActivitiesRecordCommand, Domain.ProcessingActivitiesRecord>
    {
        public CreateProcessingActivitiesRecordCommandHandler(DAOContext context, IMapper mapper) : base(context, mapper)
        {
        }

        protected override ICRUDDAORepository<Domain.ProcessingActivitiesRecord> GetCRUDDAORepository()
        {
            return _context.ProcessingActivitiesRecord;
        }
    }
}
