/*
 * Widget-definition list query with four optional filters: module, system type code, widget type,
 * and a dashboard id to exclude.
 */
using MediatR;
using System;
using Pelbefen.Shared.Common;
using Pelbefen.Web.DTO.Common;
using Pelbefen.Web.DTO.Common.Queries;

namespace Pelbefen.Web.DTO.Core.WidgetDefinition.Queries;


public class GetWidgetDefinitionListQuery : BaseListQuery
{
    public MHModule? Module { get; set; }
    public Guid? SystemTypeCode { get; set; }
    public string WidgetType { get; set; }
    public Guid? ExcludeDashboardId { get; set; }
}
