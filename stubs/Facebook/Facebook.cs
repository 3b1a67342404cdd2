// Stand-in for the Facebook SDK's sign-in: no Facebook service is reached; the login call signs in
// at once with a generated user id.
using System;
using System.Collections.Generic;

namespace Facebook.Unity
{
    public class AccessToken
    {
        public static AccessToken CurrentAccessToken;

        public string UserId { get; private set; }

        internal AccessToken(string userId)
        {
            UserId = userId;
        }
    }

    public static class FB
    {
        public static void LogInWithReadPermissions(IEnumerable<string> permissions, Action callback)
        {
            AccessToken.CurrentAccessToken = new AccessToken(Guid.NewGuid().ToString("N"));
            callback();
        }
    }
}
