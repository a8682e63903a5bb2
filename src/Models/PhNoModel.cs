/*
 * Wraps one string, left null until set; there is no constructor.
 */
namespace BelraTro.Models
{
    public class PhNoModel
    {
        public string PhNum { get; set; }
    }
}
