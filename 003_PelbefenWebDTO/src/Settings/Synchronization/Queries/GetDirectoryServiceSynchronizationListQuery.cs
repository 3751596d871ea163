/*
 * Empty BaseListQuery subclass for listing directory service synchronization runs.
 */
using Pelbefen.Web.DTO.Common.Queries;

namespace Pelbefen.Web.DTO.Settings.Synchronization.Queries;

public class GetDirectoryServiceSynchronizationListQuery : BaseListQuery
{
}
