using BelleNix.Entities.Customers;
using System.Collections.Generic;

namespace BelleNix.Client.Repository.Helpers
{
    /// <summary>
    /// The body of an OData answer over UserTeams.
    /// </summary>
    public class ODataUserTeamResponse
    {
        public List<UserTeam> value { get; set; }
    }
}
