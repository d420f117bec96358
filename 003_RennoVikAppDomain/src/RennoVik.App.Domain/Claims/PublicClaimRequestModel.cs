/*
 * Plain data with no logic. Latitud and Longitud are kept as strings, and Imagenes stays null
 * until it is assigned.
 */
using System.Collections.Generic;

namespace RennoVik.App.Domain.Claims
{
  public class PublicClaimRequestModel
  {
    public string Motivo { get; set; }
    public string Latitud { get; set; }
    public string Longitud { get; set; }
    public string Comentarios { get; set; }
    public List<ImagenBase64Model> Imagenes { get; set; }
  }
}
