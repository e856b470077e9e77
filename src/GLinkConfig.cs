/*
 * Assembly-internal compile-time constants for sign-in and community settings; each use embeds its
 * value at build time, so changing one needs a rebuild of its users.
 */
using UnityEngine;

internal static class GLinkConfig
{
    // 회원가입 : Naver, NeoId
    public const string NaverLoginClientId = "YOUR_NAVER_LOGIN_CLIENT_ID";
    public const string NaverLoginClientSecret = "YOUR_NAVER_LOGIN_CLIENT_SECRET";
    public const int CafeId = 0;

    public const string NeoIdConsumerKey = "YOUR_NEOID_CONSUMER_KEY";
    public const int CommunityId = 0;

    // 언어
    public const string Language = "en";
}
