/*
 * Binds the shared delete-command handler to processing activities records. Context and mapper go
 * to the base constructor, and GetCRUDDAORepository returns the same ProcessingActivitiesRecord
 * repository that the create and update handlers use.
 */
using AutoMapper;
using Pelbefen.BusinessLogic.Common.Handlers;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.DataAccess.Core.Repositories.Common;
using Pelbefen.Web.DTO.Settings.ProcessingActivitiesRecord.Commands;

namespace Pelbefen.BusinessLogic.Settings.ProcessingActivitiesRecord.CommandHandlers
{
    using Domain = Pelbefen.Domain.Entities.Settings;

    public class DeleteProcessingActivitiesRecordCommandHandler : DeleteCommandHandler<DeleteProcessingActivitiesRecordCommand, Domain.ProcessingActivitiesRecord>
    {
        public DeleteProcessingActivitiesRecordCommandHandler(DAOContext context, IMapper mapper) : base(context, mapper)
        {
        }

        protected override ICRUDDAORepository<Domain.ProcessingActivitiesRecord> GetCRUDDAORepository()
        {
            return _context.ProcessingActivitiesRecord;
        }
    }
}
