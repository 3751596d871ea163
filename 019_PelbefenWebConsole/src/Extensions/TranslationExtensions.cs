/*
 * Replaces display texts in place with the results of the translation service. Every call is
 * awaited one after another, so the texts are changed in a fixed order and none of the
 * translations overlap. Dictionary values and widget parameter objects are handled field by field.
 * A list of translatable models hands each item to that item's own Translate method.
 */
using Pelbefen.Web.Console.Services;
using Pelbefen.Web.DTO.Common;
using Pelbefen.Web.DTO.Settings.Dictionary;

namespace Pelbefen.Web.Console.Extensions;

public static class TranslationExtensions
{
    /// <summary>
    /// Overwrites each value's text, so the dictionary only holds the translated texts afterwards.
    /// </summary>
    public static async Task Translate(this DictionaryDefinitionDto dict, TranslationService translationService)
    {
        foreach (var dictValue in dict.Values)
        {
            dictValue.Value = await translationService.Translate(dictValue.Value);
        }
    }


    /// <summary>
    /// Every caption and its button label are translated; any field not listed here keeps its
    /// original text.
    /// </summary>
    public static async Task Translate(this Shared.Dashboards.Widgets.WidgetClientQuickAccessParameters par,
        TranslationService translationService)
    {
        par.MainText = await translationService.Translate(par.MainText);
        par.IssueText = await translationService.Translate(par.IssueText);
        par.IssueButtonText = await translationService.Translate(par.IssueButtonText);
        par.KnowledgeBaseText = await translationService.Translate(par.KnowledgeBaseText);
        par.KnowledgeBaseButtonText = await translationService.Translate(par.KnowledgeBaseButtonText);
        par.RequestText = await translationService.Translate(par.RequestText);
        par.RequestButtonText = await translationService.Translate(par.RequestButtonText);
        par.ReservationText = await translationService.Translate(par.ReservationText);
        par.ReservationButtonText = await translationService.Translate(par.ReservationButtonText);
        par.ChangeText = await translationService.Translate(par.ChangeText);
        par.ChangeButtonText = await translationService.Translate(par.ChangeButtonText);
    }

    public static async Task Translate(this Shared.Dashboards.Widgets.WidgetClientShortcutsParameters par,
        TranslationService translationService)
    {
        par.MainText = await translationService.Translate(par.MainText);
        par.SubText = await translationService.Translate(par.SubText);
    }

    /// <summary>
    /// Uses each item's own Translate, so every model type decides which of its fields get
    /// translated.
    /// </summary>
    public static async Task Translate(this IEnumerable<Web.Console.Models.Common.ITranslatable> translatableses,
        TranslationService translationService)
    {
        foreach (var translatable in translatableses)
        {
            await translatable.Translate(translationService);
        }
    }
}
