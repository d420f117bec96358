/*
 * Picks one registered social service by its type argument T.
 */
namespace BRILATIA.Framework.Social.Interfaces
{
    public interface ISocialStrategy
    {
        ISocialService Get<T>() where T : ISocialService;
    }
}
