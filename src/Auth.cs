/*
 * Pages are gated by an attribute on their PageType value that carries a predicate over the user's
 * claims. The role-based subclasses compare roles by enum order. The affiliate check looks only at
 * IsAffiliate. IsAuthorized lets through any page that has no such attribute.
 */
namespace calsalia.com.client;
using System;
using System.Text.Json.Serialization;

public struct UserClaims
{
    /// <summary>
    /// A visitor's claims: Guest role, not an affiliate, no enterprise account.
    /// </summary>
    public static UserClaims GuestClaims = new UserClaims(Role.Guest, false, false);
    public Role Role { get; }
    public bool IsAffiliate { get; }
    public bool HasEnterpriseAccount { get; }

    [JsonConstructor]
    public UserClaims(Role role, bool isAffiliate, bool hasEnterpriseAccount)
    {
        this.Role = role;
        this.IsAffiliate = isAffiliate;
        this.HasEnterpriseAccount = hasEnterpriseAccount;
    }
}

public class AuthorizeAttribute : Attribute
{
    public Func<UserClaims, bool> IsAuthorized { get; }

    public AuthorizeAttribute(Func<UserClaims, bool> isAuthorized)
    {
        IsAuthorized = isAuthorized;
    }
}


public class AuthorizeRoleAttribute : AuthorizeAttribute
{
    public Role Role { get; }

    /// <summary>
    /// Passes any role whose enum value is at least the given role, so later-declared roles also
    /// satisfy earlier checks.
    /// </summary>
    public AuthorizeRoleAttribute(Role role) : base(userClaims => userClaims.Role >= role) { }
}


public class AuthorizeUserAttribute : AuthorizeRoleAttribute
{
    public AuthorizeUserAttribute() : base(Role.User) { }
}

public class AuthorizeAffiliate : AuthorizeAttribute
{
    public AuthorizeAffiliate() : base(userClaims => userClaims.IsAffiliate) { }
}

public class AuthorizeManagerAttribute : AuthorizeRoleAttribute
{
    public AuthorizeManagerAttribute() : base(Role.Manager) { }
}

public class AuthorizeAdminAttribute : AuthorizeRoleAttribute
{
    public AuthorizeAdminAttribute() : base(Role.Admin) { }
}

public static class Auth
{
    public static bool IsAuthorized(this PageType page, UserClaims userClaims)
    {
        // A missing attribute means the page is open to every user.
        return !Attributes.TryGetEnumAttribute<AuthorizeAttribute>(page, out var authorizeAttribute) ||
        authorizeAttribute.IsAuthorized(userClaims);
    }
}
