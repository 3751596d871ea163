/*
 * Deletes an SLA condition using only what DeleteCommand carries.
 */
using Pelbefen.Web.DTO.Common.Commands;

namespace Pelbefen.Web.DTO.HelpDesk.SLACondition.Commands;

public class RemoveSLAConditionCommand : DeleteCommand
{
}
