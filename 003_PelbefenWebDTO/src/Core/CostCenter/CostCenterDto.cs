/*
 * Read model of a cost center: name, number and sub-number, description, attribute values and file
 * attachments.
 */
using Pelbefen.Web.DTO.CMDB.AttributeDefinition;
using Pelbefen.Web.DTO.Common;
using Pelbefen.Web.DTO.Core.FileResource;
using Pelbefen.Web.DTO.Core.Organization;

namespace Pelbefen.Web.DTO.Core.CostCenter;

public class CostCenterDto : BaseDto
{
    public Guid Id { get; set; }
    public string Name { get; set; }
    public string Number { get; set; }
    public string SubNumber { get; set; }
    public string Description { get; set; }
    /// <summary>
    /// The null! initializer only silences nullable warnings. The list is still null until it is
    /// assigned.
    /// </summary>
    public List<AttributeValueDto> AttributeValues { get; set; } = null!;
    public List<FileResourceDto> FileAttachments { get; set; } = null!;
}
