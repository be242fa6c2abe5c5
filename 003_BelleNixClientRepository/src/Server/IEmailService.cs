/*
 * Declares the server calls for mail metadata: fetch the records, optionally narrowed by a filter
 * string, and upload one.
 */
using BelleNix.Entities.Customers;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace BelleNix.Client.Repository.Server
{
    public interface IEmailService
    {
        Task<List<EmailMetadata>> GetAndFilterServerEmails(string filter = default(String));
        Task AddEmail(EmailMetadata emailMetadata);
    }
}
