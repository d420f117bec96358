/*
 * Entity type of the internal API that declares no members.
 */
namespace RennoVik.Api.Internal.Entities
{
    public class Zone
    {
    }
}
