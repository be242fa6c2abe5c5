using BelleNix.Entities.Customers;
using System.Collections.Generic;

namespace BelleNix.Client.Repository.Helpers
{
    /// <summary>
    /// The body of an OData answer over Emails.
    /// </summary>
    public class ODataEmailMetadataResponse
    {
        public List<EmailMetadata> value { get; set; }
    }
}
