/*
 * Stand-in for the CMS login: every request is signed in as the user that appsettings names
 * (CmsHost:UserName), with the roles that it names (CmsHost:Roles). With no user named, nobody is
 * signed in.
 */
using System.Security.Claims;
using System.Text.Encodings.Web;
using Microsoft.AspNetCore.Authentication;
using Microsoft.Extensions.Options;

namespace CmsHost;

public class SignInStandIn : AuthenticationHandler<AuthenticationSchemeOptions>
{
    public const string SchemeName = "CmsHost";

    private readonly IConfiguration _configuration;

    public SignInStandIn(IOptionsMonitor<AuthenticationSchemeOptions> options, ILoggerFactory logger, UrlEncoder encoder, IConfiguration configuration)
        : base(options, logger, encoder)
    {
        _configuration = configuration;
    }

    protected override Task<AuthenticateResult> HandleAuthenticateAsync()
    {
        var userName = _configuration["CmsHost:UserName"];
        if (string.IsNullOrEmpty(userName))
        {
            return Task.FromResult(AuthenticateResult.NoResult());
        }

        var claims = new List<Claim> { new(ClaimTypes.Name, userName) };
        claims.AddRange((_configuration.GetSection("CmsHost:Roles").Get<string[]>() ?? []).Select(role => new Claim(ClaimTypes.Role, role)));
        var principal = new ClaimsPrincipal(new ClaimsIdentity(claims, SchemeName));
        return Task.FromResult(AuthenticateResult.Success(new AuthenticationTicket(principal, SchemeName)));
    }
}
