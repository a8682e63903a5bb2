/*
 * No member is 0, so default(OrderColor) matches none; White is -1.
 */
namespace BelraTro
{
    public enum OrderColor
    {
        LightYellow = 6,
        LightOrange = 7,
        LightGreen = 8,
        LightSeaGreen = 10,
        White = -1,
        SampleOrder = 11
    }
}
