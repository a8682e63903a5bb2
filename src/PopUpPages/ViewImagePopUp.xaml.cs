/*
 * Displays a set of images in a popup, with one of them shown enlarged. The constructor sizes the
 * popup, copies any passed images into a new view model, picks the initial enlarged image and
 * binds the view model. On opening, images fetched for the item id are appended to that list. If
 * the list is empty, a label replaces the enlarged image; otherwise the first image is enlarged
 * unless one was given. Choosing an image in the collection changes the enlarged image.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel.DataAnnotations;
using System.Linq;
using CommunityToolkit.Maui.Core;
using CommunityToolkit.Maui.Views;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Devices;
using Microsoft.Maui.Graphics;
using BelraTro.ViewModels;

namespace BelraTro.PopUpPages;

public partial class ViewImagePopUp : Popup
{
	ViewImagePopUpViewModel vm;
	string selectedItemId = "";
	ImageSource SelectedImageToExpand;

    public ViewImagePopUp(string id = "", string name = "", List<ImageSource> passedImages = null, ImageSource selectedImageToExpand = null)
    {
		InitializeComponent();		
		
		PopupSize();
		vm = new ViewImagePopUpViewModel();
		SelectedImageToExpand = selectedImageToExpand;
		// The list stays null unless images are passed; copying them into a new collection keeps
		// the caller's list unchanged by later additions.
		vm.ImgSourcesList = null;
		if(passedImages !=  null)
		{
			vm.ImgSourcesList = new System.Collections.ObjectModel.ObservableCollection<ImageSource>();
            foreach (var item in passedImages)
            {
				vm.ImgSourcesList.Add(item);

            }
		}
		
		vm.SelectedImage = null;
		if(selectedImageToExpand != null)
			vm.SelectedImage = selectedImageToExpand;

		BindingContext = vm;
		TitleLabel.Text = name;
		selectedItemId = id;
		// Both handlers are detached again in OnClosed.
		this.Opened += OnOpened;
		this.Closed += OnClosed;
	}
	
	protected async void OnOpened(object sender, PopupOpenedEventArgs args)
	{
		if(selectedItemId !=	null)
		{
			// The flag stays true only while the fetch is awaited and the list is filled.
			vm.IsActivityInProgres = true;
			foreach (var item in await vm.GetItemImage(selectedItemId))
			{
				vm.ImgSourcesList.Add(item);
			}
			if(vm.ImgSourcesList == null || vm.ImgSourcesList.Count() == 0)
			{
				NoImageAvailableLabel.IsVisible = true;
				selectedImage.IsVisible = false;
			}

			// An image given to the constructor keeps priority over the first fetched one.
			if(SelectedImageToExpand == null)
				vm.SelectedImage = vm.ImgSourcesList.FirstOrDefault();

			vm.IsActivityInProgres = false;
        }
	}

	protected void OnClosed(object sender, PopupClosedEventArgs args)
	{
        this.Opened -= OnOpened;
        this.Closed -= OnClosed;
    }

	private void CloseClicked(object sender , EventArgs e)
	{
		Close();
	}

	void PopupSize()
	{
		// iOS phones keep the default width with height 320, and iOS tablets use 380 by 410. Other
		// tablets use width 410 with the default height. Other idioms off iOS use the default
		// size.
		Size size = Radius360XGlobal.PopupSize;
		var idiom =  DeviceInfo.Idiom;
		
		if (DeviceInfo.Platform == DevicePlatform.iOS)
		{
            
            if (idiom == DeviceIdiom.Phone)
            {
                Size size1 = new Size(size.Width, 320);
                viewImagePopupSize.Size = size1;
            }
            else if (idiom == DeviceIdiom.Tablet)
            {
                Size size2 = new Size(380, 410);
                viewImagePopupSize.Size = size2;
            }
        }
		else
		{
			if(idiom == DeviceIdiom.Tablet)
			{
				Size size3 = new Size(410, size.Height);
				viewImagePopupSize.Size = size3;
			}
			else
			{
				viewImagePopupSize.Size = size;
			}
		}

    }

    private void imageCollection_SelectionChanged(object sender, SelectionChangedEventArgs e)
    {
        if(e.CurrentSelection != null)
		{
			// Only the first selected item is used.
			vm.SelectedImage = (ImageSource)e.CurrentSelection[0];
        }
    }
}
