/*
 * Ties create commands for report definition types to the generic create handler; the base class
 * does the mapping and saving, and this class only chooses the repository.
 */
using AutoMapper;
using Pelbefen.BusinessLogic.Common.Handlers;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.DataAccess.Core.Repositories.Common;
using Pelbefen.Web.DTO.Reports.ReportDefinitionType.Commands;

namespace Pelbefen.BusinessLogic.Reports.ReportDefinitionType.CommandHandlers;

/// <summary>
/// Adds a report type through the shared create handler.
/// </summary>
public class CreateReportDefinitionTypeCommandHandler(DAOContext context, IMapper mapper) : CreateCommandHandler<CreateReportDefinitionTypeCommand, Domain.Entities.ReportDefinitions.ReportDefinitionType>(context, mapper)
{
    /// <summary>
    /// Gives the base handler the report definition type repository of the injected context, which
    /// is where the mapped entity is added.
    /// </summary>
    protected override ICRUDDAORepository<Domain.Entities.ReportDefinitions.ReportDefinitionType> GetCRUDDAORepository() => _context.ReportDefinitionTypeRepository;
}
