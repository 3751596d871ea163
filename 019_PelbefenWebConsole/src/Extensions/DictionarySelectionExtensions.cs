/*
 * Fetches a dictionary definition with its values for the signed-in user and returns the IDs of
 * the values that can be selected.
 */
using Pelbefen.Web.ApiClient;
using Pelbefen.Web.ApiClient.Client;
using Pelbefen.Web.Console.Helpers;
using Pelbefen.Web.DTO.Settings.Dictionary.Queries;

namespace Pelbefen.Web.Console.Extensions;

public static class DictionarySelectionExtensions
{
    public static async Task<HashSet<Guid>> GetSelectableDictionaryValueIdsAsync(
        this ApiContext apiContext,
        System.Security.Claims.ClaimsPrincipal user,
        GetDictionaryDefinitionQuery query)
    {
        query.ForSelection = true;
        // Changes the caller's query object. A tenant ID from the user's claims replaces the
        // query's tenant; the query's own tenant is kept only when the user has none.
        query.TenantId = user.GetDralaDexId() ?? query.TenantId;

        var response = await apiContext.DictionaryDefinitions
            .WithValues()
            .GetAnonymousAsync(query);

        // Values without an ID are skipped. A missing content or values list gives an empty set,
        // not null.
        return response.Content?.Values?
            .Where(x => x.Id.HasValue)
            .Select(x => x.Id!.Value)
            .ToHashSet() ?? new HashSet<Guid>();
    }
}
