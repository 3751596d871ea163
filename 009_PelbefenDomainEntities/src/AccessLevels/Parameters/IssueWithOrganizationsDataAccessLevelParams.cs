/*
 * Holds an organization rule: own-organization and no-reporter-organization flags plus allowed
 * reporter organization ids.
 */
namespace Pelbefen.Domain.Entities.AccessLevels.Parameters;
public class IssueWithOrganizationsDataAccessLevelParams : DataAccessLevelParameters
{
    public bool MyOrganizations { get; set; } 
    public bool NoReporterOrganization { get; set; } 
    public List<Guid> AllowedReporterOrganizations { get; set; } = [];
}
