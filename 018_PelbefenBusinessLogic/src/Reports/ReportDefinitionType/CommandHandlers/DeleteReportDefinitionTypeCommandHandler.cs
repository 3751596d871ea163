/*
 * Ties delete commands for report definition types to the generic delete handler; the base class
 * does the lookup and removal, and this class only chooses the repository.
 */
using AutoMapper;
using Pelbefen.BusinessLogic.Common.Handlers;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.DataAccess.Core.Repositories.Common;
using Pelbefen.Web.DTO.Reports.ReportDefinitionType.Commands;

namespace Pelbefen.BusinessLogic.Reports.ReportDefinitionType.CommandHandlers;

/// <summary>
/// Deletes a report type by id through the shared delete handler.
/// </summary>
public class DeleteReportDefinitionTypeCommandHandler(DAOContext context, IMapper mapper) : DeleteCommandHandler<DeleteReportDefinitionTypeCommand, Domain.Entities.ReportDefinitions.ReportDefinitionType>(context, mapper)
{
    /// <summary>
    /// Gives the base handler the report definition type repository of the injected context, which
    /// is where the row is removed from.
    /// </summary>
    protected override ICRUDDAORepository<Domain.Entities.ReportDefinitions.ReportDefinitionType> GetCRUDDAORepository() => _context.ReportDefinitionTypeRepository;
}
