/*
 * Archive request that adds no fields to those of UpdateCommand.
 */
using Pelbefen.Web.DTO.Common.Commands;

namespace Pelbefen.Web.DTO.CMDB.Asset.Commands
{
	public class ArchiveAssetCommand : UpdateCommand
	{
	}
}
