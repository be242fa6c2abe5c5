using BelleNix.Client.Model.Authorization;
using BelleNix.Client.Repository;
using BelleNix.Client.Repository.Server;
using BelleNix.Client.Repository.Server.Login;
using BelleNix.Client.Repository.Server.Subscription;
using BelleNix.Stubs.BackEnd;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Http;
using Microsoft.Extensions.DependencyInjection;
using System;
using System.Linq;
using System.Threading.Tasks;
using Xunit;

namespace BelleNix.Tests
{
    /// <summary>
    /// Hosts the stand-in server on a free loopback port for the tests of one collection.
    /// </summary>
    public class BackEndHost : IAsyncLifetime
    {
        private WebApplication _app;

        public string Url { get; private set; }

        public BackEndStore Store => _app.Services.GetRequiredService<BackEndStore>();

        public async Task InitializeAsync()
        {
            _app = BackEndServer.Create(new[] { "--urls", "http://127.0.0.1:0", "--Logging:LogLevel:Default=Warning" });
            await _app.StartAsync();
            Url = _app.Urls.First();
        }

        public async Task DisposeAsync()
        {
            await _app.DisposeAsync();
        }

        /// <summary>
        /// Starts a server on a free loopback port that answers every request with this status
        /// and body, as a server in error does.
        /// </summary>
        public static async Task<WebApplication> Answering(int status, string body)
        {
            var app = WebApplication.Create(new[] { "--urls", "http://127.0.0.1:0", "--Logging:LogLevel:Default=Warning" });
            app.Run(context =>
            {
                context.Response.StatusCode = status;
                return context.Response.WriteAsync(body);
            });
            await app.StartAsync();
            return app;
        }

        public static string NewEmail()
        {
            return Guid.NewGuid().ToString("N") + "@team.example";
        }

        /// <summary>
        /// Signs a new user up and in, and builds the session from the claims, as the add-in does.
        /// </summary>
        public async Task<SessionContext> SignIn(string email = null)
        {
            email = email ?? NewEmail();
            var login = new LoginService(Url);
            await login.SignUp(new SignUpModel { FirstName = "Ann", LastName = "Lee", Email = email, Password = "secret" });
            string token = await login.Login(email, "secret");
            var user = await new UserService(Url, token).GetUserByEmail(email);
            var subscription = await new SubscriptionService(Url, token).GetSubscriptionInformation();
            return new SessionContext(SessionContextTests.LoginClaims(email, token, Url, user.Id, subscription.Status.ToString()));
        }
    }

    [CollectionDefinition("BackEnd")]
    public class BackEndCollection : ICollectionFixture<BackEndHost>
    {
    }
}
