/*
 * Immutable record holding one selected dictionary value, by id or text, or lists of them.
 */
namespace Pelbefen.BusinessLogic.Settings.DictionaryValue
{
    public record DictionaryValueSelection(Guid? SelectedValueId, string? SelectedValue, List<Guid>? SelectedValueIds, List<string>? SelectedValues);
}
