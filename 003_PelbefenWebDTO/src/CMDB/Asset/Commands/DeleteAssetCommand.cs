/*
 * Delete request that adds no fields to those of DeleteCommand.
 */
using Pelbefen.Web.DTO.Common.Commands;

namespace Pelbefen.Web.DTO.CMDB.Asset.Commands
{
	public class DeleteAssetCommand : DeleteCommand
	{

	}
}
