/*
 * Declares an internal class whose only member is an empty constructor.
 */
using BelraTro.Models;

namespace BelraTro.Helpers;

internal class FontIconHelper
{
    public FontIconHelper()
    {
    }
}
