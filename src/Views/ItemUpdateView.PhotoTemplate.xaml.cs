/*
 * Builds the per-item template for a photo carousel in code: each item becomes a fixed-height
 * frame holding a grid with an expand button in a 34-unit top row and the photo beneath it. Styles
 * and colors come from GetResource, which checks page resources before application resources. The
 * button and the image both bind to the item itself.
 */
using BelraTro.ViewModels;
using Microsoft.Maui;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Devices;
using Microsoft.Maui.Graphics;

namespace BelraTro.Views;

public partial class ItemUpdateView : CustomControls.MasterContentPage
{
	private DataTemplate CreatePhotoTemplate()
	{
		return new DataTemplate(() =>
		{
			var photoFrame = new Frame
			{
				Style = (Style)GetResource("frmStyle"),
				HorizontalOptions = LayoutOptions.CenterAndExpand,
				HeightRequest = 300,
				WidthRequest = DeviceInfo.Idiom == DeviceIdiom.Phone ? 300 : 260,
				BackgroundColor = (Color)GetResource("White"),
				VerticalOptions = LayoutOptions.FillAndExpand,
				Margin = new Thickness(2, 1)
			};

			// Each templated frame gets its own name scope, so the "ImageSection" name registered
			// below belongs to that item alone.
			var scope = new Microsoft.Maui.Controls.Internals.NameScope();
			Microsoft.Maui.Controls.Internals.NameScope.SetNameScope(photoFrame, scope);

			var photoGrid = new Grid
			{
				RowDefinitions =
				{
					new RowDefinition(new GridLength(34)),
					new RowDefinition(GridLength.Star)
				},
				RowSpacing = DeviceInfo.Idiom == DeviceIdiom.Desktop ? 4 : 14,
				Padding = DeviceInfo.Idiom == DeviceIdiom.Phone ? new Thickness(8, 0) : new Thickness(2, 0)
			};

			var expandButton = new Button
			{
				Text = "\uDB80\uDC4C",
				HorizontalOptions = LayoutOptions.EndAndExpand,
				VerticalOptions = LayoutOptions.StartAndExpand
			};
			// The command comes from the binding context of the element named "carView", looked up
			// each time an item is built, and the "." binding passes the item as the parameter.
			expandButton.SetBinding(Button.CommandProperty, new Binding("BindingContext.ExpandPhotoCommand", source: this.FindByName("carView")));
			expandButton.SetBinding(Button.CommandParameterProperty, new Binding("."));
			expandButton.Style = (Style)GetResource("ImgButtonStyle");
			photoGrid.Children.Add(expandButton);

			var imageSection = new Image
			{
				StyleId = "ImageSection",
				Aspect = Aspect.AspectFit,
				HeightRequest = 290,
				VerticalOptions = LayoutOptions.FillAndExpand,
				HorizontalOptions = LayoutOptions.FillAndExpand
			};
			((Microsoft.Maui.Controls.Internals.INameScope)scope).RegisterName("ImageSection", imageSection);
			// Row 1 is the star row, so the image fills whatever space the button row leaves.
			Grid.SetRow(imageSection, 1);
			imageSection.SetBinding(Image.SourceProperty, new Binding("."));
			photoGrid.Children.Add(imageSection);

			photoFrame.Content = photoGrid;
			return photoFrame;
		});
	}

	private object GetResource(string key)
	{
		// A page resource wins over an application resource with the same key, and null is
		// returned when neither dictionary holds the key.
		if (Resources != null && Resources.TryGetValue(key, out var value))
			return value;
		if (Application.Current != null && Application.Current.Resources.TryGetValue(key, out value))
			return value;
		return null;
	}
}
