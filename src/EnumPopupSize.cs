/*
 * MediumSmall is 3, after Large, so numeric order does not follow size.
 */
namespace BelraTro
{
    public enum EnumPopupSize
    {
        Small =0,
        Medium =1,
        Large =2,
        MediumSmall =3,
    }
}
