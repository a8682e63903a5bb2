/*
 * A MAUI page whose code-behind builds a short ASCII text in memory and uploads it to Firebase
 * Storage under the child path MAUIStorage1/InvoiceDocuments.
 */
using Firebase.Storage;
using Microsoft.Maui.ApplicationModel.Communication;
using System;
using System.IO;
using System.Text;


namespace BelraTro;

public partial class MainPage : ContentPage
{
	public MainPage()
	{
		// Loads the page's XAML-defined UI.
		InitializeComponent();
	}

    private async void OnItemSelected(object sender, SelectedItemChangedEventArgs e)
    {
    }

    //Fireabse upload
    private async void CallFirebaseStorage()
    {

        // The using declaration keeps the stream open until the method ends, after the awaited
        // upload has finished reading it.
        using var stream = new MemoryStream(Encoding.ASCII.GetBytes("Hello world!"));

        // Cancellation, which ThrowOnCancel raises as an exception, is caught here along with
        // every other failure.
        try
        {
            // constructor accepts absolute path to the storage bucket and the options
            await new FirebaseStorage(
                "your-project-id.appspot.com",
                new FirebaseStorageOptions
                {
                    ThrowOnCancel = true
                })
                .Child("MAUIStorage1")
                .Child("InvoiceDocuments")
                 .PutAsync(stream);
        }
        catch (Exception)
        {
        }
    }
}
