/*
 * Brings the stored issue priority matrix in line with the current impact and urgency lists. It
 * builds candidate cells from their ids, then matches stored and candidate cells by their impact
 * and urgency pair. It adds candidates with no stored match, removes stored cells with no
 * candidate match and leaves matched cells untouched, then commits once at the end.
 */
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.Domain.Entities.HelpDesk;
using System;
using System.Linq;
using System.Threading.Tasks;


namespace Pelbefen.BusinessLogic.HelpDesk.Services
{
    public class IssuePriorityMatrixService
    {
        private readonly DAOContext daoContext;

        public IssuePriorityMatrixService(DAOContext daoContext)
        {
            this.daoContext = daoContext;
        }


        public async Task UpdatePriorityMatrixAsync()
        {
            var existingElements = (await daoContext.IssuePriorityMatrixRepository.GetAllAsync()).Data;


            var impacts = (await daoContext.IssueImpactRepository.GetAllAsync()).Data;
            var urgencies = (await daoContext.IssueUrgencyRepository.GetAllAsync()).Data;

            

            var newElements = Domain.Entities.HelpDesk.IssuePriorityMatrix.CreateCells(urgencies.Select(s => s.Id), impacts.Select(s => s.Id));

            foreach (var newElement in newElements)
            {
                // Each candidate gets the context's DralaDexId before the comparison, so every
                // added cell carries it.
                newElement.DralaDexId = daoContext.DralaDexId;
            }

            // Identify elements to remove
            var elementsToRemove = existingElements
                .Where(c => !newElements.Any(ne => ne.HasSameImpactAndUrgency(c)))
                .ToList();

            // Identify elements to add
            var elementsToAdd = newElements
                .Where(ne => !existingElements.Any(ee => ee.HasSameImpactAndUrgency(ne)))
                .ToList();

            // Add new elements
            foreach (var element in elementsToAdd)
            {
                // Matching uses impact and urgency rather than Id, so only added cells get a fresh
                // Id and surviving cells keep their stored one.
                element.Id = Guid.NewGuid();
                await daoContext.IssuePriorityMatrixRepository.AddAsync(element);
            }

            // Remove obsolete elements
            foreach (var element in elementsToRemove)
            {
                await daoContext.IssuePriorityMatrixRepository.RemoveAsync(element.Id);
            }

            // A single commit covers every add and removal made above.
            await daoContext.CommitAsync();
        }



    }
}
