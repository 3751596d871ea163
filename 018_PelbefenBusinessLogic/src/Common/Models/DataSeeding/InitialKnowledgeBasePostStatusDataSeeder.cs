/*
 * Seeds knowledge-base post statuses as rows, in three stages. First it adds three add, edit and
 * remove permissions under the full-access knowledge-base permission and grants them to the admin
 * role once saved. Then it adds one translated status row per EKnowledgeBasePostStatus member, and
 * finally links existing posts to those rows. The Guids kept in the languages dictionary tie the
 * status rows to the post updates.
 */
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.Domain.Entities.HelpDesk;
using Pelbefen.Domain.Entities.Permissions;
using Pelbefen.Domain.Entities.Translations;
using Pelbefen.Shared;

namespace Pelbefen.BusinessLogic.Common.Models.DataSeeding
{
    public class InitialKnowledgeBasePostStatusDataSeeder : IDataSeeder
    {
        public async Task SeedDataAsync(DAOContext context)
        {
            // The FullAccessToKnowledgeBases permission must already exist, since its Id becomes
            // the ParentId of all three new permissions.
            var domainPerm = (await context.Permissions.GetAll((int)PermissionCode.FullAccessToKnowledgeBases)).Data.FirstOrDefault();
            var newPermissions = new List<Permission>
            {
                new((int)PermissionCode.PossibilityToAddKnowledgebasePostStatus, PermissionCode.PossibilityToAddKnowledgebasePostStatus.ToString(), context.DralaDexId, null)
                {
                    ParentId = domainPerm.Id
                },
                new((int)PermissionCode.PossibilityToEditKnowledgebasePostStatus, PermissionCode.PossibilityToEditKnowledgebasePostStatus.ToString(), context.DralaDexId, null)
                {
                    ParentId = domainPerm.Id
                },
                new((int)PermissionCode.PossibilityToRemoveKnowledgebasePostStatus, PermissionCode.PossibilityToRemoveKnowledgebasePostStatus.ToString(), context.DralaDexId, null)
                {
                    ParentId = domainPerm.Id
                },
            };
            foreach (var newPermission in newPermissions)
            {
                await context.Permissions.AddAsync(newPermission);
            }
            // The admin role is granted the three codes only when this commit saved at least one
            // row.
            if (await context.CommitAsync() > 0)
            {
                await MissingRolePermissionsService.AddForAdminRole(context, new List<int> { (int)PermissionCode.PossibilityToAddKnowledgebasePostStatus, (int)PermissionCode.PossibilityToEditKnowledgebasePostStatus, (int)PermissionCode.PossibilityToRemoveKnowledgebasePostStatus });
            }

            // Enum.GetValues returns members in order of their underlying values, which fixes the
            // order indexes assigned below.
            var statuses = Enum.GetValues(typeof(EKnowledgeBasePostStatus)).Cast<EKnowledgeBasePostStatus>().Select(v => new { Code = v, Name = v.ToString() });
            // Every enum member needs an entry here, since both loops index this dictionary
            // directly and a missing key throws KeyNotFoundException. Each entry's Guid becomes
            // that status row's Id.
            var languages = new Dictionary<EKnowledgeBasePostStatus, (string En, string Pl, string De, string Es, Guid Id)>
            {
                { EKnowledgeBasePostStatus.Draft, ("Draft", "Wersja robocza", "Entwurf", "Borrador", Guid.NewGuid()) },
                { EKnowledgeBasePostStatus.Review, ("Review", "W weryfikacji", "Rezension", "Revisión", Guid.NewGuid()) },
                { EKnowledgeBasePostStatus.Approved, ("Approved", "Zatwierdzony", "Genehmigt", "Aprobado", Guid.NewGuid()) },
                { EKnowledgeBasePostStatus.Scheduled, ("Scheduled", "Zaplanowany", "Geplant", "Programado", Guid.NewGuid()) },
                { EKnowledgeBasePostStatus.Published, ("Published", "Opublikowany", "Veröffentlicht", "Publicado", Guid.NewGuid()) },
                { EKnowledgeBasePostStatus.Expired, ("Expired", "Przedawniony", "Abgelaufen", "Caducado", Guid.NewGuid()) },
                { EKnowledgeBasePostStatus.Archived, ("Archived", "Zarchiwizowany", "Archiviert", "Archivado", Guid.NewGuid()) },
                { EKnowledgeBasePostStatus.Deleted, ("Deleted", "Usunięty", "Gelöscht", "Eliminado", Guid.NewGuid()) },
            };
            // pos++ yields the old value, so OrderIndex runs 100, 200, 300 and so on; with the
            // eight listed members the last one gets 800.
            var pos = 1;
            foreach (var status in statuses)
            {
                await context.KnowledgeBasePostStatusRepository.AddAsync(new KnowledgeBasePostStatus()
                {
                    Id = languages[status.Code].Id,
                    Name = Translation.CreateSystem("KnowledgeBasePostStatus_Name_" + status.Name, languages[status.Code].En, languages[status.Code].Pl, languages[status.Code].De, languages[status.Code].Es),
                    OrderIndex = 100 * pos++,
                    SystemStatusCode = status.Code,
                });
            }

            // Posts are read after the status rows are added but before the commit, so the new ids
            // are assigned in memory and saved along with the rows.
            var knowledgeBasePosts = (await context.KnowledgeBasePostRepository.GetAllAsync()).Data;
            foreach (var post in knowledgeBasePosts)
            {
                // Maps each post's existing enum Status to the new status row; a post with a null
                // Status is left unlinked.
                if (post.Status == null) continue;
                post.PostStatusId = languages[post.Status.Value].Id;
                await context.KnowledgeBasePostRepository.EditAsync(post);
            }

            // This one commit saves both the status rows and the post edits.
            await context.CommitAsync();
        }
    }
}
