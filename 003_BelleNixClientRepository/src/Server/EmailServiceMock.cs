/*
 * Stands in for IEmailService with a fixed in-memory list of eight emails in three threads, built
 * once in the constructor. Reads return that list whatever the filter, and added emails are
 * discarded, so the data never changes through the interface.
 */
using BelleNix.Entities.Customers;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace BelleNix.Client.Repository.Server
{
    public class EmailServiceMock : IEmailService
    {
        /// <summary>
        /// Next EmailId to hand out; each new email takes the current value and bumps it, so
        /// EmailIds run from "1" to "8" in creation order.
        /// </summary>
        int _entryId = 1;
        private List<EmailMetadata> _context = new List<EmailMetadata>();

        public EmailServiceMock()
        {
            AddTestData();
        }

        /// <summary>
        /// The filter is ignored and the live list itself is returned, so a caller that adds to or
        /// edits it changes what later calls return.
        /// </summary>
        public async Task<List<EmailMetadata>> GetAndFilterServerEmails(string filters)
        {
            return _context;
        }

        /// <summary>
        /// The call order fixes the EmailIds: thread 1 gets "1" to "3", thread 2 gets "4" and
        /// thread 3 gets "5" to "8". UserId is set to 1 on all eight afterwards rather than in each
        /// initializer.
        /// </summary>
        private void AddTestData()
        {
            CreateEmailThread1();
            CreateEmailThread2();
            CreateEmailThread3();
            _context.ForEach(email => email.UserId = 1);
        }

        /// <summary>
        /// Dates are relative to DateTime.Now when the mock is built, so thread 3 sits two days
        /// back at plus 0, 10, 12 and 13 minutes, alternating Sent and Inbox.
        /// </summary>
        private void CreateEmailThread3()
        {
            _context.Add(new EmailMetadata
            {
                Date = DateTime.Now.AddDays(-2),
                FolderType = Default.EmailFolderType.Sent,
                From = "me@mailbox.example",
                To = "abcd@alpha.example;aabb@beta.example;third@gamma.example",
                EmailId = (_entryId++).ToString(),
                ThreadId = "3"
            });
            _context.Add(new EmailMetadata
            {
                Date = DateTime.Now.AddDays(-2).AddMinutes(10),
                FolderType = Default.EmailFolderType.Inbox,
                From = "abcd@alpha.example",
                To = "abcd@alpha.example;aabb@beta.example;third@gamma.example",
                EmailId = (_entryId++).ToString(),
                ThreadId = "3"
            });
            _context.Add(new EmailMetadata
            {
                Date = DateTime.Now.AddDays(-2).AddMinutes(12),
                FolderType = Default.EmailFolderType.Sent,
                From = "me@mailbox.example",
                To = "abcd@alpha.example;aabb@beta.example;third@gamma.example",
                EmailId = (_entryId++).ToString(),
                ThreadId = "3"
            });
            _context.Add(new EmailMetadata
            {
                Date = DateTime.Now.AddDays(-2).AddMinutes(13),
                FolderType = Default.EmailFolderType.Inbox,
                From = "aabb@beta.example",
                To = "abcd@alpha.example;third@gamma.example",
                EmailId = (_entryId++).ToString(),
                ThreadId = "3"
            });
        }

        private void CreateEmailThread2()
        {
            _context.Add(new EmailMetadata
            {
                Date = DateTime.Now.AddDays(-1),
                FolderType = Default.EmailFolderType.Sent,
                From = "me@mailbox.example",
                To = "abcd@alpha.example;aabb@beta.example;third@gamma.example",
                EmailId = (_entryId++).ToString(),
                ThreadId = "2"
            });
        }

        /// <summary>
        /// Thread 1 is the oldest, with messages ten and five days back, and its third message
        /// comes seven hours after the second.
        /// </summary>
        private void CreateEmailThread1()
        {
            _context.Add(new EmailMetadata
            {
                Date = DateTime.Now.AddDays(-10),
                FolderType = Default.EmailFolderType.Inbox,
                From = "abc@alpha.example",
                To = "me@mailbox.example",
                EmailId = (_entryId++).ToString(),
                ThreadId = "1"
            });
            _context.Add(new EmailMetadata
            {
                Date = DateTime.Now.AddDays(-5),
                FolderType = Default.EmailFolderType.Inbox,
                From = "abc@alpha.example",
                To = "third@gamma.example",
                CC = "me@mailbox.example",
                EmailId = (_entryId++).ToString(),
                ThreadId = "1"
            });
            _context.Add(new EmailMetadata
            {
                Date = DateTime.Now.AddDays(-5).AddHours(7),
                FolderType = Default.EmailFolderType.Sent,
                From = "me@mailbox.example",
                To = "abc@alpha.example",
                CC = "aabb@beta.example;third@gamma.example",
                EmailId = (_entryId++).ToString(),
                ThreadId = "1"
            });
        }

        /// <summary>
        /// Completes without storing anything, so an added email never shows up in
        /// GetAndFilterServerEmails.
        /// </summary>
        public async Task AddEmail(EmailMetadata emailMetadata)
        {
        }
    }
}
