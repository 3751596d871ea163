/*
 * Two view models for rows of object change history. The inline variant takes title, author and
 * date as plain values and reads the change kind from an integer Type. ObjectHistoryVM instead
 * derives date, label, author and change kind from nullable creation, removal and modification
 * fields and the linked attribute definition and users. Both produce a single Change text and can
 * translate their old and new value texts.
 */
using Pelbefen.Shared;
using Pelbefen.Web.Console.Models.CMDB.AttributeDefinition;
using Pelbefen.Web.Console.Models.Core.UserIdentity;
using Pelbefen.Web.Console.Services;
using System;
using System.ComponentModel.DataAnnotations;
using System.Threading.Tasks;

namespace Pelbefen.Web.Console.Models.Common
{
    public class ObjectHistortInlineVM
    {
        public Guid Id { get; set; }
        [Display(Name = "Label")]
        public string Title { get; set; }
        [Display(Name = "Attribute name")]
        public string Subtitle { get; set; }
        [Display(Name = "Old value")]
        public string OldValueText { get; set; }
        [Display(Name = "New value")]
        public string NewValueText { get; set; }
        [Display(Name = "Date")]
        public DateTime? Date { get; set; }
        [Display(Name = "Author")]
        public string Author { get; set; }
        public int Type { get; set; }
        public Guid? SystemAttributeCode { get; set; }
        /// <summary>
        /// Non-blank old text with a non-delete Type gives "old =&gt; new", so "A" and "B" give "A
        /// =&gt; B"; a delete shows only the old text; blank old text shows only the new text, even
        /// for a delete.
        /// </summary>
        public string Change
        {
            get
            {
                if (!string.IsNullOrWhiteSpace(OldValueText))
                    if (Type != (int)AttributeChangeType.Delete)
                        return $"{OldValueText} => {NewValueText}";
                    else
                        return OldValueText;

                return NewValueText;
            }
        }
        public async Task Translate(TranslationService translationService)
        {
            // Null texts are skipped, so only values that are present are sent for translation.
            if (OldValueText != null)
            {
                var translatedOldValue = await translationService.Translate(OldValueText);
                OldValueText = translatedOldValue;
            }
            if (NewValueText != null)
            {
                var translatedNewValue = await translationService.Translate(NewValueText);
                NewValueText = translatedNewValue;
            }
        }
    }
    public class ObjectHistoryVM : ITranslatable
    {
        public Guid Id { get; set; }

        public int HistoryType { get; set; }
        public Guid? AttributeDefinitionId { get; set; }

        [Display(Name = "Old value")]
        public string OldValueText { get; set; }

        [Display(Name = "New value")]
        public string NewValueText { get; set; }

        public Guid? OldValueId { get; set; }
        public Guid? NewValueId { get; set; }

        [Display(Name = "Created date")]
        public DateTime? CreatedDate { get; set; }

        [Display(Name = "Removed date")]
        public DateTime? RemovedDate { get; set; }

        [Display(Name = "Modified date")]
        public DateTime? ModifiedAt {  get; set; }

        // Display only
        [Display(Name = "Date")]
        public DateTime Date
        {
            get
            {
                // GetValueOrDefault turns null into MinValue, so one test covers both a missing
                // and an unset date; the first set date among created, removed and modified wins,
                // and MinValue comes back if none is set.
                if (CreatedDate.GetValueOrDefault() != DateTime.MinValue)
                    return CreatedDate.Value;
                if (RemovedDate.GetValueOrDefault() != DateTime.MinValue)
                    return RemovedDate.Value;
                if (ModifiedAt.GetValueOrDefault() != DateTime.MinValue)
                    return ModifiedAt.Value;

                return DateTime.MinValue;
            }
        }

        [Display(Name = "Label")]
        public string Title { get => AttributeDefinition?.LabelTranslated ?? "???"; }

        [Display(Name = "Attribute name")]
        public string Subtitle { get => AttributeDefinition?.Name ?? "???"; }

        public string Change
        {
            get
            {
                if (!string.IsNullOrWhiteSpace(OldValueText))
                    return RemovedById == null ? $"{OldValueText} => {NewValueText}" : OldValueText;

                return NewValueText;
            }
        }

        [Display(Name = "Author")]
        public string Author { get => "@" + (CreatedBy ?? RemovedBy ?? ModifiedBy)?.PersonFullName; }
        public Guid? CreatedById { get; set; }
        public Guid? RemovedById { get; set; }
        public Guid? ModifiedById { get; set; }
        public AttributeDefinitionVM AttributeDefinition { get; set; }
        public UserIdentityVM CreatedBy { get; set; }
        public UserIdentityVM RemovedBy { get; set; }
        public UserIdentityVM ModifiedBy { get; set; }
        public async Task Translate(TranslationService translationService)
        {
            if (OldValueText != null)
            {
                var translatedOldValue = await translationService.Translate(OldValueText);
                OldValueText = translatedOldValue;
            }
            if (NewValueText != null)
            {
                var translatedNewValue = await translationService.Translate(NewValueText);
                NewValueText = translatedNewValue;
            }
        }
        /// <summary>
        /// The first id present decides the change kind, in the order created, removed, modified; a
        /// row with none of them set also counts as Create.
        /// </summary>
        public AttributeChangeType Type => CreatedById != null ? AttributeChangeType.Create : RemovedById != null ? AttributeChangeType.Delete : ModifiedById != null ? AttributeChangeType.Update : AttributeChangeType.Create;
    }
}
