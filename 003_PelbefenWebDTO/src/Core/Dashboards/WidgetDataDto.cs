/*
 * Widget payload held as a single nullable string.
 */
using Pelbefen.Web.DTO.Common;

namespace Pelbefen.Web.DTO.Core.Dashboards;

public class WidgetDataDto : BaseDto
{
    public string? Data { get; set; }
}
