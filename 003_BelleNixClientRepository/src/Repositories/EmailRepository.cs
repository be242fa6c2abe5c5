/*
 * Caches the signed-in mailbox's emails in memory and fills the cache from the server on first
 * use. GetAll loads only while the cache is empty, guarded by a semaphore, and returns a queryable
 * view over the cached list. ReloadEmailsFromServer fetches the set narrowed by Filter and turns
 * each server record into an EmailEx with shifted local time and split address lists. It also
 * drops some self-addressed mail. Save and EmailExists go straight to the email service without
 * reading or changing the cache.
 */
using System;
using BelleNix.Client.Model;
using System.Threading;
using System.Linq;
using BelleNix.Client.Repository.Server;
using System.Threading.Tasks;
using System.Collections.Generic;

namespace BelleNix.Client.Repository.Repositories
{
    public class EmailRepository : IEmailRepository
    {
        private IEmailService _emailService;

        public IEmailFilter Filter { get; set; }

        /// <summary>
        /// GetAll reads this cache and ReloadEmailsFromServer rebuilds it. Save does not add to it,
        /// so a saved email shows up only after the next reload.
        /// </summary>
        private List<EmailEx> _context = new List<EmailEx> { };
        private ISessionContext _sessionContext;

        public EmailRepository() { }

        public EmailRepository(IEmailService emailService, ISessionContext sessionContext)
        {
            _emailService = emailService;
            Filter = sessionContext.EmailFilter;
            _sessionContext = sessionContext;
        }

        public static EmailRepository Instance = new EmailRepository(new EmailService(SessionContext.Instance), SessionContext.Instance);

        /// <summary>
        /// The semaphore is static with a count of one, so it serialises the first load across
        /// every EmailRepository, not just this instance.
        /// </summary>
        private static SemaphoreSlim semaphoreSlim = new SemaphoreSlim(1);

        // Get a take on the current email collection
        public async Task<IQueryable<EmailEx>> GetAll()
        {
            // Load the Data If Empty
            if (_context.Count() == 0)
            {
                await semaphoreSlim.WaitAsync();
                try
                {
                    // The cache is checked again after the wait because another caller may have
                    // filled it while this one was blocked; without this check the data would be
                    // fetched twice. If the server returns nothing, the cache stays empty and the
                    // next GetAll fetches again.
                    if (_context.Count() == 0)
                        await ReloadEmailsFromServer();
                }
                finally
                {
                    semaphoreSlim.Release();
                }
            }

            return _context.AsQueryable();
        }

        // Load the current full data set from the server
        public async Task<bool> ReloadEmailsFromServer()
        {
            // Get the restricted email set
            // defined bythe email filter
            List<Entities.Customers.EmailMetadata> emails = await _emailService.GetAndFilterServerEmails(Filter?.GetOdataFilter());

            _context.Clear();


            foreach (var serverEmail in emails)
            {
                // Dates move by TimeZoneOffset minutes, so an offset of 120 turns 10:00 into
                // 12:00. Every folder type other than Inbox becomes Sent. To and CC are split on
                // ';', so "a@x;b@y;" gives a@x, b@y and an empty entry, which is removed further
                // down.
                EmailEx clientEmail = new EmailEx
                {
                    CC = (serverEmail.CC != null) ? new List<string>(serverEmail.CC.Split(new char[] { ';' })) : new List<string>(),
                    Date = serverEmail.Date.DateTime.AddMinutes(_sessionContext.TimeZoneOffset),
                    EntryId = serverEmail.EmailId,
                    FolderType = serverEmail.FolderType == Default.EmailFolderType.Inbox ? OutlookMailFolderType.Inbox : OutlookMailFolderType.Sent,
                    From = serverEmail.From,
                    ThreadId = serverEmail.ThreadId,
                    To = new List<string>(serverEmail.To.Split(new char[] { ';' })),
                    UserId = serverEmail.UserId.Value
                };

                if (clientEmail.FolderType == OutlookMailFolderType.Sent)
                {
                    // The mailbox owner is removed from their own sent mail; a message sent only
                    // to yourself is then skipped, one with others in CC is kept.
                    clientEmail.To.RemoveAll(em => em.Equals(_sessionContext.CurrentMailBoxEmail, StringComparison.InvariantCultureIgnoreCase));
                    clientEmail.CC.RemoveAll(em => em.Equals(_sessionContext.CurrentMailBoxEmail, StringComparison.InvariantCultureIgnoreCase));
                    if (!clientEmail.To.Any() && clientEmail.CC.All(string.IsNullOrWhiteSpace))
                        continue;
                }

                // Every Sent item that got past the check above is kept, but an Inbox item is kept
                // only when its sender is not the mailbox owner.
                if ((clientEmail.FolderType != OutlookMailFolderType.Inbox) || !clientEmail.From.Equals(_sessionContext.CurrentMailBoxEmail, StringComparison.InvariantCultureIgnoreCase))
                {
                    // Recipients holds the CC entries first, then the To entries. For example, To
                    // ["b@y"] and CC ["c@z", ""] give Recipients ["c@z", "b@y"] once blanks are
                    // stripped.
                    clientEmail.Recipients.AddRange(clientEmail.CC);
                    clientEmail.Recipients.AddRange(clientEmail.To);

                    if (clientEmail.FolderType == OutlookMailFolderType.Sent)
                    {
                        clientEmail.Recipients.RemoveAll(em => em.Equals(clientEmail.From, StringComparison.InvariantCultureIgnoreCase));
                    }

                    clientEmail.Recipients.RemoveAll(em => string.IsNullOrWhiteSpace(em));
                    clientEmail.To.RemoveAll(em => string.IsNullOrWhiteSpace(em));
                    clientEmail.CC.RemoveAll(em => string.IsNullOrWhiteSpace(em));

                    _context.Add(clientEmail);
                }
            }

            return true;
        }

        public async virtual Task Save(Entities.Customers.EmailMetadata entity)
        {
            await _emailService.AddEmail(entity);
        }

        public async Task<bool> EmailExists(string emailEntryId)
        {
            // Single quotes are doubled so the id stays one OData string literal: a'b becomes
            // 'a''b'. The query ignores Filter and the cache, so it can find mail that GetAll
            // would not return.
            List<Entities.Customers.EmailMetadata> emails = await _emailService.GetAndFilterServerEmails("emailId eq '" + emailEntryId?.Replace("'", "''") + "'");
            return emails.Any();
        }
    }
}
