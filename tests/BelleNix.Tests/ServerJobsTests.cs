using BelleNix.Client.Model;
using BelleNix.Client.Model.Feedback;
using BelleNix.Client.Model.Logs;
using BelleNix.Client.Model.Subscription;
using BelleNix.Client.Repository;
using BelleNix.Client.Repository.Repositories;
using BelleNix.Client.Repository.Server;
using BelleNix.Client.Repository.Server.Feedback;
using BelleNix.Client.Repository.Server.Login;
using BelleNix.Client.Repository.Server.Logs;
using BelleNix.Client.Repository.Server.Subscription;
using BelleNix.Client.Repository.Server.UserSettings;
using BelleNix.Entities.Customers;
using BelleNix.Entities.Customers.Non_Mapped;
using Microsoft.OData.Client;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using System.Threading.Tasks;
using Xunit;

namespace BelleNix.Tests
{
    /// <summary>
    /// xUnit creates one BackEndHost for the whole collection, so every test here talks to the same
    /// server and store.
    /// </summary>
    [Collection("BackEnd")]
    public class ServerJobsTests
    {
        /// <summary>
        /// Hands a fixed OData filter text to the session, so the test decides which records the
        /// server returns to the repository.
        /// </summary>
        private class TextFilter : IEmailFilter
        {
            private readonly string _filter;

            public TextFilter(string filter)
            {
                _filter = filter;
            }

            public string GetOdataFilter()
            {
                return _filter;
            }
        }

        private readonly BackEndHost _host;

        public ServerJobsTests(BackEndHost host)
        {
            _host = host;
        }

        /// <summary>
        /// Sign-up and sign-in report failure as false or null rather than as exceptions.
        /// </summary>
        [Fact]
        public async Task SignUpThenSignInAndAWrongPasswordGivesNull()
        {
            string email = BackEndHost.NewEmail();
            var login = new LoginService(_host.Url);

            Assert.True(await login.SignUp(new Client.Model.Authorization.SignUpModel { FirstName = "Bo", LastName = "Ek", Email = email, Password = "right" }));
            Assert.False(string.IsNullOrWhiteSpace(await login.Login(email, "right")));
            Assert.Null(await login.Login(email, "wrong"));
            // A second sign-up with the same address gives false, even with another password.
            Assert.False(await login.SignUp(new Client.Model.Authorization.SignUpModel { FirstName = "Bo", LastName = "Ek", Email = email, Password = "other" }));

            // await using stops and disposes the throwaway server when the test ends.
            await using var notFound = await BackEndHost.Answering(404, "Not Found");
            // A server that answers 404 to every request also makes Login give null.
            Assert.Null(await new LoginService(notFound.Urls.First()).Login(email, "right"));
        }

        [Fact]
        public async Task MailSavedIsLoadedThroughTheServerFilter()
        {
            var session = await _host.SignIn();
            string me = session.CurrentMailBoxEmail;
            // An OData enum literal is written with its namespace-qualified type, here
            // Default.EmailFolderType'Sent', and the server parses it in $filter.
            session.EmailFilter = new TextFilter("FolderType eq Default.EmailFolderType'Sent'");
            var repository = new EmailRepository(new EmailService(session), session);
            // Only the clock time 09:30 is expected back, neither shifted to UTC (08:30) nor by
            // any zone offset in this session.
            var date = new DateTimeOffset(2026, 11, 2, 9, 30, 0, TimeSpan.FromHours(1));

            await repository.Save(new EmailMetadata { EmailId = "s1", From = me, To = "ann@x.example;" + me, CC = "cy@x.example", Date = date, FolderType = Default.EmailFolderType.Sent });
            // The inbox record is saved too, so getting a single result back shows that the filter
            // reached the server.
            await repository.Save(new EmailMetadata { EmailId = "i1", From = "ann@x.example", To = me, Date = date, FolderType = Default.EmailFolderType.Inbox });

            var sent = Assert.Single(await repository.GetAll());
            Assert.Equal("s1", sent.EntryId);
            // The client never sets UserId; the server fills it in from the user behind the token.
            Assert.Equal(session.CurrentUserId, sent.UserId);
            Assert.Equal(new DateTime(2026, 11, 2, 9, 30, 0), sent.Date);
            // The user's own address drops out of To, so "ann;me" leaves only ann, and Recipients
            // puts the CC address before the To address.
            Assert.Equal(new[] { "ann@x.example" }, sent.To);
            Assert.Equal(new[] { "cy@x.example", "ann@x.example" }, sent.Recipients);
        }

        [Fact]
        public async Task EmailExistsFindsUploadedIdsWithQuotes()
        {
            var session = await _host.SignIn();
            var repository = new EmailRepository(new EmailService(session), session);
            // The apostrophe is the quote character of OData string literals, so this id tests
            // that the lookup still matches it, while the near miss o'brien-2 must not.
            await repository.Save(new EmailMetadata { EmailId = "o'brien-1", From = "a@x.example", To = session.CurrentMailBoxEmail, Date = DateTimeOffset.UtcNow });

            Assert.True(await repository.EmailExists("o'brien-1"));
            Assert.False(await repository.EmailExists("o'brien-2"));
        }

        [Fact]
        public async Task UsersAreFoundUpdatedAndSynced()
        {
            var session = await _host.SignIn();
            // A second user makes the lookup by ids return someone other than the caller.
            var other = await _host.SignIn();
            var repository = new UserRepository(new UserService(session));
            // DateTimeOffset values are equal when they are the same instant, so the asserts still
            // pass if the offset changes on the way.
            var syncSent = new DateTimeOffset(2026, 12, 1, 8, 0, 0, TimeSpan.Zero);
            var syncReceived = syncSent.AddHours(3);

            var user = await repository.GetUserByEmail(session.CurrentMailBoxEmail);
            Assert.Equal(session.CurrentUserId, user.Id);
            var byIds = await repository.GetUserBasedOnIds(new List<int> { user.Id, other.CurrentUserId });
            // The keys are compared sorted, since the dictionary's order is not to be relied on.
            Assert.Equal(new[] { user.Id, other.CurrentUserId }.OrderBy(i => i), byIds.Keys.OrderBy(i => i));
            Assert.Equal(other.CurrentMailBoxEmail, byIds[other.CurrentUserId].Email);
            // No request goes out for no ids: nothing listens on port 1.
            Assert.Empty(await new UserRepository(new UserService("http://127.0.0.1:1", "token")).GetUserBasedOnIds(new List<int>()));

            Assert.True(await repository.UpdateUserLastSyncSent(user.Id, syncSent));
            Assert.True(await repository.UpdateUserLastSyncReceived(user.Id, syncReceived));
            // The user is reloaded from the server, so the asserts check what was stored rather
            // than the local object.
            user = await repository.GetUserByEmail(session.CurrentMailBoxEmail);
            Assert.Equal(syncSent, user.LastSyncSent);
            Assert.Equal(syncReceived, user.LastSyncReceived);

            user.FirstName = "Annika";
            await repository.UpdateUser(user);
            Assert.Equal("Annika", (await repository.GetUserByEmail(session.CurrentMailBoxEmail)).FirstName);
        }

        [Fact]
        public async Task TeamMembersAreAddedListedAndRemoved()
        {
            var session = await _host.SignIn();
            var member = await _host.SignIn();
            string invitee = BackEndHost.NewEmail();
            var teams = new UserTeamsService(session);

            // Status 1 marks an active member and 2 an inactive one, both in team 4. The first
            // address belongs to an existing account; the invitee has none.
            Assert.True(await teams.AddTeamMember(new UserTeamExtended { Email = member.CurrentMailBoxEmail, Status = 1, TeamId = 4 }));
            Assert.True(await teams.AddTeamMember(new UserTeamExtended { Email = invitee, Status = 2, TeamId = 4 }));
            // Adding a member also requests an invitation, which the store records under the
            // member's address.
            Assert.True(_host.Store.Invitations.ContainsKey(member.CurrentMailBoxEmail));

            // The lists hold the members of every test in the shared store, so each check picks
            // its own record by address.
            var active = (await teams.GetActiveTeamMembers()).Single(t => t.Email == member.CurrentMailBoxEmail);
            // The active member comes back linked to the account with its address, while the
            // invitee has no account, so its UserId and User stay null.
            Assert.Equal(member.CurrentUserId, active.UserId);
            Assert.Equal(member.CurrentMailBoxEmail, active.User.Email);
            var inactive = (await teams.GetInactiveTeamMembers()).Single(t => t.Email == invitee);
            Assert.Null(inactive.UserId);
            Assert.Null(inactive.User);
            // Counting only these two addresses keeps other tests' members out of the total.
            Assert.Equal(2, (await teams.GetAllTeamMembers()).Count(t => t.Email == invitee || t.Email == member.CurrentMailBoxEmail));
            Assert.Equal(invitee, (await teams.GetTeamMember(inactive.Id)).Email);

            Assert.True(await teams.RemoveTeamMember(inactive.Id));
            // After removal, GetTeamMember gives null rather than throwing.
            Assert.Null(await teams.GetTeamMember(inactive.Id));

            string refused = BackEndHost.NewEmail();
            // The claims carry a token the server never issued, so every call is answered with
            // 401. The failed add must then give false and leave no invitation behind.
            var stale = new SessionContext(SessionContextTests.LoginClaims(session.CurrentMailBoxEmail, "stale-token", _host.Url, session.CurrentUserId, "Trialing"));
            Assert.False(await new UserTeamsService(stale).AddTeamMember(new UserTeamExtended { Email = refused, Status = 2, TeamId = 4 }));
            Assert.False(_host.Store.Invitations.ContainsKey(refused));
        }

        [Fact]
        public async Task FeedbackAndDashboardUseAreStoredForTheUser()
        {
            var session = await _host.SignIn();

            // No user id is sent with either call. The server takes it from the token, which is
            // why the store's entries are found by the session's id.
            Assert.True(await new FeedbackService(session).SendFeedback(new CustomerFeedback { SmileFrown = FeedbackEnum.Frown, Notes = "slow chart" }));
            Assert.True(await new LogsService(session).LogOperation(LogOperationType.TeamDashboard));

            // Single holds because each fresh user has exactly one feedback entry and one log
            // entry.
            var feedback = _host.Store.Feedback.Single(f => f.UserId == session.CurrentUserId);
            Assert.Equal((FeedbackEnum.Frown, "slow chart"), (feedback.SmileFrown, feedback.Notes));
            Assert.Equal(LogOperationType.TeamDashboard, _host.Store.Logs.Single(l => l.UserId == session.CurrentUserId).Operation);
        }

        [Fact]
        public async Task SubscriptionIsReadThenCancelled()
        {
            var session = await _host.SignIn();
            var service = new SubscriptionService(session);

            var subscription = await service.GetSubscriptionInformation();
            // A new account starts as trialing, with no payment due date.
            Assert.Equal(SubscriptionStatus.Trialing, subscription.Status);
            Assert.Null(subscription.NextPaymentDueDate);
            Assert.True(await service.CancelSubscription());
            Assert.Equal(SubscriptionStatus.Canceled, (await service.GetSubscriptionInformation()).Status);
        }

        [Fact]
        public async Task SettingsAreReadAndUpdatedAndAStaleTokenIsRefused()
        {
            var session = await _host.SignIn();
            var repository = new UserSettingsRepository(new UserSettingsService(session));

            var settings = await repository.GetUserSettings();
            Assert.Equal(session.CurrentUserId, settings.UserId);
            settings.TimeZone = 120;
            // The new time zone is read back from the server to prove it was stored.
            Assert.True(await repository.UpdateUserSettings(settings));
            Assert.Equal(120, (await repository.GetUserSettings()).TimeZone);

            var stale = new UserSettingsRepository(new UserSettingsService(_host.Url, "stale-token"));
            // A token the server never issued makes the update return false rather than throw.
            Assert.False(await stale.UpdateUserSettings(settings));

            await using var failing = await BackEndHost.Answering(500, "{\"message\":\"An error has occurred.\"}");
            // A server that answers 500 with an error body makes GetUserSettings give null.
            Assert.Null(await new UserSettingsRepository(new UserSettingsService(failing.Urls.First(), session.AuthToken)).GetUserSettings());
        }

        [Fact]
        public async Task ContainerQueriesUsersAndEmailsAndReadsTheServiceModel()
        {
            var session = await _host.SignIn();
            await new EmailService(session).AddEmail(new EmailMetadata { EmailId = "c1", From = "a@x.example", To = session.CurrentMailBoxEmail, Date = DateTimeOffset.UtcNow, FolderType = Default.EmailFolderType.Sent });
            var container = new Default.Container(new Uri(_host.Url + "/odata/"));
            // This container adds no token by itself, so BuildingRequest puts the Bearer header on
            // every request; without it the server answers 401.
            container.BuildingRequest += (sender, e) => e.Headers.Add("Authorization", "Bearer " + session.AuthToken);

            // The cast exposes ExecuteAsync, which the IQueryable that Where returns does not
            // offer. The Where clause goes to the server as $filter.
            var users = await ((DataServiceQuery<User>)container.Users.Where(u => u.Email == session.CurrentMailBoxEmail)).ExecuteAsync();
            Assert.Equal(session.CurrentUserId, Assert.Single(users).Id);
            // Only c1 comes back, because the server limits Emails to the token's user and this
            // user is new.
            var email = Assert.Single(await container.Emails.ExecuteAsync());
            Assert.Equal(("c1", Default.EmailFolderType.Sent), (email.EmailId, email.FolderType));

            var signedIn = new HttpClient();
            signedIn.DefaultRequestHeaders.Authorization = new System.Net.Http.Headers.AuthenticationHeaderValue("Bearer", session.AuthToken);
            // A container given an HttpClient that already carries the Bearer header must work
            // without the BuildingRequest hook.
            var withClient = new Default.Container(new Uri(_host.Url + "/odata/"), signedIn);
            Assert.Equal("c1", Assert.Single(await withClient.Emails.ExecuteAsync()).EmailId);
            Assert.Equal(session.CurrentUserId, Assert.Single(await ((DataServiceQuery<User>)withClient.Users.Where(u => u.Email == session.CurrentMailBoxEmail)).ExecuteAsync()).Id);

            // This HttpClient has no Authorization header, so the call only works against an
            // endpoint the server answers without a token, such as /odata/$metadata.
            var model = await Default.Container.GetServiceModelAsync(new HttpClient { BaseAddress = new Uri(_host.Url + "/odata/") });
            Assert.NotNull(model.EntityContainer.FindEntitySet("Emails"));
            // The server model keeps the types under their CLR full names, so UserTeamExtended is
            // found under its namespace.
            Assert.NotNull(model.FindDeclaredType("BelleNix.Entities.Customers.Non_Mapped.UserTeamExtended"));
        }
    }
}
