namespace calsalia.com.client;

/// <summary>
/// What signing in gives: the session token and the signed-in user.
/// </summary>
public class SessionResponse
{
    public SessionResponse(string token, UserResponse user)
    {
        Token = token;
        User = user;
    }

    public string Token { get; }
    public UserResponse User { get; }
}
