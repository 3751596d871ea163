/*
 * Binds the shared list-query handler to processing activities records. The constructor forwards
 * the data context and mapper to the base, and GetReadDAORepository returns the context's
 * ProcessingActivitiesRecord repository, typed as IReadDAORepository, for the base to read the
 * list from.
 */
using AutoMapper;
using Pelbefen.BusinessLogic.Common.Commands;
using Pelbefen.BusinessLogic.Common.Handlers;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.DataAccess.Core.Repositories.Common;
using Pelbefen.Web.DTO.Common.Commands;
using Pelbefen.Web.DTO.Settings.ProcessingActivitiesRecord.Queries;

namespace Pelbefen.BusinessLogic.Settings.ProcessingActivitiesRecord.QueryHandlers
{
    using Domain = Pelbefen.Domain.Entities.Settings;

    public class GetProcessingActivitiesRecordListQueryHandler : GetListQueryHandler<GetProcessingActivitiesRecordListQuery, Domain.ProcessingActivitiesRecord>
    {
        public GetProcessingActivitiesRecordListQueryHandler(DAOContext context, IMapper mapper) : base(context, mapper)
        {
        }

        protected override IReadDAORepository<Domain.ProcessingActivitiesRecord> GetReadDAORepository()
        {
            return _context.ProcessingActivitiesRecord;
        }
    }
}
