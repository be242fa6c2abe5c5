using BelleNix.Entities.Customers;
using System.Collections.Generic;

namespace BelleNix.Client.Repository.Helpers
{
    /// <summary>
    /// The body of an OData answer over Users.
    /// </summary>
    public class ODataUserResponse
    {
        public List<User> value { get; set; }
    }
}
