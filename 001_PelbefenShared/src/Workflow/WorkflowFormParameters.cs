/*
 * Adds no members; it reuses the inherited person-selection parameters under its own type.
 */
namespace Pelbefen.Shared.Workflow;

public class WorkflowFormParameters : WorkflowNodePersonParameters
{
   
}
