/*
 * Links one software scan (ScanSoftwareId) to one unique installed program (UniqueARPId), with the
 * version, install date and user profile seen in that scan. UniqueARP and ScanARPRelations are
 * nullable, so they can be left unset when only keys are sent.
 */
using Pelbefen.Web.DTO.Common;

namespace Pelbefen.Web.DTO.AgentsInventory.SoftwareScan;

/// <summary>
/// One installed program found by a software scan.
/// </summary>
public class ScanArpDto : BaseDto
{
    public Guid Id { get; set; }
    public Guid ScanSoftwareId { get; set; }
    public Guid UniqueARPId { get; set; }
    public UniqueArpDto? UniqueARP { get; set; }
    public DateTime? InstallationDate { get; set; }
    public string? Version { get; set; }
    public string? UserProfile { get; set; }
    public List<ScanARPRelationDto>? ScanARPRelations { get; set; }
}
