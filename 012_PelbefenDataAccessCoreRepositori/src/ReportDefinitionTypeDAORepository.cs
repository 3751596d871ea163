using AutoMapper;
using Microsoft.EntityFrameworkCore;
using Pelbefen.DataAccess.Core.Helpers;
using Pelbefen.DataAccess.Core.Repositories.Common;
using Pelbefen.DataAccess.Entities.Models;
using Pelbefen.Domain.Entities.AccessLevels.Levels;
using Pelbefen.Domain.Entities.ReportDefinitions;
using Pelbefen.Shared;
using Pelbefen.Shared.Common;
using Pelbefen.Web.DTO.Reports.ReportDefinitionType.Queries;

namespace Pelbefen.DataAccess.Core.Repositories;

/// <summary>
/// Report Definition Type Data access object repository
/// </summary>
public class ReportDefinitionTypeDAORepository(EntityContext context, IMapper mapper)
    : CRUDDAORepository<ReportDefinitionType, ReportDefinitionTypeEF>(context, mapper)
{
    /// <summary>
    /// Determinate Report definition entity repository
    /// </summary>
    /// <returns></returns>
    protected override DbSet<ReportDefinitionTypeEF> GetEntityRepository()
    {
        return _context.ReportDefinitionType;
    }

    public Task<DataAccessResult<ReportDefinitionType>> GetAllForReportAsync(
        List<ReportDataAccessLevel> accessLevels,
        Guid userId,
        ChartReportModule? module,
        GetReportDefinitionTypeListQuery request)
    {
        IQueryable<ReportDefinitionTypeEF> dbQuery = _context.ReportDefinitionType;
        // Hidden report types are never listed; only rows with Hidden false pass this filter.
        dbQuery = dbQuery.Where(x => x.Hidden == false);

        if (module.HasValue)
        {
            // The filter compares the enum's integer value with the stored column, so a null
            // module leaves every module in the list.
            dbQuery = dbQuery.Where(x => x.Module == (int)module);
        }

        //Undefined module with no BO selected means undefined BO
        request.BusinessObject = (int?)DeterminateBusinessObjectBasedOnModuleWhenBoIsNull(module, request.BusinessObject);

        //Selected BO
        if (request.BusinessObject.HasValue)
        {
            // The business object value may have been rewritten by the step above, so an Undefined
            // module with no business object still narrows the list to the Undefined business
            // object.
            dbQuery = dbQuery.Where(x => x.BusinessObject == request.BusinessObject.Value);
        }

        dbQuery = dbQuery.OrderBy(x => x.ReportType);

        return GetAllAsync(dbQuery, request);
    }

    /// <summary>
    /// With no business object given, only the Undefined module maps to
    /// BusinessObjectType.Undefined; any other module, or none, returns null, which means no
    /// business object filter.
    /// </summary>
    private BusinessObjectType? DeterminateBusinessObjectBasedOnModuleWhenBoIsNull(
        ChartReportModule? module,
        int? bo)
    {
        //Undefined controller, mean undefined BO.. that is ok..
        if (!bo.HasValue && module == ChartReportModule.Undefined)
            return BusinessObjectType.Undefined;

        //Undefined bo anyway
        if (!bo.HasValue)
            return null;

        // The integer is cast as it stands, so a value outside the enum's defined members passes
        // through unchanged.
        return (BusinessObjectType)bo.Value;
    }

    /// <summary>
    /// Get report definition type by system code
    /// </summary>
    /// <param name="systemCode"></param>
    /// <returns></returns>
    public ReportDefinitionType? GetBySystemCodeAsync(Guid systemCode)
    {
        // This is a synchronous query despite the method name; it returns the first match if
        // several rows share the code.
        var entity = _context.ReportDefinitionType.FirstOrDefault(x => x.SystemCode == systemCode);

        if (entity is null)
        {
            return null;
        }

        return mapper.Map<ReportDefinitionType>(entity);
    }

    /// <summary>
    /// Check repository if system code already exist
    /// </summary>
    /// <param name="systemCode"></param>
    /// <returns></returns>
    public Task<bool> ExistsBySystemCode(Guid systemCode)
    {
        return _context.ReportDefinitionType.Where(x => x.SystemCode == systemCode).AnyAsync();
    }

    /// <summary>
    /// Hide report from list. Method will not ask for permission, be careful.
    /// </summary>
    /// <param name="systemCode"></param>
    /// <returns></returns>
    public async Task HideAsync(Guid systemCode)
    {
        var dbQuery = _context.ReportDefinitionType.Where(x => x.SystemCode == systemCode);

        // ExecuteUpdateAsync writes straight to the database and bypasses the change tracker, so
        // tracked copies of these rows keep the old Hidden value.
        await dbQuery.ExecuteUpdateAsync(x =>
            x.SetProperty(y => y.Hidden, true));
    }

    public async Task ChangeOrderIndex(Guid systemCode, int orderIndex)
    {
        var dbQuery = _context.ReportDefinitionType.Where(x => x.SystemCode == systemCode);

        // Every row with this system code gets the same index, and nothing shifts the other rows
        // or checks for duplicate indexes.
        await dbQuery.ExecuteUpdateAsync(x =>
            x.SetProperty(y => y.OrderIndex, orderIndex));
    }

    /// <summary>
    /// Change order index of reports of given type.
    /// </summary>
    /// <param name="type">Pelbefen.Shared.Reports.ReportTypeEnum</param>
    /// <param name="orderIndex"></param>
    /// <returns></returns>
    public async Task ChangeOrderIndex(Shared.Reports.ReportTypeEnum type, int orderIndex)
    {
        // Every report of this type receives the same order index, so the order among them is left
        // to the query.
        var dbQuery = _context.ReportDefinitionType.Where(x => x.ReportType == (int)type);

        await dbQuery.ExecuteUpdateAsync(x =>
            x.SetProperty(y => y.OrderIndex, orderIndex));
    }

    public async Task ChangeVisibility(Guid systemCode, bool hidden)
    {
        var dbQuery = _context.ReportDefinitionType.Where(x => x.SystemCode == systemCode);

        await dbQuery.ExecuteUpdateAsync(x =>
            x.SetProperty(y => y.Hidden, hidden));
    }
}
