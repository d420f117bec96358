/*
 * Describes an error result as a numeric code plus message text.
 */
namespace RennoVik.Api.Internal.Entities.Interfaces
{
    public interface IErrorResponse
    {
        public int Code { get; set; }
        public string Message { get; set; }
    }
}
