/*
 * Client form model holding account, contact and terms-acceptance fields, which can be prefilled
 * from a Client.
 */
namespace RennoVik.Core.Entities.Usuario
{
    public class ClientModel
    {
        public int? UserId { get; set; }

        public string UserName { get; set; }

        public string Name { get; set; }

        public string SurName { get; set; }

        public string Password { get; set; }

        public string AreaCode { get; set; }

        public string Cellphone { get; set; }

        public string Email { get; set; }

        public bool IsTermsAccepted { get; set; }

        public ClientModel()
        {

        }

        /// <summary>
        /// Copies the user id, name, surname, area code, mobile number and email, while UserName,
        /// Password and IsTermsAccepted keep their defaults of null, null and false.
        /// </summary>
        public ClientModel(Client client)
        {
            UserId = client.UsuarioId;
            Name = client.Nombre;
            SurName = client.Apellido;
            AreaCode = client.MovilCodigoArea;
            Cellphone = client.MovilNumero;
            Email = client.Email;
        }
    }
}
