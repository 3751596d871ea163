/*
 * Empty DeleteCommand subclass for removing a UI item template.
 */
using Pelbefen.Web.DTO.Common.Commands;

namespace Pelbefen.Web.DTO.Settings.UIItemTemplates.Commands;

public class DeleteUIItemTemplateCommand : DeleteCommand
{
}
