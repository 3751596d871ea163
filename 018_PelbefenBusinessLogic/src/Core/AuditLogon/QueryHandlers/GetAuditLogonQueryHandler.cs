using AutoMapper;
using Pelbefen.BusinessLogic.Common.Commands;
using Pelbefen.BusinessLogic.Common.Handlers;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.Web.DTO.Core.AuditLogon.Queries;
using Pelbefen.Web.DTO.Common.Commands;
using Pelbefen.DataAccess.Core.Repositories.Common;
using Pelbefen.Domain.Entities.Audits;

namespace Pelbefen.BusinessLogic.Core.AuditLogon.QueryHandlers
{
    /// <summary>
    /// Handles retrieval queries for the logon audit list.
    /// </summary>
    public class GetAuditLogonQueryHandler : GetListQueryHandler<GetAuditLogonListQuery, Domain.Entities.Audits.AuditLogon>
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="GetAuditLogonQueryHandler"/> class.
        /// </summary>
        /// <param name="context">The data access context.</param>
        /// <param name="mapper">The object mapper.</param>
        public GetAuditLogonQueryHandler(DAOContext context, IMapper mapper) : base(context, mapper)
        {
        }

        /// <summary>
        /// Gets the read-only repository interface for entity retrieval.
        /// </summary>
        /// <returns>The repository interface.</returns>
        protected override IReadDAORepository<Domain.Entities.Audits.AuditLogon> GetReadDAORepository()
        {
            // The repository comes from isr, not _context; paging and filtering are left to the
            // base list handler.
            return _context.AuditLogonRepository;
        }
    }
}
