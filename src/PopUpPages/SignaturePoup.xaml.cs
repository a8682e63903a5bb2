/*
 * Lets the user draw a signature in a popup, exports it as a 400 by 500 image stream,
 * base64-encodes it and closes with that string as the result; an empty pad or the close button
 * returns null.
 */
namespace BelraTro.PopUpPages;

public partial class SignaturePoup : CommunityToolkit.Maui.Views.Popup
{
	
	public SignaturePoup()
	{
		InitializeComponent();
	}
    private async void SaveBtn_Clicked(object sender, EventArgs e)
    {
        try
        {
            // The pad is exported only if it has at least one stroke, so callers get null rather
            // than a blank image.
            if (MainSignaturePad.Lines.Count > 0)
            {
                var imgStream = await MainSignaturePad.GetImageStream(400, 500);
                var proofOfDeliveryB64 =ConvertToBase64(imgStream);
                Close(proofOfDeliveryB64);
            }
            else
            {
                Close(null);
            }
        }
        catch (Exception)
        {

        }
    }
    public string ConvertToBase64(Stream stream)
    {
        try
        {
            if (stream is MemoryStream memoryStream)
            {
                // ToArray copies the whole buffer whatever the current position, so no rewind is
                // needed here.
                byte[] bytes = memoryStream.ToArray();
                var b64 = Convert.ToBase64String(bytes);
                return b64;
            }
            else
            {
                byte[] buffer = new byte[stream.Length];
                // Rewinds first because the read fills a buffer sized to the stream's full length.
                stream.Seek(0, SeekOrigin.Begin);
                stream.Read(buffer, 0, (int)stream.Length);
                stream.Dispose();
                var b64 = Convert.ToBase64String(buffer);
                return b64;
            }
        }
        catch (Exception)
        {
        }
        return "";
    }

    private void ClearBtn_Clicked(object sender, EventArgs e)
    {
        MainSignaturePad.Clear();
    }

    private void closeBtn_Clicked(object sender, EventArgs e)
    {
        Close(null);
    }
}
