/*
 * Holds a user name and password pair in settable properties, with no defaults.
 */
namespace BelraTro.Models
{
    public class LoginModel
    {
        public string userName { get; set; }

        public string password { get; set; }

        public LoginModel()
        {
            
        }
    }
}
