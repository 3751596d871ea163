using Pelbefen.Web.DTO.Common.Commands;

namespace Pelbefen.Web.DTO.Settings.Translation.Commands;

/// <summary>
/// Removes unreferenced duplicates of a translation key and renames the rest apart.
/// </summary>
public class RemoveUnusedTranslationsCommand : Command
{
}
