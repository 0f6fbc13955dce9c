/*
 * Stand-in for the CMS site that hosts the add-on, which cannot be had here. It does only the
 * host's part: it calls the add-on's start methods and gives it its database (SQLite standing in
 * for SQL Server), its languages and its Graph settings from appsettings.json, and signs users in
 * through SignInStandIn. Like the site, it serves the framework's Blazor script
 * (_framework/blazor.server.js) as a static asset. It starts the Graph stand-in beside it at the
 * configured gateway address.
 */
using CmsHost;
using Graph;
using Microsoft.AspNetCore.Authentication;
using Microsoft.EntityFrameworkCore;
using OptiGraphExtensions;

var builder = WebApplication.CreateBuilder(args);
builder.WebHost.UseStaticWebAssets();
builder.Services
    .AddAuthentication(SignInStandIn.SchemeName)
    .AddScheme<AuthenticationSchemeOptions, SignInStandIn>(SignInStandIn.SchemeName, null);
builder.Services.AddOptiGraphExtensions(builder.Configuration, options => options
    .UseSqlite(builder.Configuration.GetConnectionString("OptiGraphExtensions"))
    .AddInterceptors(new SqliteTypeInterceptor()));

var app = builder.Build();
app.UseAuthentication();
app.UseAuthorization();
app.MapStaticAssets();
app.UseOptiGraphExtensions();

var graph = app.Configuration.GetSection("Optimizely:ContentGraph");
var graphStandIn = new GraphStandIn(graph["AppKey"]!, graph["Secret"]!, graph["SingleKey"]!).Build(graph["GatewayAddress"]!);
await graphStandIn.StartAsync();
app.Lifetime.ApplicationStopping.Register(() => graphStandIn.StopAsync().Wait());

app.Run();
