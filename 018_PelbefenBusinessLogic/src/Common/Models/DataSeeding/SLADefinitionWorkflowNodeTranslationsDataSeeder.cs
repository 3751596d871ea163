/*
 * Moves legacy plain-text names and descriptions of SLA definitions and workflow nodes into
 * Translation records. For each record, the old text fills all four text slots, under a key such
 * as "SLADefinition_{Id}_Name". Entities are loaded with their Name and Description entries, so a
 * null navigation means no translation is linked yet; entities that already have one are skipped.
 * Workflow nodes include removed ones. Everything is saved by a single commit at the end.
 */
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.Utilities.DataQueries;

namespace Pelbefen.BusinessLogic.Common.Models.DataSeeding;

public class SLADefinitionWorkflowNodeTranslationsDataSeeder : IDataSeeder
{
    public async System.Threading.Tasks.Task SeedDataAsync(DAOContext context)
    {
        var SLADefinitions = (await context.SLADefinitionRepository
            .GetAllAsync(new DataQuery().AddWith("Name.Entries").AddWith("Description.Entries"))).Data;

        foreach (var slaDefinition in SLADefinitions)
        {
            // SLA definitions get a name translation only when legacy text exists. Workflow nodes
            // below do not require this.
            if (slaDefinition.Name == null && slaDefinition.NameOld != null)
            {
                Domain.Entities.Translations.Translation nameTranslation =
                    Domain.Entities.Translations.Translation.Create(
                        $"SLADefinition_{slaDefinition.Id}_Name",
                        slaDefinition.NameOld,
                        slaDefinition.NameOld,
                        slaDefinition.NameOld,
                        slaDefinition.NameOld
                    );

                // The Id is assigned before it is copied into NameId, so the link is set before
                // the commit.
                nameTranslation.Id = Guid.NewGuid();

                slaDefinition.NameId = nameTranslation.Id;
                await context.TranslationRepository.AddAsync(nameTranslation);
                // An entity missing both name and description is passed to EditAsync twice, once
                // per branch.
                await context.SLADefinitionRepository.EditAsync(slaDefinition);
            }

            if (slaDefinition.Description == null && slaDefinition.DescriptionOld != null)
            {
                Domain.Entities.Translations.Translation descriptionTranslation =
                    Domain.Entities.Translations.Translation.Create(
                        $"SLADefinition_{slaDefinition.Id}_Description",
                        slaDefinition.DescriptionOld,
                        slaDefinition.DescriptionOld,
                        slaDefinition.DescriptionOld,
                        slaDefinition.DescriptionOld
                    );

                descriptionTranslation.Id = Guid.NewGuid();

                slaDefinition.DescriptionId = descriptionTranslation.Id;
                await context.TranslationRepository.AddAsync(descriptionTranslation);
                await context.SLADefinitionRepository.EditAsync(slaDefinition);
            }
        }

        // Includes removed nodes, so their translations are created as well.
        var Nodes = (await context.WorkflowNodeRepository
            .GetAllIncludingRemovedAsync(new DataQuery().AddWith("Name.Entries").AddWith("Description.Entries"))).Data;

        foreach (var workflowNode in Nodes)
        {
            // Unlike SLA definitions, any node without a Name gets a translation. If NameOld is
            // null, all four entries are "".
            if (workflowNode.Name == null)
            {
                Domain.Entities.Translations.Translation nameTranslation =
                    Domain.Entities.Translations.Translation.Create(
                        $"WorkflowNode_{workflowNode.Id}_Name",
                        workflowNode.NameOld ?? "",
                        workflowNode.NameOld ?? "",
                        workflowNode.NameOld ?? "",
                        workflowNode.NameOld ?? ""
                    );

                nameTranslation.Id = Guid.NewGuid();

                workflowNode.NameId = nameTranslation.Id;
                await context.TranslationRepository.AddAsync(nameTranslation);
                await context.WorkflowNodeRepository.EditAsync(workflowNode);
            }

            // Descriptions are converted only when DescriptionOld is not null, for both entity
            // kinds.
            if (workflowNode.Description == null && workflowNode.DescriptionOld != null)
            {
                Domain.Entities.Translations.Translation descriptionTranslation =
                    Domain.Entities.Translations.Translation.Create(
                        $"WorkflowNode_{workflowNode.Id}_Description",
                        workflowNode.DescriptionOld,
                        workflowNode.DescriptionOld,
                        workflowNode.DescriptionOld,
                        workflowNode.DescriptionOld
                    );

                descriptionTranslation.Id = Guid.NewGuid();

                workflowNode.DescriptionId = descriptionTranslation.Id;
                await context.TranslationRepository.AddAsync(descriptionTranslation);
                await context.WorkflowNodeRepository.EditAsync(workflowNode);
            }
        }

        // Until this commit, the translations and the edited Ids are only staged in the context.
        await context.CommitAsync();
    }
}
