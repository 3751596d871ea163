/*
 * Adds the permission to change an issue type under the full-access-to-issues permission, together
 * with a CMDB event for a changed issue type, and stores both with one commit. It then grants the
 * permission to the admin role and the issue assignee person. The event name is chosen from the
 * user's language, and the two static helpers build the entities.
 */
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.Domain.Entities.Core;
using Pelbefen.Domain.Entities.Permissions;
using Pelbefen.Domain.Entities.Translations;
using Pelbefen.Shared;
using Pelbefen.Shared.Common;

namespace Pelbefen.BusinessLogic.Common.Models.DataSeeding
{
    /// <summary>
    /// Dodanie uprawnień i zdarzenia do zmiany typu zgłosznenia
    /// </summary>
    public class ChangeIssueTypeDataSeeder : IDataSeeder
    {
        public async Task SeedDataAsync(DAOContext context)
        {
            // Only EN_US, PL_PL and DE_DE set a name; for any other language transl1 keeps its
            // initial value.
            var transl1 = "";

            if (context.UserLanguage == LanguageCode.EN_US)
            {
                transl1 = "Changing the type of a ticket";
            }
            else if (context.UserLanguage == LanguageCode.PL_PL)
            {
                transl1 = "Zmiana typu zgłoszenia";

            }
            else if (context.UserLanguage == LanguageCode.DE_DE)
            {
                transl1 = "Änderung des Typs einer Ausgabe";
            }


            // The issues permission must already exist, since its id is read through .Value with
            // no null check.
            var issuePageCodes = await context.Permissions.GetPermissionIdByCode((int)PermissionCode.FullAccessToIssues);
            var changeCIDescriptionPermission = CreatePermission(PermissionCode.PossibilityToChangeIssueType, issuePageCodes!.Value, context);

            await context.Permissions.AddAsync(changeCIDescriptionPermission);

            var changeMessageType = CreateEventDefinition((int)Pelbefen.Shared.EventType.ChangedIssueType, transl1, context);

            await context.EventDefinitionRepository.AddAsync(changeMessageType);

            // One commit stores both the permission and the event before the role services are
            // given the code.
            await context.CommitAsync();

            await MissingRolePermissionsService.AddForAdminRole(
                context,
                [(int)PermissionCode.PossibilityToChangeIssueType]);

            await MissingRolePermissionsService.AddForIssueAsigneePerson(
                context,
                [(int)PermissionCode.PossibilityToChangeIssueType]);
        }

        /// <summary>
        /// Builds an event with a new id in the CMDB module; the caller supplies the event code and
        /// name.
        /// </summary>
        static private EventDefinition CreateEventDefinition(int eventCode, string name, DAOContext context)
        {
            return new EventDefinition
            {
                Id = Guid.NewGuid(),
                DralaDexId = context.DralaDexId,
                Module = (int)MHModule.CMDB,
                Code = eventCode,
                Name = name,
                Description = ""
            };
        }

        static private Permission CreatePermission(PermissionCode code, Guid parentId, DAOContext context)
        {
            return new Permission((int)code, code.ToString(), context.DralaDexId)
            {
                ParentId = parentId,
            };
        }
    }
}
