/*
 * Adds no members: all state machine persistence comes from CRUDDAORepository, typed for
 * AssetStateMachine and AssetStateMachineEF and given the injected mapper.
 */
using AutoMapper;
using Microsoft.EntityFrameworkCore;
using Pelbefen.DataAccess.Core.Repositories.Common;
using Pelbefen.DataAccess.Entities.Models;
using Pelbefen.Domain.Entities.AssetManagement.Assets;

namespace Pelbefen.DataAccess.Core.Repositories;

public class AssetStateMachineDAORepository(
    IMapper mapper) : CRUDDAORepository<AssetStateMachine, AssetStateMachineEF>(mapper)
{
}
