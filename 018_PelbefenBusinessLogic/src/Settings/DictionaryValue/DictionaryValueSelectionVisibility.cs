/*
 * Decides which dictionary values a caller may pick. GetVisibleValueIds checks each value against
 * its hidden flag, the caller's user groups and the current selection, and records separately
 * which values are selected. For tree dictionaries, GetVisibleTreeValueIds then drops values that
 * sit under a hidden ancestor. It also adds back every selected value together with its ancestor
 * chain, using AreAncestorsKept to walk parents.
 */
namespace Pelbefen.BusinessLogic.Settings.DictionaryValue;

public static class DictionaryValueSelectionVisibility
{
    public static HashSet<Guid> GetVisibleValueIds(
        IReadOnlyCollection<Domain.Entities.Dictionaries.DictionaryValue> values,
        bool isTree,
        IReadOnlyCollection<Guid> userGroupsIds,
        DictionaryValueSelection selection)
    {
        var visibleValueIds = new HashSet<Guid>();
        var selectedValueIds = new HashSet<Guid>();

        foreach (var val in values)
        {
            // A value starts hidden if it is flagged HiddenForSelection. It is also hidden when it
            // names eligible groups and none of them matches the caller's groups; values with no
            // eligible groups are open to everyone.
            bool notAssigned = val.HiddenForSelection;
            if (val.EligibleUserConditionalGroups?.Any() == true &&
                !userGroupsIds.Any(id => val.EligibleUserConditionalGroups.Any(g => g.UserConditionalGroupId == id)))
            {
                notAssigned = true;
            }

            // Only the first non-empty selection form counts, in the order single id, single text,
            // id list, text list. In that branch a visible value stays visible, and a hidden one
            // is shown again if it is selected, so a current choice is kept in the list.
            if (selection.SelectedValueId.HasValue)
            {
                if (!notAssigned || val.Id == selection.SelectedValueId.Value)
                {
                    notAssigned = false;
                }
            }
            else if (!string.IsNullOrWhiteSpace(selection.SelectedValue))
            {
                // Text selections are URL-unescaped before comparison, so "a%20b" matches the
                // value "a b".
                string selectedValue = Uri.UnescapeDataString(selection.SelectedValue);
                if (!notAssigned || val.Value == selectedValue)
                {
                    notAssigned = false;
                }
            }
            else if (selection.SelectedValueIds?.Any() == true)
            {
                if (!notAssigned || selection.SelectedValueIds.Contains(val.Id))
                {
                    notAssigned = false;
                }
            }
            else if (selection.SelectedValues?.Any() == true)
            {
                var selectedValues = selection.SelectedValues.ConvertAll(Uri.UnescapeDataString);
                if (!notAssigned || selectedValues.Contains(val.Value))
                {
                    notAssigned = false;
                }
            }
            else if (!notAssigned)
            {
                notAssigned = val.HiddenForSelection;
            }

            if (IsSelected(selection, val))
            {
                selectedValueIds.Add(val.Id);
            }

            if (!notAssigned)
            {
                visibleValueIds.Add(val.Id);
            }
        }

        // For non-tree dictionaries the per-value result is final.
        return isTree ? GetVisibleTreeValueIds(values, visibleValueIds, selectedValueIds) : visibleValueIds;
    }

    private static bool IsSelected(DictionaryValueSelection selection, Domain.Entities.Dictionaries.DictionaryValue val)
    {
        if (selection.SelectedValueId.HasValue)
        {
            return val.Id == selection.SelectedValueId.Value;
        }

        if (!string.IsNullOrWhiteSpace(selection.SelectedValue))
        {
            return val.Value == Uri.UnescapeDataString(selection.SelectedValue);
        }

        if (selection.SelectedValueIds?.Any() == true)
        {
            return selection.SelectedValueIds.Contains(val.Id);
        }

        if (selection.SelectedValues?.Any() == true)
        {
            return selection.SelectedValues.ConvertAll(Uri.UnescapeDataString).Contains(val.Value);
        }

        return false;
    }

    private static HashSet<Guid> GetVisibleTreeValueIds(
        IReadOnlyCollection<Domain.Entities.Dictionaries.DictionaryValue> values,
        HashSet<Guid> keptValueIds,
        HashSet<Guid> selectedValueIds)
    {
        // Ids must be unique, because ToDictionary throws on duplicates.
        var valuesById = values.ToDictionary(x => x.Id);
        var visibleValueIds = new HashSet<Guid>();

        foreach (var val in values)
        {
            if (keptValueIds.Contains(val.Id) && AreAncestorsKept(val, valuesById, keptValueIds))
            {
                visibleValueIds.Add(val.Id);
            }
        }

        // Worked case: A is the parent of B, B of C, B is hidden and C is selected. The first pass
        // keeps only A, since C's parent B is not kept. This loop adds C, then B, then stops at A
        // because Add returns false for an id already present.
        foreach (var selectedValueId in selectedValueIds)
        {
            var selectedValue = valuesById.GetValueOrDefault(selectedValueId);
            while (selectedValue != null && visibleValueIds.Add(selectedValue.Id))
            {
                selectedValue = selectedValue.ParentId.HasValue
                    ? valuesById.GetValueOrDefault(selectedValue.ParentId.Value)
                    : null;
            }
        }

        return visibleValueIds;
    }

    private static bool AreAncestorsKept(
        Domain.Entities.Dictionaries.DictionaryValue val,
        Dictionary<Guid, Domain.Entities.Dictionaries.DictionaryValue> valuesById,
        HashSet<Guid> keptValueIds)
    {
        var visited = new HashSet<Guid> { val.Id };
        var parentId = val.ParentId;

        // A parent missing from the collection ends the walk as if the chain were kept. The
        // visited set stops a cycle in ParentId links from looping forever.
        while (parentId.HasValue && valuesById.TryGetValue(parentId.Value, out var parent) && visited.Add(parent.Id))
        {
            if (!keptValueIds.Contains(parent.Id))
            {
                return false;
            }

            parentId = parent.ParentId;
        }

        return true;
    }
}
