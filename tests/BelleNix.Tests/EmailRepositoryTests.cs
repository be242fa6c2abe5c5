/*
 * Runs EmailRepository over the in-process EmailServiceMock. The tests check the record count, the
 * shift of dates by the session's time zone, the user id, the recipient rules, and that the
 * records are loaded only once.
 */
using BelleNix.Client.Model;
using BelleNix.Client.Repository;
using BelleNix.Client.Repository.Repositories;
using BelleNix.Client.Repository.Server;
using System.Linq;
using System.Threading.Tasks;
using Xunit;

namespace BelleNix.Tests
{
    public class EmailRepositoryTests
    {
        [Fact]
        public async Task GetAllOverTheMockAppliesTheMailboxRulesAndLoadsOnce()
        {
            var mock = new EmailServiceMock();
            // TimeZoneOffset is in minutes. Each record's clock time is expected back plus 120
            // minutes, so 09:00 at any offset becomes 11:00.
            var session = new SessionContext { CurrentMailBoxEmail = "me@mailbox.example", TimeZoneOffset = 120 };
            var repository = new EmailRepository(mock, session);

            var emails = (await repository.GetAll()).ToList();
            var raw = await mock.GetAndFilterServerEmails(null);

            Assert.Equal(8, emails.Count);
            Assert.All(emails, e => Assert.Equal(raw.Single(r => r.EmailId == e.EntryId).Date.DateTime.AddMinutes(120), e.Date));
            Assert.All(emails, e => Assert.Equal(1, e.UserId));

            var sentReply = emails.Single(e => e.EntryId == "3");
            Assert.Equal(OutlookMailFolderType.Sent, sentReply.FolderType);
            // The sent reply keeps a single To address, and its Recipients lists the CC addresses
            // before it.
            Assert.Equal(new[] { "abc@alpha.example" }, sentReply.To);
            Assert.Equal(new[] { "aabb@beta.example", "third@gamma.example", "abc@alpha.example" }, sentReply.Recipients);
            Assert.Equal(new[] { "me@mailbox.example" }, emails.Single(e => e.EntryId == "1").Recipients);
            Assert.Equal(new[] { "abcd@alpha.example", "aabb@beta.example", "third@gamma.example" }, emails.Single(e => e.EntryId == "6").Recipients);

            // GetAll must still give all 8 records after the list the mock returned has been
            // emptied, because the repository answers from what it loaded first.
            raw.Clear();
            Assert.Equal(8, (await repository.GetAll()).Count());
        }
    }
}
