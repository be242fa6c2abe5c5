// Part of the stand-in for the product's web server: the app, its sign-in and its plain
// endpoints. Bodies are read and written with Newtonsoft, as the client library sends them.
using BelleNix.Client.Model.Authorization;
using BelleNix.Client.Model.Feedback;
using BelleNix.Client.Model.Logs;
using BelleNix.Client.Model.Settings;
using BelleNix.Client.Model.Subscription;
using BelleNix.Entities.Customers;
using BelleNix.Entities.Customers.Non_Mapped;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.OData;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.OData.Edm;
using Microsoft.OData.ModelBuilder;
using Newtonsoft.Json;
using System;
using System.IO;
using System.Linq;
using System.Threading.Tasks;

namespace BelleNix.Stubs.BackEnd
{
    public static class BackEndServer
    {
        public static WebApplication Create(string[] args)
        {
            var builder = WebApplication.CreateBuilder(new WebApplicationOptions { Args = args, ApplicationName = typeof(BackEndServer).Assembly.GetName().Name });
            builder.Services.AddSingleton<BackEndStore>();
            builder.Services.AddControllers().AddOData(options => options.Filter().Expand().AddRouteComponents("odata", BuildModel()));

            var app = builder.Build();
            var store = app.Services.GetRequiredService<BackEndStore>();
            app.Use(async (context, next) =>
            {
                if (!IsAnonymous(context.Request.Path))
                {
                    string header = context.Request.Headers.Authorization.ToString();
                    int userId = 0;
                    bool known;
                    lock (store)
                    {
                        known = header.StartsWith("Bearer ") && store.Tokens.TryGetValue(header.Substring(7), out userId);
                    }
                    if (!known)
                    {
                        context.Response.StatusCode = StatusCodes.Status401Unauthorized;
                        return;
                    }
                    context.Items["UserId"] = userId;
                }
                await next();
            });
            MapEndpoints(app, store);
            app.MapControllers();
            return app;
        }

        /// <summary>
        /// Namespace Default and container Container, with the types under their CLR names, as in
        /// the schema of the client's Default.Container.
        /// </summary>
        private static IEdmModel BuildModel()
        {
            var model = new ODataConventionModelBuilder { ContainerName = "Container" };
            model.EntitySet<EmailMetadata>("Emails");
            model.EntitySet<User>("Users");
            model.EntitySet<UserTeam>("UserTeams");
            model.EntitySet<UserTeamExtended>("UserTeamsExtended");
            return model.GetEdmModel();
        }

        private static bool IsAnonymous(PathString path)
        {
            return path.Equals("/SignUp", StringComparison.OrdinalIgnoreCase)
                || path.Equals("/authenticate", StringComparison.OrdinalIgnoreCase)
                || path.Equals("/odata/$metadata", StringComparison.OrdinalIgnoreCase);
        }

        public static int CurrentUserId(HttpContext context)
        {
            return (int)context.Items["UserId"];
        }

        private static async Task<T> ReadBody<T>(HttpRequest request)
        {
            using (var reader = new StreamReader(request.Body))
            {
                return JsonConvert.DeserializeObject<T>(await reader.ReadToEndAsync());
            }
        }

        private static IResult Json(object value)
        {
            return Results.Content(JsonConvert.SerializeObject(value), "application/json");
        }

        private static void MapEndpoints(WebApplication app, BackEndStore store)
        {
            app.MapPost("/SignUp", async (HttpRequest request) =>
            {
                var signUp = await ReadBody<SignUpModel>(request);
                lock (store)
                {
                    if (string.IsNullOrWhiteSpace(signUp?.Email) || store.Users.Any(u => string.Equals(u.Email, signUp.Email, StringComparison.OrdinalIgnoreCase)))
                    {
                        return Results.Conflict();
                    }
                    var user = new User { Id = store.NextId(), Email = signUp.Email, FirstName = signUp.FirstName, LastName = signUp.LastName };
                    store.Users.Add(user);
                    store.Accounts[user.Id] = new Account
                    {
                        User = user,
                        Password = signUp.Password,
                        Subscription = new SubscriptionInformation { Status = SubscriptionStatus.Trialing, CreatedDate = DateTime.UtcNow },
                        Settings = new UserSettings { UserId = user.Id }
                    };
                    return Results.Ok();
                }
            });

            app.MapPost("/authenticate", async (HttpRequest request) =>
            {
                var login = await ReadBody<AuthenticateModel>(request);
                lock (store)
                {
                    var account = store.Accounts.Values.FirstOrDefault(a => string.Equals(a.User.Email, login?.Username, StringComparison.OrdinalIgnoreCase));
                    if (account == null || account.Password != login.Password)
                    {
                        return Results.BadRequest("Username or password is incorrect");
                    }
                    string token = Guid.NewGuid().ToString("N");
                    store.Tokens[token] = account.User.Id;
                    return Json(token);
                }
            });

            app.MapPost("/odata/Emails", async (HttpContext context) =>
            {
                var email = await ReadBody<EmailMetadata>(context.Request);
                lock (store)
                {
                    email.Id = store.NextId();
                    email.UserId = CurrentUserId(context);
                    store.Emails.Add(email);
                }
                return Results.Created($"/odata/Emails({email.Id})", null);
            });

            app.MapPost("/odata/Users/UpdateUser", async (HttpRequest request) =>
            {
                var posted = await ReadBody<User>(request);
                lock (store)
                {
                    var user = store.Users.FirstOrDefault(u => u.Id == posted.Id);
                    if (user == null)
                    {
                        return Results.NotFound();
                    }
                    user.Email = posted.Email;
                    user.FirstName = posted.FirstName;
                    user.LastName = posted.LastName;
                    user.LastSyncSent = posted.LastSyncSent;
                    user.LastSyncReceived = posted.LastSyncReceived;
                    return Results.Ok();
                }
            });

            app.MapPost("/odata/UserTeams", async (HttpRequest request) =>
            {
                var member = await ReadBody<UserTeam>(request);
                member.User = null;
                lock (store)
                {
                    member.Id = store.NextId();
                    store.UserTeams.Add(member);
                }
                return Results.Created($"/odata/UserTeams({member.Id})", null);
            });

            app.MapPost("/Invitation/GenerateInvite", async (HttpRequest request) =>
            {
                var member = await ReadBody<UserTeamExtended>(request);
                string code = Guid.NewGuid().ToString("N");
                lock (store)
                {
                    store.Invitations[member.Email] = code;
                }
                return Json(code);
            });

            app.MapPost("/Feedback/SendFeedback", async (HttpContext context) =>
            {
                var feedback = await ReadBody<CustomerFeedback>(context.Request);
                lock (store)
                {
                    feedback.Id = store.NextId();
                    feedback.UserId = CurrentUserId(context);
                    feedback.CreatedDate = DateTime.UtcNow;
                    store.Feedback.Add(feedback);
                }
                return Results.Ok();
            });

            app.MapPost("/Log/LogOperation", async (HttpContext context) =>
            {
                var operation = await ReadBody<LogOperationType>(context.Request);
                lock (store)
                {
                    store.Logs.Add((CurrentUserId(context), operation, DateTime.UtcNow));
                }
                return Results.Ok();
            });

            app.MapGet("/get-subscription-information", (HttpContext context) =>
            {
                lock (store)
                {
                    return Json(store.Accounts[CurrentUserId(context)].Subscription);
                }
            });

            app.MapPut("/cancel-subscription", (HttpContext context) =>
            {
                lock (store)
                {
                    store.Accounts[CurrentUserId(context)].Subscription.Status = SubscriptionStatus.Canceled;
                }
                return Results.Ok();
            });

            app.MapGet("/UserSettings/GetUserSettings", (HttpContext context) =>
            {
                lock (store)
                {
                    return Json(store.Accounts[CurrentUserId(context)].Settings);
                }
            });

            app.MapPut("/UserSettings/UpdateUserSettings", async (HttpContext context) =>
            {
                var settings = await ReadBody<UserSettings>(context.Request);
                lock (store)
                {
                    settings.UserId = CurrentUserId(context);
                    store.Accounts[settings.UserId].Settings = settings;
                }
                return Results.Ok();
            });
        }
    }
}
