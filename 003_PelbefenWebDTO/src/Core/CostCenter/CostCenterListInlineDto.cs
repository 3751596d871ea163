/*
 * Compact cost center row with id, name, number and sub-number, leaving out the description and
 * attachments.
 */
using Pelbefen.Web.DTO.Common;

namespace Pelbefen.Web.DTO.Core.CostCenter;

public class CostCenterListInlineDto : BaseDto
{
    public Guid Id { get; set; }
    public string Name { get; set; }
    public string Number { get; set; }
    public string SubNumber { get; set; }
}
