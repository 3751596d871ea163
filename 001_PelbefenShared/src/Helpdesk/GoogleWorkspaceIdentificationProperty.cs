/*
 * Selects matching a Google Workspace identity by email or by id.
 */
namespace Pelbefen.Shared.Helpdesk
{
    public enum GoogleWorkspaceIdentificationProperty
    {
        EmailAddress = 0,
        Id = 1
    }
}
