/*
 * Recomputes and stores the display path of each value in a dictionary, joining ancestor values
 * from the root down.
 */
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.Utilities.DataQueries;

namespace Pelbefen.BusinessLogic.Services.Settings;

public class DictionaryValueFullPathValueGenerator
{
    private readonly DAOContext context;

    public DictionaryValueFullPathValueGenerator(DAOContext context)
    {
        this.context = context;
    }


    public async Task Generate(Guid dictionaryId)
    {
        var query = new DataQuery()
            .AddWith("Values");
        // Loads the dictionary with its Values included; the dictionary must exist for the
        // following call.
        var dictionary = (await context.DictionaryDefinitionRepository.GetAsync(dictionaryId, query)).Data?.FirstOrDefault()!;
        await Generate(dictionary.Values);
    }

    public async Task Generate(List<Pelbefen.Domain.Entities.Dictionaries.DictionaryValue> values)
    {
        foreach (var v in values)
        {
            var fullPath = this.GeneratePath(v, values);
            await context.DictionaryValueRepository.EditFullPathValue(v.Id, fullPath);
        }
        // All path edits are committed together once the loop finishes.
        await context.CommitAsync();
    }
    private string GeneratePath(Pelbefen.Domain.Entities.Dictionaries.DictionaryValue v, List<Pelbefen.Domain.Entities.Dictionaries.DictionaryValue> values)
    {
        var path = new List<string>();
        path.Add(v.Value);
        var parentId = v.ParentId;
        // Walks parent links inside the given list only. Values A, B under A and C under B give "A
        // \ B \ C" for C, and a parent missing from the list ends the path there.
        while (parentId != null)
        {
            var parent = values.Where(x => x.Id == parentId!.Value).FirstOrDefault();
            if (parent != null)
            {
                path.Insert(0, parent.Value);
                parentId = parent.ParentId;
            }
            else
            {
                break;
            }
        }

        return String.Join(" \\ ", path.ToArray());
    }

}
