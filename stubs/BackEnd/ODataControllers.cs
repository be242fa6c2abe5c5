// Part of the stand-in for the product's web server: the OData entity sets. Queries ($filter,
// $expand) are applied by Microsoft.AspNetCore.OData over copies of the in-memory data.
using BelleNix.Entities.Customers;
using BelleNix.Entities.Customers.Non_Mapped;
using Microsoft.AspNetCore.Mvc;
using Microsoft.AspNetCore.OData.Deltas;
using Microsoft.AspNetCore.OData.Query;
using Microsoft.AspNetCore.OData.Routing.Controllers;
using System.Linq;

namespace BelleNix.Stubs.BackEnd
{
    public class EmailsController : ODataController
    {
        private readonly BackEndStore _store;

        public EmailsController(BackEndStore store)
        {
            _store = store;
        }

        /// <summary>
        /// A user sees the mail that was uploaded for them.
        /// </summary>
        [EnableQuery]
        public IQueryable<EmailMetadata> Get()
        {
            int userId = BackEndServer.CurrentUserId(HttpContext);
            lock (_store)
            {
                return _store.Emails.Where(e => e.UserId == userId).ToList().AsQueryable();
            }
        }
    }

    public class UsersController : ODataController
    {
        private readonly BackEndStore _store;

        public UsersController(BackEndStore store)
        {
            _store = store;
        }

        [EnableQuery]
        public IQueryable<User> Get()
        {
            lock (_store)
            {
                return _store.Users.ToList().AsQueryable();
            }
        }

        public IActionResult Patch(int key, Delta<User> delta)
        {
            lock (_store)
            {
                var user = _store.Users.FirstOrDefault(u => u.Id == key);
                if (user == null)
                {
                    return NotFound();
                }
                delta.Patch(user);
                return Updated(user);
            }
        }
    }

    public class UserTeamsController : ODataController
    {
        private readonly BackEndStore _store;

        public UserTeamsController(BackEndStore store)
        {
            _store = store;
        }

        [EnableQuery]
        public IQueryable<UserTeam> Get()
        {
            lock (_store)
            {
                return _store.UserTeams.Select(t => new UserTeam
                {
                    Id = t.Id,
                    UserId = t.UserId,
                    TeamId = t.TeamId,
                    Status = t.Status,
                    Email = t.Email,
                    User = _store.Users.FirstOrDefault(u => u.Id == t.UserId)
                }).ToList().AsQueryable();
            }
        }

        public IActionResult Delete(int key)
        {
            lock (_store)
            {
                return _store.UserTeams.RemoveAll(t => t.Id == key) == 0 ? NotFound() : NoContent();
            }
        }
    }

    public class UserTeamsExtendedController : ODataController
    {
        private readonly BackEndStore _store;

        public UserTeamsExtendedController(BackEndStore store)
        {
            _store = store;
        }

        [EnableQuery]
        public IQueryable<UserTeamExtended> Get()
        {
            lock (_store)
            {
                return _store.UserTeams.Select(t =>
                {
                    var user = _store.Users.FirstOrDefault(u => u.Id == t.UserId);
                    return new UserTeamExtended
                    {
                        Id = t.Id,
                        UserId = t.UserId,
                        TeamId = t.TeamId,
                        Status = t.Status,
                        Email = t.Email,
                        FirstName = user?.FirstName,
                        LastName = user?.LastName
                    };
                }).ToList().AsQueryable();
            }
        }
    }
}
