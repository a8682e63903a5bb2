/*
 * Handlers take the raw event sender, and ClearQty alone takes no argument; with no access
 * modifier, the interface is internal.
 */
namespace BelraTro
{
    interface IStepper
    {
        void Entry_Unfocused(object sender);
        void TapGestureRecognizer_Tapped(object sender);
        void PlusBtn_Clicked(object sender);
        void MinusBtn_Clicked(object sender);
        void ClearQty();
        void Image_Clicked(object sender);
    }
}
