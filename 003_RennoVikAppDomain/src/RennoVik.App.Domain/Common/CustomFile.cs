using RennoVik.Api.Internal.Entities;

namespace RennoVik.App.Domain.Common
{
  // El archivo que devuelve la API (FileName, ContentType, Content) es el FileResponse de RennoVik.Api.Internal.Entities.
  public class CustomFile : FileResponse
  {
  }
}
