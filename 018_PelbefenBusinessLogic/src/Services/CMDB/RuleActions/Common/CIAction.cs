/*
 * Fills configuration item placeholders into e-mail texts for rule actions. The overload taking
 * SendEmailCIActionParams walks each language of the contents translation and passes To, subject
 * and contents to the per-language overload, which rewrites only the contents through
 * ReplaceTextPlaceholderFields. That method expands a $ConfigurationItems block once per id;
 * without a block it fills the whole text from the first id. ReplaceText looks up each name
 * through the shared DAOContext.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using System.Threading.Tasks;
using Pelbefen.BusinessLogic.Services.CMDB.RuleActions.Common;
using Pelbefen.BusinessLogic.Services.HelpDesk.RuleActions.Common;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.Shared;

namespace Pelbefen.BusinessLogic.Services.CMDB.RuleActions.Common
{
    public class CIAction
    {
        protected Guid ciId { get; private set; }
        protected DAOContext context { get; private set; }
        /// <summary>
        /// Optional ids of the triggering action, rule and workflow node; only the five-argument
        /// constructor sets them, and the two-argument one leaves them null.
        /// </summary>
        protected Guid? ActionId { get; private set; }
        protected Guid? RuleId { get; private set; }
        protected Guid? WorkflowNodeId { get; private set; }

        public CIAction(Guid ciId, DAOContext context)
        {
            this.ciId = ciId;
            this.context = context;
        }

        public CIAction(Guid ciId, DAOContext context, Guid actionId, Guid? ruleId, Guid? workflowNodeId) : this(ciId, context)
        {
            ActionId = actionId;
            RuleId = ruleId;
            WorkflowNodeId = workflowNodeId;
        }

        /// <summary>
        /// Languages come from the contents translation only, so a subject in a language with no
        /// contents entry is dropped. With no contents entries the result holds empty translations
        /// and To stays unset. Each pass reassigns To with the same unchanged value.
        /// </summary>
        public async Task<SendEmailCIActionParams> ReplacePlaceholderFields(SendEmailCIActionParams _params, List<Guid> ciIds)
        {
            SendEmailCIActionParams result = new SendEmailCIActionParams()
            {
                SubjectTranslationsDecoded = new Domain.Entities.Translations.Translation(),
                ContentsTranslationsDecoded = new Domain.Entities.Translations.Translation(),
                PreferSingleMailWithMultipleRecipients = _params.PreferSingleMailWithMultipleRecipients
            };
            foreach (var entry in _params.ContentsTranslationsDecoded.Entries)
            {
                var fieldsWithPlaceholders = await ReplacePlaceholderFields(new FieldsWithPlaceholders()
                {
                    To = _params.To,
                    Subject = _params.SubjectTranslationsDecoded.GetText(entry.LanguageCode),
                    Contents = _params.ContentsTranslationsDecoded.GetText(entry.LanguageCode)

                }, entry.LanguageCode, ciIds);

                result.To = fieldsWithPlaceholders.To;
                result.SubjectTranslationsDecoded.Entries.Add(new Domain.Entities.Translations.TranslationEntryDO(
                    fieldsWithPlaceholders.Subject,
                    entry.LanguageCode
                ));
                result.ContentsTranslationsDecoded.Entries.Add(new Domain.Entities.Translations.TranslationEntryDO(
                    fieldsWithPlaceholders.Contents,
                    entry.LanguageCode
                ));
            }

            return result;
        }

        /// <summary>
        /// To and Subject pass through untouched; only Contents gets its placeholders replaced, and
        /// IncludeAttachments is carried over.
        /// </summary>
        public async Task<FieldsWithPlaceholders> ReplacePlaceholderFields(FieldsWithPlaceholders fields, LanguageCode languageCode, List<Guid> ciIds)
        {
            string finalTo = fields.To;
            string finalSubject = fields.Subject;
            string finalContents = fields.Contents;

            finalContents = await ReplaceTextPlaceholderFields(finalContents, ciIds);

            return new FieldsWithPlaceholders()
            {
                To = finalTo,
                Contents = finalContents,
                Subject = finalSubject,
                IncludeAttachments = fields.IncludeAttachments
            };
        }

        private async Task<string> ReplaceTextPlaceholderFields(string text, List<Guid> ciIds)
        {
            if (string.IsNullOrEmpty(text)) return string.Empty;

            string result = text;

            // Because [^`]* is greedy, one match runs from the first Begin marker to the last End
            // marker, as long as no backtick lies between them; only that first match is expanded.
            Regex ciParts = new Regex(@"\$ConfigurationItems\.Begin[^`]*\$ConfigurationItems\.End");

            if (ciParts.IsMatch(result))
            {
                Match m = ciParts.Match(result);
                string val = m.Value;
                string pattern = val.Replace("$ConfigurationItems.Begin", "").Replace("$ConfigurationItems.End", "");


                string finalResult = "";
                Regex row = new Regex(@"\$Row\.Begin[^`]*\$Row\.End");
                Regex alterRow = new Regex(@"\$AlternativeRow\.Begin[^`]*\$AlternativeRow\.End");

                // With both row blocks present, only their inner texts are used and anything else
                // inside the outer block is dropped. Rows alternate, so ids a, b, c give Row(a),
                // AlternativeRow(b), Row(c).
                if (row.IsMatch(pattern) && alterRow.IsMatch(pattern))
                {
                    Match m1 = row.Match(pattern);
                    Match m2 = alterRow.Match(pattern);

                    string val1 = m1.Value;
                    string val2 = m2.Value;

                    string patternRow = val1.Replace("$Row.Begin", "").Replace("$Row.End", "");
                    string patternAlternativeRow = val2.Replace("$AlternativeRow.Begin", "").Replace("$AlternativeRow.End", "");

                    for (int i = 0; i < ciIds.Count; i++)
                    {
                        if (i % 2 == 0)
                        {
                            finalResult += await ReplaceText(patternRow, ciIds[i]);
                        }
                        else
                        {
                            finalResult += await ReplaceText(patternAlternativeRow, ciIds[i]);
                        }
                    }
                }
                else
                {
                    // Without both row blocks, the whole inner text is repeated once per id, so
                    // two ids give two copies, each with its own name filled in.
                    foreach (var ciId in ciIds)
                    {
                        finalResult += await ReplaceText(pattern, ciId);
                    }
                }
                // Every occurrence of the matched block, markers included, becomes the generated
                // rows; placeholders outside the block are left unreplaced.
                result = result.Replace(val, finalResult);
            }
            else
            {
                // With no block, the whole text is filled from the first id in the list only.
                result = await ReplaceText(result, ciIds.FirstOrDefault());
            }

            return result;
        }

        /// <summary>
        /// Returns the text unchanged when no id is given or the token is absent. Otherwise one
        /// repository call fetches the name, and every occurrence of the exact, case-sensitive
        /// token is replaced.
        /// </summary>
        private async Task<string> ReplaceText(string text, Guid? ciId)
        {
            string result = text;
            if (!ciId.HasValue) return result;
            if (text.Contains("{ConfigurationItem.Name}"))
            {
                result = text.Replace(
                    "{ConfigurationItem.Name}",
                    await context.ConfigurationItemRepository.GetConfigurationItemName(ciId.Value)
                );
            }

            return result;
        }
    }
}
