/*
 * Single-login query with no fields beyond its base query.
 */
using MediatR;
using Pelbefen.Web.DTO.Common.Queries;

namespace Pelbefen.Web.DTO.Core.UserLogin.Queries;

public class GetUserLoginQuery : BaseQuery
{

}
