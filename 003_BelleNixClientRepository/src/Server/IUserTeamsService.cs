/*
 * Declares the server calls over team members: add one, list all of them or only the active or
 * inactive ones, get one by id, and remove one by id.
 */
using BelleNix.Entities.Customers;
using BelleNix.Entities.Customers.Non_Mapped;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace BelleNix.Client.Repository.Server
{
    public interface IUserTeamsService
    {
        Task<bool> AddTeamMember(UserTeamExtended teamMember);
        Task<List<UserTeam>> GetAllTeamMembers();
        Task<UserTeam> GetTeamMember(int id);
        Task<List<UserTeam>> GetInactiveTeamMembers();
        Task<List<UserTeam>> GetActiveTeamMembers();
        Task<bool> RemoveTeamMember(int id);
    }
}
