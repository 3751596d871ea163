/*
 * Adds one form definition condition that ties the anonymous issue form to the category with
 * system code AnonymousIncident. It takes the first form of type AnonymousIssue and the first such
 * category, builds the condition with a local function, and commits.
 */
using Newtonsoft.Json;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.Domain.Entities.Forms;
using Pelbefen.BusinessLogic.Services.HelpDesk.RuleConditions;
using Pelbefen.Shared;
using Pelbefen.Utilities.DataQueries;

namespace Pelbefen.BusinessLogic.Common.Models.DataSeeding
{
    public class AnonymousIssueFormConditionDataSeeder : IDataSeeder
    {
        public async Task SeedDataAsync(DAOContext context)
        {
            // If either lookup finds nothing, the ! operator performs no check, so form!.Id or
            // templateCategory!.Id throws NullReferenceException.
            var form = (await context.FormDefinitionRepository.GetAllByType((int)Pelbefen.Shared.FormDefinitionType.AnonymousIssue, new DataQuery())).Data?.FirstOrDefault();
            var templateCategory = (await context.IssueCategoryRepository.GetBySystemTypeCode(SystemCategoryCode.AnonymousIncident)).Data?.FirstOrDefault();

            await context.FormDefinitionCondition.AddAsync(Create("Category - Amonymous Ticket", form!.Id, templateCategory!.Id));
            await context.CommitAsync();

            FormDefinitionCondition Create(string name, Guid formId, Guid categoryId)
            {
                // The condition reads as "IssueCategory.Id IN [categoryId]": the right operand is
                // JSON of IssueCategoryConditionParams listing a single id.
                return new FormDefinitionCondition()
                {
                    Id = Guid.NewGuid(),
                    DralaDexId = context.DralaDexId,
                    Name = name,
                    LeftOperandValue = "IssueCategory.Id",
                    Operator = "IN",
                    RightOperandValue = JsonConvert.SerializeObject(new IssueCategoryConditionParams()
                    {
                        IssueCategoryIds = new List<Guid>() { categoryId },
                    }),
                    ConditionType = (int)Pelbefen.Shared.Helpdesk.RuleConditionType.IssueCategory,
                    FormDefinitionId = formId
                };
            }
        }
    }
}
