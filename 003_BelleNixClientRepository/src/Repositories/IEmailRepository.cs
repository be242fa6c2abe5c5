/*
 * Declares the client's mail store: list the records as EmailEx, reload them from the server, save
 * one, and test whether an entry id is stored.
 */
using BelleNix.Client.Model;
using System.Linq;
using System.Threading.Tasks;

namespace BelleNix.Client.Repository.Repositories
{
    public interface IEmailRepository
    {
        Task<IQueryable<EmailEx>> GetAll();
        Task<bool> ReloadEmailsFromServer();
        Task Save(Entities.Customers.EmailMetadata entity);
        Task<bool> EmailExists(string emailEntryId);
    }
}
