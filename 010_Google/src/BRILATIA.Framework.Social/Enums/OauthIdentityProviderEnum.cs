/*
 * Identity providers as enum values, numbered zero to two in order.
 */
namespace BRILATIA.Framework.Social.Enums
{
    public enum OauthIdentityProviderEnum
    {
        GOOGLE,
        FACEBOOK,
        APPLE
    }
}
