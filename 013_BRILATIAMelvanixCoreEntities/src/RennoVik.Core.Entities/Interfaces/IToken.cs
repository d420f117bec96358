/*
 * Holds an access token, its lifetime both as ExpiresIn and as the instant ExpiresAt, its type and
 * scope, and a refresh token.
 */
using System;

namespace RennoVik.Core.Entities.Interfaces
{
    public interface IToken
    {
        string AccessToken { get; set; }
        long ExpiresIn { get; set; }
        DateTime ExpiresAt { get; set; }
        string TokenType { get; set; }
        string Scope { get; set; }
        string RefreshToken { get; set; }
    }
}
