/*
 * Provider-neutral social profile: first and last name, email, picture URL, provider's user id and
 * provider name.
 */
namespace BRILATIA.Framework.Social.Entities
{
    public class SocialUser
    {
        public string FirstName { get; set; }
        public string LastName { get; set; }
        public string Email { get; set; }
        public string ImageUrl { get; set; }
        public string SocialId { get; set; }
        public string Provider { get; set; }
    }
}
