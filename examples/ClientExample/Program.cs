// Signs up and in at the server, builds the session from the claims, uploads a few mail records
// and prints them as the repository loads them, then the subscription and the settings.
// Usage: ClientExample <email> <password> [server, default http://127.0.0.1:5080]
using BelleNix.Client.Model.Authorization;
using BelleNix.Client.Repository;
using BelleNix.Client.Repository.Repositories;
using BelleNix.Client.Repository.Server;
using BelleNix.Client.Repository.Server.Login;
using BelleNix.Client.Repository.Server.Subscription;
using BelleNix.Client.Repository.Server.UserSettings;
using BelleNix.Entities.Customers;
using System;
using System.Collections.Generic;
using System.Security.Claims;

if (args.Length < 2)
{
    Console.WriteLine("Usage: ClientExample <email> <password> [server, default http://127.0.0.1:5080]");
    // Exit code 2 means too few arguments, 1 means a failed sign-in, and 0 means the run finished.
    return 2;
}
string email = args[0], password = args[1];
// A third argument replaces the default server address.
string server = args.Length > 2 ? args[2] : "http://127.0.0.1:5080";

var login = new LoginService(server);
await login.SignUp(new SignUpModel { FirstName = email.Split('@')[0], LastName = "", Email = email, Password = password });
string token = await login.Login(email, password);
// Login gives null when the server refuses the credentials or answers with an error.
if (token == null)
{
    Console.WriteLine("Sign-in failed.");
    return 1;
}

var user = await new UserService(server, token).GetUserByEmail(email);
var subscription = await new SubscriptionService(server, token).GetSubscriptionInformation();
// SessionContext is built only from these claims. The services below take the server address and
// the token from the session, not from the local variables. The creation date is written with
// seconds but is printed below as a date only.
var session = new SessionContext(new List<Claim>
{
    new Claim("UserEmail", email),
    new Claim("ServerToken", token),
    new Claim("ServerUrl", server),
    new Claim("CurrentUserId", user.Id.ToString()),
    new Claim("IsUserAdmin", "False"),
    new Claim("AccountStatus", subscription.Status.ToString()),
    new Claim("SubscriptionCreatedDate", subscription.CreatedDate.ToString("yyyy-MM-dd HH:mm:ss")),
});

// Two colleagues whose addresses come from the user's own, so they never equal it.
string assistant = email.Replace("@", ".assistant@"), manager = email.Replace("@", ".manager@");
var now = DateTimeOffset.Now;
var emails = new EmailRepository(new EmailService(session), session);
var samples = new[]
{
    new EmailMetadata { EmailId = "example-1", ThreadId = "1", From = assistant, To = email, Date = now.AddHours(-5), FolderType = Default.EmailFolderType.Inbox },
    new EmailMetadata { EmailId = "example-2", ThreadId = "1", From = email, To = assistant, CC = $"{manager};{email}", Date = now.AddHours(-4), FolderType = Default.EmailFolderType.Sent },
    new EmailMetadata { EmailId = "example-3", ThreadId = "2", From = email, To = email, Date = now.AddHours(-1), FolderType = Default.EmailFolderType.Sent },
};
// The fixed EmailIds together with the EmailExists check keep reruns from uploading the same
// sample twice.
foreach (var sample in samples)
{
    if (!await emails.EmailExists(sample.EmailId))
    {
        await emails.Save(sample);
    }
}

foreach (var mail in await emails.GetAll())
{
    // Recipients is printed rather than To. For a sent record the tests show the CC addresses
    // first, then To, without the user's own address, so example-2 lists the manager and then the
    // assistant.
    Console.WriteLine($"{mail.Date:yyyy-MM-dd HH:mm} {mail.FolderType,-5} {mail.EntryId}: {string.Join(", ", mail.Recipients)}");
}
Console.WriteLine($"Subscription: {session.AccountStatus} since {session.SubscriptionCreatedDate:yyyy-MM-dd}");
var settings = await new UserSettingsRepository(new UserSettingsService(session)).GetUserSettings();
// RecurringReports may be null, and a missing list counts as 0.
Console.WriteLine($"Settings: user {settings.UserId}, time zone {settings.TimeZone}, {settings.RecurringReports?.Count ?? 0} recurring reports");
return 0;
