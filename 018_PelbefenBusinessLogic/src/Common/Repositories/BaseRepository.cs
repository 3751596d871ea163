/*
 * Holds the DAOContext and AutoMapper instance that the derived read and CRUD repositories share.
 */
using AutoMapper;
using Pelbefen.DataAccess.Core.Context;

namespace Pelbefen.BusinessLogic.Common.Repositories
{
    public class BaseRepository
    {
        protected DAOContext _context;
        protected readonly IMapper mapper;

        public BaseRepository(DAOContext context, IMapper mapper)
        {
            _context = context;
            this.mapper = mapper;
        }
    }
}
