/*
 * Loads the images attached to one item for a popup. GetItemImage looks up the item's image
 * records in the local database and returns the copies already cached in an Images folder under
 * the native path. Only when none are cached and a connection exists does it download each file
 * from Firebase Storage into that folder. A busy flag is raised before the work and cleared
 * afterward through the UI dispatcher. Exceptions are logged, not thrown, so callers may get an
 * empty list.
 */
using CommunityToolkit.Mvvm.ComponentModel;
using Firebase.Storage;
using BelraTro.Models;
using BelraTro.Helpers;
using System.Collections.ObjectModel;
using System.Net;
using System.Reflection;

namespace BelraTro.ViewModels;


public partial class ViewImagePopUpViewModel : BBaseViewModel
{
    #region Data Memembers

    /// <summary>
    /// The toolkit generates the observable ImgSourcesList property from this field; GetItemImage
    /// only creates it when it is null.
    /// </summary>
    [ObservableProperty]
    ObservableCollection<ImageSource> imgSourcesList;

    [ObservableProperty]
    ImageSource selectedImage;

    #endregion

    #region Methods
    public ViewImagePopUpViewModel()
    {
    }

    /// <summary>
    /// selectedItem is matched against the ItemId field of the image records.
    /// </summary>
    public async Task<List<ImageSource>> GetItemImage(string selectedItem)
    {
        #region Set Working On

        // The busy flag is dispatched so it changes on the UI thread; the delay only postpones the
        // end of that lambda, not this method.
        Application.Current.Dispatcher.Dispatch(new Action(async () =>
        {
            IsActivityInProgres = true;
            await Task.Delay(30);
        }));

        #endregion

        #region Begin of Try

        List<ImageSource> IImg = new List<ImageSource>();
        try
        {
            if (ImgSourcesList == null)
            {
                ImgSourcesList = new ObservableCollection<ImageSource>();
            }

            var storage = new FirebaseStorage("YOUR_FIREBASE_STORAGE_BUCKET", null);
            NativeService NS = new NativeService();

            string ANDROID_FOLDER = NS.GetPath();
            string sInitPath = Path.Combine(ANDROID_FOLDER, "Images");
            // The folder is created first so the later File.Exists checks and WriteAllBytes have a
            // target directory.
            if (!Directory.Exists(sInitPath))
            {
                Directory.CreateDirectory(sInitPath);
            }

            var lstofImage = (List<ItemImage>)(object)MainDefinitions.ItemImageDB.GetItemsFromIdOfField("ItemId", selectedItem);
            if (lstofImage != null)
            {
                foreach (ItemImage IMG in lstofImage)
                {
                    string filePath2 = string.Empty;

                    filePath2 = System.IO.Path.Combine(sInitPath, IMG.FileName);
                    if (IImg != null && File.Exists(filePath2))
                    {
                        IImg.Add(ImageSource.FromFile(filePath2));
                    }
                }

                // Downloads run only when no cached file matched, so three records with one on
                // disk return just that one.
                if (Radius360XGlobal.IsConnection() && IImg.Count() == 0)
                {
                    foreach (ItemImage item in lstofImage)
                    {
                        string filePath = string.Empty;

                        // The first stored client's ID, upper-cased, forms part of the storage
                        // path; with no client record this throws and the error is logged.
                        Client client = MainLib.ClientDB.GetItems().FirstOrDefault();

                        WebClient wclient = new WebClient();
                        var childPath1 = storage.Child(Radius360XGlobal.GetEnvironmentMode())
                        .Child("RAS")
                        .Child("437DCA74-C677-486B-8D70-98226BB21003")
                        .Child(client.ID.ToUpper())
                        .Child("ItemImages")
                        .Child(item.FileName);

                        string dwnldfilepath = await childPath1.GetDownloadUrlAsync();

                        var data = wclient.DownloadData(dwnldfilepath);
                        filePath = Path.Combine(sInitPath, item.FileName);
                        // Overwrites any file with the same name in the cache folder.
                        File.WriteAllBytes(filePath, data);

                        Microsoft.Maui.ApplicationModel.MainThread.BeginInvokeOnMainThread(new Action(() =>
                        {
                            if (IImg != null && File.Exists(filePath))
                            {
                                IImg.Add(ImageSource.FromFile(filePath));
                            }
                        }));
                    }

                }
                else if (IImg.Count() == 0)
                {
                    // Reached only when offline and nothing is cached; demo users get a different
                    // toast.
                    if (Radius360XGlobal.IsDemoUser)
                    {
                        Radius360XGlobal.ShowToast("Not Allow with demo user");
                    }
                    else
                    {
                        Radius360XGlobal.ShowToast("Please connect to the internet to perform this operation.");
                    }
                }
            }

        }
        catch (Exception ex)
        {
            AppErrorLogs(ex, nameof(ItemsViewModel), MethodBase.GetCurrentMethod().Name, "");
        }

        #endregion

        #region Set Done

        // The busy flag is cleared whether or not an exception occurred, since the catch does not
        // rethrow.
        Application.Current.Dispatcher.Dispatch(new Action(() =>
        {

            IsActivityInProgres = false;
        }));

        #endregion

        return IImg;
    }
    #endregion
}
