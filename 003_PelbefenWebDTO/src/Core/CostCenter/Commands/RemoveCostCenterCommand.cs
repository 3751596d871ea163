/*
 * Cost center removal request with no members beyond DeleteCommand's.
 */
using Pelbefen.Web.DTO.Common.Commands;

namespace Pelbefen.Web.DTO.Core.CostCenter.Commands;

public class RemoveCostCenterCommand : DeleteCommand
{
}
