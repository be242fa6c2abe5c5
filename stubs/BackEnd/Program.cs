// A stand-in for the product's web server, which can't be had here: a small ASP.NET Core app
// that keeps its data in memory and serves only what the client library calls.
// Start: dotnet run --project stubs/BackEnd -- --urls http://127.0.0.1:5080
BelleNix.Stubs.BackEnd.BackEndServer.Create(args).Run();
