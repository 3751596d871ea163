/*
 * Ties update commands for report definition types to the generic update handler; the base class
 * does the mapping and editing, and this class only chooses the repository.
 */
using AutoMapper;
using Pelbefen.BusinessLogic.Common.Handlers;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.DataAccess.Core.Repositories.Common;
using Pelbefen.Web.DTO.Reports.ReportDefinitionType.Commands;

namespace Pelbefen.BusinessLogic.Reports.ReportDefinitionType.CommandHandlers;

/// <summary>
/// Updates a report type through the shared update handler.
/// </summary>
public class UpdateReportDefinitionTypeCommandHandler(DAOContext context, IMapper mapper) : UpdateCommandHandler<UpdateReportDefinitionTypeCommand, Domain.Entities.ReportDefinitions.ReportDefinitionType>(context, mapper)
{
    /// <summary>
    /// Gives the base handler the report definition type repository of the injected context, which
    /// is where the mapped changes are written.
    /// </summary>
    protected override ICRUDDAORepository<Domain.Entities.ReportDefinitions.ReportDefinitionType> GetCRUDDAORepository() => _context.ReportDefinitionTypeRepository;
}
