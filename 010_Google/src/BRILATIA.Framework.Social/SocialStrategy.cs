/*
 * Returns the injected service whose runtime type is exactly T. First throws
 * InvalidOperationException when none matches, and neither subclasses nor interface types given as
 * T match.
 */
using BRILATIA.Framework.Social.Interfaces;
using System.Collections.Generic;
using System.Linq;

namespace BRILATIA.Framework.Social
{
    public class SocialStrategy : ISocialStrategy
    {
        private readonly IEnumerable<ISocialService> _socialServices;

        public SocialStrategy(IEnumerable<ISocialService> socialServices)
        {
            _socialServices = socialServices;
        }

        public ISocialService Get<T>() where T : ISocialService
        {
            return _socialServices.First(x => x.GetType() == typeof(T));
        }
    }
}
