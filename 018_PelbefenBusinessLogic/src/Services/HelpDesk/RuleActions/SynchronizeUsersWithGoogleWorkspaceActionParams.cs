/*
 * Parameters for synchronizing users with Google Workspace: credential id, optional organization
 * id, user identification property and a queueing flag.
 */
using Pelbefen.Shared.Helpdesk;

namespace Pelbefen.BusinessLogic.Services.HelpDesk.RuleActions
{
    public class SynchronizeUsersWithGoogleWorkspaceActionParams
    {
        public Guid CredentialId { get; set; }
        public bool IsQueuable { get; set; }
        public Guid? OrganizationId { get; set; }
        public GoogleWorkspaceIdentificationProperty IdentificationProperty { get; set; }
    }
}
