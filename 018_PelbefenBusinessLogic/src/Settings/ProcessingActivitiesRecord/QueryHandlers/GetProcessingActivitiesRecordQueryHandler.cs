/*
 * Binds the shared single-item query handler to processing activities records. Context and mapper
 * go to the base constructor, and GetReadDAORepository hands the base the context's
 * ProcessingActivitiesRecord repository through its read interface.
 */
using AutoMapper;
using Pelbefen.BusinessLogic.Common.Commands;
using Pelbefen.BusinessLogic.Common.Handlers;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.DataAccess.Core.Repositories.Common;
using Pelbefen.Web.DTO.Settings.ProcessingActivitiesRecord.Queries;

namespace Pelbefen.BusinessLogic.Settings.ProcessingActivitiesRecord.QueryHandlers
{
    using Domain = Pelbefen.Domain.Entities.Settings;

    public class GetProcessingActivitiesRecordQueryHandler : GetQueryHandler<GetProcessingActivitiesRecordQuery, Domain.ProcessingActivitiesRecord>
    {
        public GetProcessingActivitiesRecordQueryHandler(DAOContext context, IMapper mapper) : base(context, mapper)
        {
        }

        protected override IReadDAORepository<Domain.ProcessingActivitiesRecord> GetReadDAORepository()
        {
            return _context.ProcessingActivitiesRecord;
        }
    }
}
