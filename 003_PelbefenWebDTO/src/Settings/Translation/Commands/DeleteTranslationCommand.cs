/*
 * Empty DeleteCommand subclass, the request type for removing a translation.
 */
using Pelbefen.Web.DTO.Common.Commands;

namespace Pelbefen.Web.DTO.Settings.Translation.Commands;

public class DeleteTranslationCommand : DeleteCommand
{
}
