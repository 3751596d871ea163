/*
 * Fills email placeholders with data from configuration-item relations. The parameter-level
 * ReplacePlaceholderFields goes through each content language, sends that language's subject and
 * contents through the field-level overload, and rebuilds the translations; only the contents are
 * substituted. ReplaceTextPlaceholderFields repeats a $CIRelations block once per relation,
 * optionally alternating two row templates, and ReplaceText fills the brace placeholders for a
 * single relation through repository lookups.
 */
using Pelbefen.BusinessLogic.Services.HelpDesk.RuleActions.Common;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.Domain.Entities.CMDB.Relations;
using Pelbefen.Domain.Entities.Translations;
using System.Text.RegularExpressions;

namespace Pelbefen.BusinessLogic.Services.CMDB.RuleActions.Common;

public class CIRelationAction
{
    protected Guid relationId { get; private set; }

    protected DAOContext context { get; private set; }

    public CIRelationAction(Guid relationId, DAOContext context)
    {
        this.relationId = relationId;
        this.context = context;
    }

    public async Task<SendEmailCIRelationActionParams> ReplacePlaceholderFields(SendEmailCIRelationActionParams _params, List<Guid> relationIds)
    {
        // Builds a fresh parameter object, so apart from To, the translations and
        // PreferSingleMailWithMultipleRecipients, no values from _params are carried over.
        SendEmailCIRelationActionParams sendEmailActionParams = new SendEmailCIRelationActionParams()
        {
            SubjectTranslationsDecoded = new Translation(),
            ContentsTranslationsDecoded = new Translation(),
            PreferSingleMailWithMultipleRecipients = _params.PreferSingleMailWithMultipleRecipients
        };
        // The set of languages comes from the content entries. A subject language that has no
        // content entry is dropped, and each content language gets whatever GetText returns from
        // the subject translations.
        foreach (TranslationEntryDO entry in _params.ContentsTranslationsDecoded.Entries)
        {
            FieldsWithPlaceholders result = await ReplacePlaceholderFields(new FieldsWithPlaceholders
            {
                To = _params.To,
                Subject = _params.SubjectTranslationsDecoded.GetText(entry.LanguageCode),
                Contents = _params.ContentsTranslationsDecoded.GetText(entry.LanguageCode)
            }, entry.LanguageCode, relationIds);
            // Overwritten on every pass, always with the same value, because the overload passes
            // To through unchanged.
            sendEmailActionParams.To = result.To;
            sendEmailActionParams.SubjectTranslationsDecoded.Entries.Add(new TranslationEntryDO(result.Subject, entry.LanguageCode));
            sendEmailActionParams.ContentsTranslationsDecoded.Entries.Add(new TranslationEntryDO(result.Contents, entry.LanguageCode));
        }
        return sendEmailActionParams;
    }

    public async Task<FieldsWithPlaceholders> ReplacePlaceholderFields(FieldsWithPlaceholders fields, Shared.LanguageCode languageCode, List<Guid> relationIds)
    {
        string to = fields.To;
        string subject = fields.Subject;
        string text = fields.Contents;
        // Only the contents are substituted; To, Subject and IncludeAttachments are copied as they
        // are.
        text = await ReplaceTextPlaceholderFields(text, relationIds);
        return new FieldsWithPlaceholders
        {
            To = to,
            Contents = text,
            Subject = subject,
            IncludeAttachments = fields.IncludeAttachments
        };
    }

    private async Task<string> ReplaceTextPlaceholderFields(string text, List<Guid> relationIds)
    {
        // Null or empty text returns an empty string rather than null.
        if (string.IsNullOrEmpty(text))
            return string.Empty;
        string result = text;
        // The pattern [^`]* also matches newlines and is greedy, so the block runs from the first
        // Begin marker to the last End marker unless a backtick lies between them. Only this one
        // span is expanded, and Replace swaps every identical copy of it.
        Regex regex1 = new Regex("\\$CIRelations\\.Begin[^`]*\\$CIRelations\\.End");
        if (regex1.IsMatch(result))
        {
            Match match1 = regex1.Match(result);
            string key = match1.Value;
            string pattern = key.Replace("$CIRelations.Begin", "").Replace("$CIRelations.End", "");
            string newValue = "";
            Regex regex2 = new Regex("\\$Row\\.Begin[^`]*\\$Row\\.End");
            Regex regex3 = new Regex("\\$AlternativeRow\\.Begin[^`]*\\$AlternativeRow\\.End");
            // When both row templates are present, even indices use Row and odd indices use
            // AlternativeRow, so three relations produce Row, Alternative, Row. Any text in the
            // block outside the two templates is dropped.
            if (regex2.IsMatch(pattern) && regex3.IsMatch(pattern))
            {
                Match match2 = regex2.Match(pattern);
                Match match3 = regex3.Match(pattern);
                string str1 = match2.Value;
                string str2 = match3.Value;
                string patternRow = str1.Replace("$Row.Begin", "").Replace("$Row.End", "");
                string patternAlternativeRow = str2.Replace("$AlternativeRow.Begin", "").Replace("$AlternativeRow.End", "");
                for (int i = 0; i < relationIds.Count; ++i)
                    newValue = i % 2 != 0 ? newValue + await ReplaceText(patternAlternativeRow, relationIds[i]) : newValue + await ReplaceText(patternRow, relationIds[i]);
            }
            else
            {
                // Without both templates, the whole inner text is repeated for each relation, and
                // an empty relation list removes the block entirely.
                foreach (Guid relationId in relationIds)
                    newValue += await ReplaceText(pattern, relationId);
            }
            result = result.Replace(key, newValue);
        }
        else
        {
            // Without a block, the whole text is filled using only the first relation.
            string str = await ReplaceText(result, relationIds.FirstOrDefault());
            result = str;
        }
        return result;
    }

    private async Task<string> ReplaceText(string text, Guid? relationId)
    {
        string result = text;
        // A null id returns the text unchanged.
        if (!relationId.HasValue)
            return result;
        // Each lookup runs only when its placeholder is present, and Replace swaps every
        // occurrence of that placeholder.
        if (result.Contains("{ParentConfigurationItem.Name}"))
            result = result.Replace("{ParentConfigurationItem.Name}", await context.CIRelationRepository.GetParentCIName(relationId.Value));
        if (result.Contains("{ChildConfigurationItem.Name}"))
            result = result.Replace("{ChildConfigurationItem.Name}", await context.CIRelationRepository.GetChildCIName(relationId.Value));
        if (result.Contains("{ConfigurationItemRelationType.Name}"))
            result = result.Replace("{ConfigurationItemRelationType.Name}", await context.CIRelationRepository.GetRelationName(relationId.Value));
        if (result.Contains("{ConfigurationItemRelationType.InverseName}"))
            result = result.Replace("{ConfigurationItemRelationType.InverseName}", await context.CIRelationRepository.GetRelationInverseName(relationId.Value));
        return result;
    }
}
