/*
 * Kind of issue comment with a translated name and description; CreateSystem builds one with a
 * SystemCode set.
 */
using Pelbefen.Domain.Entities.Common;
using Pelbefen.Domain.Entities.Core;
using Pelbefen.Domain.Entities.Translations;
using System;

namespace Pelbefen.Domain.Entities.HelpDesk
{
    public class IssueCommentType : BaseModel
    {
        public Translation Name { get; set; }
        public Guid? NameId { get; set; }

        public Translation Description { get; set; }
        public Guid? DescriptionId { get; set; }

        public Guid? SystemCode { get; set; }

        /// <summary>
        /// Texts arrive in PL, EN, DE, ES order but are passed to Translation.CreateSystem with
        /// English first. Keys come from key, so key Note gives IssueCommentTypeNote_Name and
        /// IssueCommentTypeNote_Description.
        /// </summary>
        public static IssueCommentType CreateSystem(
            string key,
            string namePL, string nameEN, string nameDE, string nameES,
            string descriptionPL, string descriptionEN, string descriptionDE, string descriptionES,
            Guid systemCode)
        {
            var commentType = new IssueCommentType
            {
                Name = Translation.CreateSystem($"IssueCommentType{key}_Name", nameEN, namePL, nameDE, nameES),
                Description = Translation.CreateSystem($"IssueCommentType{key}_Description", descriptionEN, descriptionPL, descriptionDE, descriptionES),
                SystemCode = systemCode
            };

            return commentType;
        }
    }
}
