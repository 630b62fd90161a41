namespace Zentato.Network.Abstractions.Http.Interfaces
{
    /// <summary>
    /// Gives the Authorization header of the requests: its scheme ("Bearer") and its parameter,
    /// the signed-in user's token (the security parts' AuthProvider).
    /// </summary>
    public interface IAuthProvider
    {
        string Scheme { get; }
        string Parameter { get; }
    }
}
