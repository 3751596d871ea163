/*
 * Returns report data on attribute value changes of configuration items. Handle builds an
 * AssetManagementReportDataBuilder from the context, user service and conditional group service.
 * It calls AttributeValueChange with the request, Aggregate (or its default when null),
 * ChartCategoryField parsed as a Guid and the caller's id, then wraps the rows in a
 * DataAccessResult.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using MediatR;
using Pelbefen.BusinessLogic.Common.Commands;
using Pelbefen.BusinessLogic.Common.Services;
using Pelbefen.BusinessLogic.Core.Services;
using Pelbefen.BusinessLogic.Services.AssetManagement.Reports;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.DataAccess.Core.Helpers;
using Pelbefen.Web.DTO.Common.Commands;
using Pelbefen.Web.DTO.Reports.ReportData;
using Pelbefen.Web.DTO.Reports.ReportData.Queries;

namespace Pelbefen.BusinessLogic.CMDB.Asset.QueryHandlers;

public class GetCiCurrencyAttributeChangeReportDataListQueryHandler : IRequestHandler<GetCiCurrencyAttributeChangeReportDataListQuery, ICommandResult>
{
    private readonly DAOContext context;

    private readonly ICallingUserService userService;

    private readonly UserConditionalGroupService conditionalService;

    public GetCiCurrencyAttributeChangeReportDataListQueryHandler(DAOContext context, ICallingUserService userService, UserConditionalGroupService conditionalService)
    {
        this.context = context;
        this.userService = userService;
        this.conditionalService = conditionalService;
    }

    public async Task<ICommandResult> Handle(GetCiCurrencyAttributeChangeReportDataListQuery request, CancellationToken cancellationToken)
    {
        var ciattributevaluechangeBuilder = new AssetManagementReportDataBuilder(context, userService, conditionalService);
        // new Guid throws when ChartCategoryField is null or is not a valid Guid string, so the
        // field must hold an id.
        var ciattributeValueChange = new DataAccessResult<ReportAttributeValueChangeDto>(await ciattributevaluechangeBuilder.AttributeValueChange(request, request.Aggregate.GetValueOrDefault(), new Guid(request.ChartCategoryField), userService.UserId));
        
        // The wrapped rows are set to page 0 before the result is returned.
        ciattributeValueChange.SetPage(0);

        return new CommandResult(ciattributeValueChange);
    }
}
