/*
 * Static helpers for every HTTP call the app makes; each call builds a fresh HttpClient with a
 * long fixed timeout and an https base taken from either the API name or the server name. The
 * callback methods are driven by the shared request map in
 * UpdateDataCommon.mg_trRequest.msInternetMap, which supplies URIs, headers and bodies. They write
 * results back through mg_nContentRequested and hrStaticResponse. The table-sync methods return
 * raw JSON per table, and Full_Reset_LocalDB replaces a table's synced rows with that JSON.
 * UpdateToServer pushes rows flagged SyncPending through HTTP_BULK_PUT. Uploads first run
 * CheckForMultipleDeviceLogin, which can wipe local databases and quit the app, and a 401 answer
 * starts ResetToken in the background.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations.Schema;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Reflection;
using System.Security.Cryptography;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using Microsoft.Maui.ApplicationModel;
using Microsoft.Maui.Networking;
using Newtonsoft.Json;
using BelraTro.Generics;
using BelraTro.Helpers;
using BelraTro.Models;
using static Microsoft.Maui.ApplicationModel.Permissions;

namespace BelraTro.Services
{
    /// <summary>
    /// Has no instance state: every member is static, so all callers share nativeService and the
    /// UpdateDataCommon request map that these methods read and write.
    /// </summary>
    public class HttpService
    {
        /// <summary>
        /// Tag for the Logger.LogInfo calls in HTTP_GET and HTTP_GET_BYTES; the other logging calls
        /// use the table name or "Error" as their tag.
        /// </summary>
        const string S_TAG = "HttpService";
        /// <summary>
        /// Created on first need by HTTP_GET_BYTES, ResetDatabase or the wipe queued in
        /// CheckForMultipleDeviceLogin, then reused for the life of the process.
        /// </summary>
        static NativeService nativeService;
        /// <summary>
        /// Sends a GET built from the shared map: the URI comes from the GET entry, and the Accept,
        /// If-Modified-Since and Authorization headers are added only when the map has them. Being
        /// async void, it returns to its caller at the first await, so the caller sees only the
        /// callback and the shared response fields. A status outside 2xx throws from
        /// EnsureSuccessStatusCode into the HttpRequestException catch, so for such a response
        /// neither the callback nor the shared state is touched.
        /// </summary>
        public static async void HTTP_GET(Action<String, Object> callback = null)
        {
            string target_uri = "";
            try
            {
                var baseurl = Radius360XGlobal.GetAPIName();
                string https_protocol = "";
                
                if (string.IsNullOrWhiteSpace(baseurl) == false && baseurl.Contains("localhost"))
                    https_protocol = "https://";
                else
                    https_protocol = "https://";
                
                // The base address is https followed by the API name read again from
                // Radius360XGlobal; an empty or malformed name makes the Uri constructor throw,
                // and the general catch logs that before any request is made.
                Uri baseAddress = new Uri(https_protocol + Radius360XGlobal.GetAPIName());
                // A new client and handler are made for each call and disposed when the using
                // block ends, because HttpClient disposes a handler passed to its constructor; no
                // connection is kept between calls.
                using (var client = new HttpClient(new NativeMessageHandler()))
                {
                    client.BaseAddress = baseAddress;
                    // Timeout in milliseconds: 200 000 ms is 200 seconds (3 min 20 s), twice
                    // HttpClient's default of 100 s.
                    TimeSpan ts = new TimeSpan(0, 0, 0, 0, 200000);
                    client.Timeout = ts;
                    // Each setter reads its own map key and skips quietly when the key is missing,
                    // so a map without an Authorization entry sends this request with no
                    // credentials.
                    setAccept(client);
                    setIfModifiedSince(client);
                    setAuthorization(client);
                    // Indexes the map directly, so a missing GET entry throws KeyNotFoundException
                    // into the general catch before anything is sent.
                    target_uri = getCommonsGetRequestUri();
                    Logger.LogInfo(S_TAG, "Sending Request: {0}", target_uri);
                    // ResponseHeadersRead lets GetAsync return once the headers arrive; the body
                    // is then streamed below instead of being buffered by GetAsync.
                    using (var response = await client.GetAsync(target_uri, HttpCompletionOption.ResponseHeadersRead).ConfigureAwait(false))
                    {
                        if (response != null)
                        {
                            // Any status outside 200–299 throws HttpRequestException here, which
                            // the first catch logs, and nothing below runs for that response.
                            response.EnsureSuccessStatusCode();
                            using (var responseStream = await response.Content.ReadAsStreamAsync().ConfigureAwait(false))
                            {
                                using (var streamReader = new StreamReader(responseStream))
                                {
                                    // Read as text; StreamReader defaults to UTF-8 and switches
                                    // only if the body starts with a byte order mark.
                                    var content = await streamReader.ReadToEndAsync();
                                    // The caller gets the raw body before the shared state below
                                    // is updated, so a callback that reads mg_nContentRequested or
                                    // hrStaticResponse still sees the previous request's values.
                                    if (null != callback)
                                        callback("Ok", content);
                                    // Appends to, rather than replaces, whatever
                                    // mg_nContentRequested already holds; an empty body adds
                                    // nothing.
                                    addCommonsContent(content);
                                    // Marks the shared request as received now; fillRequestCommons
                                    // marks it again after it fills the response fields.
                                    UpdateDataCommon.SetRequestReceived();
                                    // ContentLength is nullable; a response without it (chunked)
                                    // records a length of 0.
                                    setCommonStaticContentLength((int)(response.Content.Headers.ContentLength ?? 0));
                                    // The length set just above must be in place before
                                    // fillRequestCommons, which copies nStaticContentLength into
                                    // nContentSize; the status goes straight into
                                    // hrStaticResponse.
                                    setCommonsStatusCode(response.StatusCode);
                                    // When the accumulated content has fewer than 2 characters the
                                    // response fields are not filled, and they are cleared only if
                                    // mg_bFailedToGetToken is set.
                                    if (!fillRequestCommons())
                                        clearUnneededRequestCommons();
                                }
                            }
                        }
                    }

                }
            }
            catch (HttpRequestException httpRequestException)
            {
                // Network failures and non-success statuses end here. They are only logged and the
                // callback is not called, so a caller waiting on the callback gets no signal.
                BaseViewModel.AppErrorLogs(httpRequestException, MethodBase.GetCurrentMethod().DeclaringType.Name, MethodBase.GetCurrentMethod().Name, "");
            }
            catch (Exception e)
            {
                // Any other failure, such as a missing map entry or an invalid base address, is
                // also only logged.
                BaseViewModel.AppErrorLogs(e, MethodBase.GetCurrentMethod().DeclaringType.Name, MethodBase.GetCurrentMethod().Name, "");
            }
        }

        /// <summary>
        /// Fetches one table's changed rows with GET /API/{target_table}, a bearer token and an
        /// If-Modified-Since taken from the local sync status row named tName. It returns the body
        /// on 200 and an empty string for any other status except 401. It returns null on 401 after
        /// starting a token refresh, on any exception, and when offline.
        /// </summary>
        public async static Task<string> HTTP_GET(string target_table,string tName)
        {
            try
            {
                // The connection check comes first; when it fails, an alert is queued on the main
                // thread and null is returned at once, without waiting for the user.
                if (Radius360XGlobal.IsConnection())
                {
                    // The token is read once, before the request, so a refresh started by a 401
                    // here only helps a later call.
                    string token_str = Radius360XGlobal.GetLoginSecurityToken();
                    string target_uri = "";
                    try
                    {
                        var baseurl = Radius360XGlobal.GetAPIName();
                        string https_protocol = "";
                        
                        if (string.IsNullOrWhiteSpace(baseurl) == false && baseurl.Contains("localhost"))
                            https_protocol = "https://";
                        else
                            https_protocol = "https://";
                        
                        Uri baseAddress = new Uri(https_protocol + Radius360XGlobal.GetAPIName());
                        using (var client = new HttpClient(new NativeMessageHandler()))
                        {
                            client.BaseAddress = baseAddress;
                            TimeSpan ts = new TimeSpan(0, 0, 0, 0, 200000);
                            // Fallback timestamp one hour before now in UTC, used when no sync
                            // status row exists for tName.
                            var now = DateTime.UtcNow.AddHours(-1).ToString("ddd, dd MMM yyyy HH:mm:ss zzzz", System.Globalization.CultureInfo.InvariantCulture);
                            client.Timeout = ts;
                            // The bearer token comes straight from the stored login token; the
                            // shared map's Authorization entry plays no part in this request.
                            client.DefaultRequestHeaders.Authorization = new AuthenticationHeaderValue("Bearer", token_str);
                            // For example, "Customer" gives /API/Customer. The leading slash
                            // resolves from the host root, so any path part included in the API
                            // name is dropped.
                            target_uri = "/API/" + target_table;
                            // tName, not target_table, selects the sync status row through its
                            // TableName column, so the route name and the local status name are
                            // given separately.
                            var getRadiusSync = (List<Radius360SyncStatusLocal>)MainLib.Radius360SyncStatusLocalDB.GetItemsFromIdOfField("TableName", tName);
                            if (getRadiusSync != null && getRadiusSync.Count > 0)
                            {
                                 // The stored LastModified, converted by LQDate, replaces the
                                 // fallback, so a table that has been synced before asks only for
                                 // rows changed since then; SetRadiusSyncStatusLocal writes this
                                 // LastModified after a full reset.
                                 now = LQDate.ChangeAltDateFormatUsingEpoch(getRadiusSync[0].LastModified).ToString();
                            }
                            // Add validates known headers, so a value that If-Modified-Since
                            // cannot parse throws FormatException, which the inner catch logs and
                            // turns into null.
                            client.DefaultRequestHeaders.Add("If-Modified-Since", now);
                            
                            using (var response = await client.GetAsync(target_uri, HttpCompletionOption.ResponseHeadersRead).ConfigureAwait(false))
                            {
                                string content = "";
                                if (response != null)
                                {
                                    // A 401 starts ResetToken without awaiting it, because it is
                                    // async void, and returns null; the caller must try again to
                                    // use the new token.
                                    if (response.StatusCode == HttpStatusCode.Unauthorized)
                                    {
                                        ResetToken();
                                        return null;
                                    }
                                    else if (response.StatusCode == HttpStatusCode.OK)
                                    {
                                        using (HttpContent rscontent = response.Content)
                                        {
                                            using (var responseStream = await rscontent.ReadAsStreamAsync().ConfigureAwait(false))
                                            {
                                                using (var streamReader = new StreamReader(responseStream))
                                                {
                                                    content = await streamReader.ReadToEndAsync();
                                                }
                                            }
                                        }
                                    }
                                }
                                // Reached for every status other than 401, so 304 Not Modified and
                                // errors such as 500 both return the empty string.
                                return content;
                            }
                        }
                    }
                    catch (HttpRequestException httpRequestException)
                    {
                        // Failures are logged with the table name as tag, and null tells the
                        // caller the fetch itself failed, as opposed to the empty string for a
                        // non-200 answer.
                        Logger.LogInfo(target_table, httpRequestException.Message);
                        return null;
                    }
                    catch (Exception exception)
                    {
                        Logger.LogInfo(target_table, exception.Message);
                        return null;
                    }
                }
                else
                {
                    // BeginInvokeOnMainThread only queues the alert, so null goes back before the
                    // user sees it.
                    MainThread.BeginInvokeOnMainThread(async () =>
                    {
                        await Microsoft.Maui.Controls.Shell.Current.DisplayAlert("Info", "No network access.", "Ok");
                    });
                    return null;
                }
               
            }
            catch(Exception exc)
            {
                // Reached only for failures outside the inner try, such as in the connection check
                // or in queuing the alert.
                BaseViewModel.AppErrorLogs(exc, MethodBase.GetCurrentMethod().DeclaringType.Name, MethodBase.GetCurrentMethod().Name, "");
                return null;
            }
        }
        /// <summary>
        /// Uploads a batch of rows for one table with PUT /API/{target_table}/{ID}/bulkUpdate. It
        /// returns the body on 200 and the literal "Bad Request" on 400, which ProcessUpdate tests
        /// for. It returns "Duplicate Device" when CheckForMultipleDeviceLogin reports a match. On
        /// 401, on other statuses, on exceptions and when offline it returns null.
        /// </summary>
        public async static Task<string> HTTP_BULK_PUT(string ID, string target_table, string jsondata)
        {
            try
            {

                if (Radius360XGlobal.IsConnection())
                {
                    // Runs before any upload; when it returns true it has already queued the local
                    // wipe on the main thread, and nothing is sent.
                    var b = await CheckForMultipleDeviceLogin();
                    if (b == true)
                    {
                        return "Duplicate Device";
                    }
                    string token_str = Radius360XGlobal.GetLoginSecurityToken();
                    string target_uri = "";
                    try
                    {
                        var baseurl = Radius360XGlobal.GetAPIName();
                        string https_protocol = "";
                        
                        if (string.IsNullOrWhiteSpace(baseurl) == false && baseurl.Contains("localhost"))
                            https_protocol = "https://";
                        else
                            https_protocol = "https://";
                        
                        Uri baseAddress = new Uri(https_protocol + Radius360XGlobal.GetAPIName());
                        using (var client = new HttpClient(new NativeMessageHandler()))
                        {
                            client.BaseAddress = baseAddress;
                            TimeSpan ts = new TimeSpan(0, 0, 0, 0, 200000);
                            client.Timeout = ts;
                            // The bearer token is set first, then setAuthorization replaces it
                            // with the map's Authorization entry whenever the map has one, so the
                            // map value wins; setAccept adds Accept headers only if the map holds
                            // an Accept entry.
                            client.DefaultRequestHeaders.Authorization = new AuthenticationHeaderValue("Bearer", token_str);
                            setAccept(client);
                            setAuthorization(client);
                            // For example, ID "A1" and table "Invoice" give
                            // /API/Invoice/A1/bulkUpdate, resolved from the host root because of
                            // the leading slash.
                            target_uri = "/API/" + target_table + "/" + ID + "/bulkUpdate";

                            // The JSON body is sent as UTF-8 with the application/json media type,
                            // whatever Content-Type the shared map holds.
                            using (HttpContent content_requested = new StringContent(jsondata, Encoding.UTF8, "application/json"))
                            {
                                using (var response = await client.PutAsync(target_uri, content_requested).ConfigureAwait(false))
                                {
                                    if (response != null)
                                    {
                                        using (HttpContent content = response.Content)
                                        {
                                            using (Stream stream = await content.ReadAsStreamAsync().ConfigureAwait(false))
                                            {
                                                using (StreamReader streamReader = new StreamReader(stream))
                                                {
                                                    // The body is read before the status is checked, so
                                                    // every response is consumed in full, but only the
                                                    // 200 case returns it.
                                                    var strResponse = await streamReader.ReadToEndAsync();
                                                    if (response.StatusCode == HttpStatusCode.Unauthorized)
                                                    {
                                                        ResetToken();
                                                        return null;
                                                    }
                                                    else if (response.StatusCode == HttpStatusCode.OK)
                                                        return strResponse;
                                                    else if (response.StatusCode == HttpStatusCode.BadRequest)
                                                        return "Bad Request";
                                                    else
                                                        return null;
                                                }
                                            }
                                        }
                                    }
                                    else
                                        return null;
                                }
                            }
                        }
                    }
                    catch (HttpRequestException httpRequestException)
                    {
                        // No log entry is written here; the caller sees null, the same value it
                        // gets for a 401 or an unexpected status.
                        return null;
                    }
                    catch (Exception exception)
                    {
                        return null;
                    }
                }
                else
                {
                    // Offline is reported with a toast here, where the GET methods use an alert.
                    Radius360XGlobal.ShowToast("Please connect to the internet to perform this operation.");
                    return null;
                }
            }
            catch (Exception exc)
            {
                BaseViewModel.AppErrorLogs(exc, MethodBase.GetCurrentMethod().DeclaringType.Name, MethodBase.GetCurrentMethod().Name, "");
                return null;
            }
            
        }
        /// <summary>
        /// Downloads a binary file named by the shared map, with the URI from GET_BYTES and the
        /// kind from BYTES_NAME, and hands it to NativeService.ProcessSqliteFile. Only a response
        /// whose Content-Disposition type is attachment is processed; any other response returns
        /// without calling the callback. The callback gets "Ok" once the body is read, even when
        /// the suggested name is "Empty" and nothing was processed.
        /// </summary>
        public static async void HTTP_GET_BYTES(Action<String, Object> callback = null)
        {
            string target_uri = "";
            string sBytesName = "";
            // A 4096-byte chunk buffer reused for every read; the whole body still ends up in one
            // MemoryStream.
            byte[] buffer = new byte[4096];

            string token_str = Radius360XGlobal.GetLoginSecurityToken();
            try
            {
                var baseurl = Radius360XGlobal.GetAPIName();
                string https_protocol = "";
                
                if (string.IsNullOrWhiteSpace(baseurl) == false && baseurl.Contains("localhost"))
                    https_protocol = "https://";
                else
                    https_protocol = "https://";
                
                Uri baseAddress = new Uri(https_protocol + Radius360XGlobal.GetAPIName());
                using (var client = new HttpClient(new NativeMessageHandler()))
                {
                    client.BaseAddress = baseAddress;
                    TimeSpan ts = new TimeSpan(0, 0, 0, 0, 200000);
                    client.Timeout = ts;
                    // Unlike the other map-driven methods, this one uses the stored login token
                    // and a fixed JSON Accept header in place of the map's Authorization and
                    // Accept entries.
                    client.DefaultRequestHeaders.Authorization = new AuthenticationHeaderValue("Bearer", token_str);
                    client.DefaultRequestHeaders.Accept.Add(new MediaTypeWithQualityHeaderValue("application/json"));
                    // Both map lookups throw KeyNotFoundException when their entry is missing,
                    // ending in the general catch before the request is sent.
                    target_uri = getCommonsGetBytesRequestUri();
                    sBytesName = getCommonsGetBytesName();
                    using (var response = await client.GetAsync(target_uri, HttpCompletionOption.ResponseHeadersRead).ConfigureAwait(false))
                    {
                        if (response != null)
                        {
                            long totalRead = 0L;
                            bool isMoreToRead = true;
                            string sSuggestedFileName = "";
                            // No Content-Disposition header means there is no file to process, and
                            // the method ends without calling the callback.
                            if (response.Content.Headers.ContentDisposition == null)
                                return;
                            // string.CompareTo is a culture-aware, case-sensitive comparison, so
                            // only a disposition type of exactly "attachment" goes on; "inline",
                            // for example, returns here.
                            if (response.Content.Headers.ContentDisposition != null && 0 != response.Content.Headers.ContentDisposition.DispositionType.CompareTo("attachment"))
                                return;

                            // FileName is the name the server suggests; a name of "Empty" is
                            // treated below as the signal to skip processing.
                            sSuggestedFileName = response.Content.Headers.ContentDisposition.FileName;

                            CancellationToken cancellationToken = default(CancellationToken);
                            using (var streamResult = await response.Content.ReadAsStreamAsync().ConfigureAwait(false))
                            {
                                using (MemoryStream sqliteZipFileStream = new MemoryStream())
                                {
                                    // Copies the body chunk by chunk until ReadAsync returns 0.
                                    // For a 10 000-byte body the reads might return 4096, 4096 and
                                    // 1808 bytes and then 0, leaving totalRead at 10 000.
                                    do
                                    {
                                        cancellationToken.ThrowIfCancellationRequested();
                                        int nRead = await streamResult.ReadAsync(buffer, 0, buffer.Length, cancellationToken).ConfigureAwait(false);
                                        // A zero-byte read marks the end of the stream; continue
                                        // jumps to the while test, which now sees isMoreToRead as
                                        // false and exits.
                                        if (nRead == 0)
                                        {
                                            isMoreToRead = false;
                                            continue;
                                        }
                                        sqliteZipFileStream.Write(buffer, 0, nRead); // Save bytes read for creating file to be returned in callback
                                        totalRead += nRead;
                                    } while (isMoreToRead);
                                    Logger.LogInfo(S_TAG, "Suggested file name: {0}", sSuggestedFileName);
                                    // The comparison is exact and case-sensitive, so any other
                                    // suggested name, including null, goes on to processing.
                                    if (sSuggestedFileName != "Empty")
                                    {
                                        if (null == nativeService)
                                            nativeService = new NativeService();
                                        // ProcessSqliteFile receives the downloaded bytes, the
                                        // kind from BYTES_NAME, the suggested name and the login
                                        // user name, and runs before the memory stream is
                                        // disposed.
                                        nativeService.ProcessSqliteFile(sqliteZipFileStream, sBytesName, sSuggestedFileName, Radius360XGlobal.GetLoginUserName());
                                    }
                                }
                                // Runs only for the BYTES_DATABASE kind, after the memory stream
                                // is disposed; Equals here is ordinal and case-sensitive.
                                if (sBytesName.Equals("BYTES_DATABASE"))
                                    Radius360XGlobal.ProcessInstallOperations();
                                callback?.Invoke("Ok", "Zip file created successfully");
                            }
                        }
                    }
                }
            }
            catch (HttpRequestException httpRequestException)
            {
                BaseViewModel.AppErrorLogs(httpRequestException, MethodBase.GetCurrentMethod().DeclaringType.Name, MethodBase.GetCurrentMethod().Name, "");
            }
            catch (Exception ex)
            {

                string err = ex.Message;
                BaseViewModel.AppErrorLogs(ex, MethodBase.GetCurrentMethod().DeclaringType.Name, MethodBase.GetCurrentMethod().Name, "");
            }
        }
        /// <summary>
        /// Posts the map's HTTP_CONTENT, with the map's Content-Type, to the map's POST URI on the
        /// API host, with Accept headers from the map and no Authorization header. The callback
        /// receives "Success" and the body for any response, whatever its status code.
        /// </summary>
        public static async void HTTP_POST(string url, Action<String, Object> callback)
        {
            string target_uri = "";
            try
            {
                var baseurl = Radius360XGlobal.GetAPIName();
                string https_protocol = "";
                
                if (string.IsNullOrWhiteSpace(baseurl) == false && baseurl.Contains("localhost"))
                    https_protocol = "https://";
                else
                    https_protocol = "https://";
                
                Uri baseAddress = new Uri(https_protocol + Radius360XGlobal.GetAPIName());
                using (var client = new HttpClient(new NativeMessageHandler()))
                {
                    client.BaseAddress = baseAddress;
                    TimeSpan ts = new TimeSpan(0, 0, 0, 0, 200000);
                    client.Timeout = ts;
                    getCommonsPostRequestUri();
                    setAccept(client);

                    target_uri = getCommonsPostRequestUri();
                    // getCommonsContentData and getCommonsContentType index the map directly; a
                    // missing HTTP_CONTENT or Content-Type entry, or an invalid media type, throws
                    // before the request and is only logged.
                    using (HttpContent content_requested = new StringContent(getCommonsContentData(), Encoding.UTF8, getCommonsContentType()))
                    {
                        using (var response = await client.PostAsync(target_uri, content_requested).ConfigureAwait(false))
                        {
                            if (response != null)
                            {
                                using (HttpContent rscontent = response.Content)
                                {
                                    using (Stream stream = await rscontent.ReadAsStreamAsync().ConfigureAwait(false))
                                    {
                                        using (StreamReader reader = new StreamReader(stream))
                                        {
                                            var content = await reader.ReadToEndAsync();

                                            // Called with "Success" for every response, including
                                            // 4xx and 5xx, so the caller must read the body to
                                            // tell them apart.
                                            if (null != callback)
                                                callback("Success", content);
                                        }
                                    }
                                }
                            }
                        }
                    }

                }
            }
            catch (HttpRequestException httpRequestException)
            {
                BaseViewModel.AppErrorLogs(httpRequestException, MethodBase.GetCurrentMethod().DeclaringType.Name, MethodBase.GetCurrentMethod().Name, "");
            }
            catch (Exception e)
            {
                BaseViewModel.AppErrorLogs(e, MethodBase.GetCurrentMethod().DeclaringType.Name, MethodBase.GetCurrentMethod().Name, "");
            }
        }

        /// <summary>
        /// Posts the map's content to the map's HTTPS_POST URI on the server host, taken from
        /// GetServerName rather than the API name. Only when the answer contains
        /// "IsProgramIdMatched":"1" does it show a toast and post the login form again. The
        /// callback then receives "Ok" with that second answer; any other first answer ends without
        /// calling the callback.
        /// </summary>
        public static async void HTTPS_POST(Action<String, Object> callbackreturn)
        {
            string target_uri = "";
            try
            {
                var baseurl = "";
                string https_protocol = "https://";
                baseurl = Radius360XGlobal.GetServerName();
                Uri baseAddress = new Uri(https_protocol + baseurl);
                using (var client = new HttpClient(new NativeMessageHandler()))
                {
                    client.BaseAddress = baseAddress;
                    TimeSpan ts = new TimeSpan(0, 0, 0, 0, 200000);
                    client.Timeout = ts;
                    setAccept(client);
                    target_uri = getCommonsHttpsPostRequestUri();
                    using (HttpContent content_requested = new StringContent(getCommonsContentData(), Encoding.UTF8, getCommonsContentType()))
                    {
                        using (var response = await client.PostAsync(target_uri, content_requested).ConfigureAwait(false))
                        {
                            if (response != null)
                            {
                                using (HttpContent content = response.Content)
                                {
                                    using (Stream stream = await content.ReadAsStreamAsync().ConfigureAwait(false))
                                    {
                                        using (StreamReader reader = new StreamReader(stream))
                                        {
                                            var header = await reader.ReadToEndAsync();

                                            // A plain substring test on the raw body, not a JSON
                                            // parse, so this exact spelling with the quoted 1 is
                                            // required; "IsProgramIdMatched":1 without quotes, or
                                            // added spaces, would not match.
                                            var value = "\"IsProgramIdMatched\":\"1\"";
                                            if (!string.IsNullOrWhiteSpace(header) && header.Contains(value))
                                            {
                                                MainThread.BeginInvokeOnMainThread(async () =>
                                                {
                                                    // A short-duration toast with text size 10, shown on
                                                    // the main thread; the post below does not wait for
                                                    // it.
                                                    var toast = CommunityToolkit.Maui.Alerts.Toast.Make("You are reinstalling or changing device.", CommunityToolkit.Maui.Core.ToastDuration.Short, 10);
                                                    await toast.Show();
                                                });
                                                // The login endpoint is an absolute URL built on the
                                                // server host, so the second client below needs no
                                                // base address.
                                                baseurl = "https://";
                                                baseurl += Radius360XGlobal.GetServerName();
                                                baseurl += "/Auth/WebServices/AuthLogin.asmx/UserLoginNEW";

                                                // Builds an application/x-www-form-urlencoded body.
                                                // The user name and password go through
                                                // Uri.EscapeDataString, so characters such as & or =
                                                // inside them cannot split the fields.
                                                var content_req = "UserName=";
                                                content_req += Uri.EscapeDataString(Radius360XGlobal.GetLoginUserName());
                                                content_req += "&Password=";
                                                Radius360XGlobal.GetLoginUserPassword();
                                                Radius360XGlobal.GetLoginUserAuxPassword();
                                                // The stored encrypted password is decrypted here,
                                                // sent as Password, and also hashed for the Salt
                                                // field below.
                                                var pwd = EncryptionDycryptionManager.Decrypt(Radius360XGlobal.encrytedPwd);
                                                content_req += Uri.EscapeDataString(pwd);
                                                content_req += "&AppID=7&Salt=";
                                                string strEncrypted;
                                                using (SHA512 hash = SHA512.Create())
                                                {
                                                    strEncrypted = Convert.ToBase64String(hash.ComputeHash(Encoding.UTF8.GetBytes(pwd)));
                                                }
                                                // The salt is the first 10 characters of the Base64
                                                // SHA-512 hash of the UTF-8 password: the 64-byte
                                                // hash encodes to 88 Base64 characters, and only the
                                                // first 10 are sent.
                                                content_req += strEncrypted.Substring(0, 10);
                                                // RequestedProgramId prefers the ID of this user's
                                                // stored program row and falls back to the global
                                                // program ID when there is no such row.
                                                var user = MainLib.ProgramDB.GetItemsFromIdOfField("loginUserName", Radius360XGlobal.GetLoginUserName());
                                                if (user != null && user.Any())
                                                {
                                                    content_req += "&RequestedProgramId=" + user.FirstOrDefault().ID;
                                                }
                                                else
                                                {
                                                    content_req += "&RequestedProgramId=" + Radius360XGlobal.GetProgramId();
                                                }
                                                // DeviceName is the operating system user name and
                                                // AppVersion is the app's version constant; both
                                                // confirmation flags are sent as 0.
                                                content_req += "&DeviceName=" + System.Environment.UserName;
                                                content_req += "&AppVersion=" + MainLib.APPLICATION_VERSION;
                                                content_req += "&IsProgramIdConfirmed=0";
                                                content_req += "&IsProgramIdMatched=0";

                                                var content_requested_str = content_req;

                                                using (HttpContent content_requested1 = new StringContent(content_requested_str, Encoding.UTF8, "application/x-www-form-urlencoded"))
                                                {
                                                    // A plain HttpClient with default settings and the
                                                    // default timeout, in place of the native handler
                                                    // and the 200-second timeout used for the first
                                                    // post.
                                                    using (var cl = new HttpClient())
                                                    {
                                                        cl.DefaultRequestHeaders.Accept.Add(new MediaTypeWithQualityHeaderValue("application/json"));

                                                        var resp = await cl.PostAsync(baseurl, content_requested1);
                                                        if (resp != null)
                                                        {
                                                            using (HttpContent rscontent = resp.Content)
                                                            {
                                                                using (Stream responseStream = await rscontent.ReadAsStreamAsync().ConfigureAwait(false))
                                                                {
                                                                    using (StreamReader streamReader = new StreamReader(responseStream))
                                                                    {
                                                                        var res_content = await streamReader.ReadToEndAsync();
                                                                        // This is the only place the callback runs, and its
                                                                        // status argument is "Ok" whatever the status of the
                                                                        // second response.
                                                                        if (null != callbackreturn)
                                                                            callbackreturn("Ok", res_content);

                                                                    }
                                                                }
                                                            }
                                                        }
                                                    }
                                                }
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }
            catch (HttpRequestException httpRequestException)
            {
                BaseViewModel.AppErrorLogs(httpRequestException, MethodBase.GetCurrentMethod().DeclaringType.Name, MethodBase.GetCurrentMethod().Name, "");
            }
            catch (Exception e)
            {
                BaseViewModel.AppErrorLogs(e, MethodBase.GetCurrentMethod().DeclaringType.Name, MethodBase.GetCurrentMethod().Name, "");
            }
        }

        /// <summary>
        /// Sends the map's content as a PUT to the map's PUT URI on the server host, with Accept
        /// and Authorization headers from the map, and feeds the answer into the shared response
        /// fields. The device check runs first; a match reports "DuplicateLogin" with null data and
        /// sends nothing. The callback gets "Success" only for a 200.
        /// </summary>
        public static async void HTTP_PUT(Action<String, Object> callbackreturn)
        {
            var b = await CheckForMultipleDeviceLogin();
            if (b == true)
            {
                callbackreturn?.Invoke("DuplicateLogin", null);
                return;
            }
            string target_uri = "";
            try
            {
                var domain = Radius360XGlobal.GetServerName();
                var baseurl = "";

                baseurl = "https://";
                baseurl += Radius360XGlobal.GetServerName();

                // Server host, not the API host that the table GET and bulk methods use.
                Uri baseAddress = new Uri(baseurl);

                using (var client = new HttpClient(new NativeMessageHandler()))
                {
                    client.BaseAddress = baseAddress;
                    client.Timeout = new TimeSpan(0, 0, 0, 0, 200000);
                    setAccept(client);
                    setAuthorization(client);
                    target_uri = getCommonsPutRequestUri();
                    
                    using (HttpContent content_requested = new StringContent(getCommonsContentData(), Encoding.UTF8, getCommonsContentType()))
                    {
                        // Preset before sending, so hrStaticResponse still holds Created if no
                        // response comes back; a real response overwrites it below.
                        setCommonsStatusCode(HttpStatusCode.Created);
                        using (var response = await client.PutAsync(target_uri, content_requested).ConfigureAwait(false))
                        {
                            if (response != null)
                            {
                                using (HttpContent content = response.Content)
                                {
                                    using (Stream responseStream = await content.ReadAsStreamAsync().ConfigureAwait(false))
                                    {
                                        using (StreamReader streamReader = new StreamReader(responseStream))
                                        {
                                            var responseContent = await streamReader.ReadToEndAsync();

                                            // Appended to the shared buffer for every status,
                                            // including 401, before the status decides what else
                                            // happens.
                                            addCommonsContent(responseContent);
                                            // A response without ContentLength (chunked)
                                            // records a length of 0.
                                            setCommonStaticContentLength((int)(response.Content.Headers.ContentLength ?? 0));
                                            setCommonsStatusCode(response.StatusCode);
                                            UpdateDataCommon.SetRequestReceived();
                                            // A 401 starts a token refresh without calling the
                                            // callback; statuses other than 200 and 401 also end
                                            // without it.
                                            if (response.StatusCode == HttpStatusCode.Unauthorized)
                                            {
                                                ResetToken();
                                            }
                                            else if (response.StatusCode == HttpStatusCode.OK)
                                            {
                                                if (null != callbackreturn)
                                                    callbackreturn("Success", responseContent);
                                            }
                                        }
                                    }
                                }
                            }
                            // Runs after the response is disposed and also when it was null. With
                            // 2 or more characters accumulated the shared response is filled;
                            // otherwise the failed-token flag decides whether it is cleared.
                            if (!fillRequestCommons())
                                clearUnneededRequestCommons();
                        }
                    }

                }
            }
            catch (Exception e)
            {
                BaseViewModel.AppErrorLogs(e, MethodBase.GetCurrentMethod().DeclaringType.Name, MethodBase.GetCurrentMethod().Name, "");
            }
        }


        /// <summary>
        /// Logs in again with the stored user name and decrypted password and saves the new token
        /// through SetLoginSecurityToken. It first writes the login request into the shared map,
        /// then setAccept and getCommonsPostRequestUri read those entries back, so the writes must
        /// come first. Being async void, callers that start it on a 401 carry on without waiting.
        /// It does nothing when NetworkAccess is neither Internet nor Unknown.
        /// </summary>
        public static async void ResetToken()
        {
            try
            {
                var target_uri = "";
                // Unknown counts as online, so a refresh is still attempted when the platform
                // cannot tell whether there is a connection.
                if (Connectivity.Current.NetworkAccess == NetworkAccess.Internet || Connectivity.Current.NetworkAccess == NetworkAccess.Unknown)
                {
                    try
                    {
                        string json = "/api/Authenticate/login";
                        UpdateDataCommon.AddInternetMapItem("HTTP_SERVICE_TYPE", "POST");
                        UpdateDataCommon.AddInternetMapItem("POST", json);
                        json = "application/x-www-form-urlencoded";
                        UpdateDataCommon.AddInternetMapItem("Content-Type", json);
                        json = "application/json";
                        UpdateDataCommon.AddInternetMapItem("Accept", json);
                        json = "en-us,en;q=1.0";
                        UpdateDataCommon.AddInternetMapItem("Accept-Language", json);
                        json = "IOS-8859-1, utf-8; q=1.0";
                        UpdateDataCommon.AddInternetMapItem("Accept-Charset", json);
                        json = "";

                        // The body is LoginModel serialized to JSON with userName and password,
                        // and the HTTP_CONTENT map entry is set to this same string.
                        var jsn = JsonConvert.SerializeObject(new LoginModel() { userName = Radius360XGlobal.GetLoginUserName(), password = EncryptionDycryptionManager.Decrypt(Radius360XGlobal.encrytedPwd) });
                        Radius360XGlobal.GetLoginUserName();
                        EncryptionDycryptionManager.Decrypt(Radius360XGlobal.encrytedPwd);
                        json = jsn;
                        UpdateDataCommon.AddInternetMapItem("HTTP_CONTENT", json);

                        var baseurl = Radius360XGlobal.GetAPIName();
                        string https_protocol = "";

                        if (string.IsNullOrWhiteSpace(baseurl) == false && baseurl.Contains("localhost"))
                            https_protocol = "https://";

                        else
                            https_protocol = "https://";

                        baseurl = https_protocol + baseurl;
                        Uri baseAddress = new Uri(baseurl);
                        using (var client = new HttpClient(new NativeMessageHandler()))
                        {
                            client.BaseAddress = baseAddress;
                            TimeSpan ts = new TimeSpan(0, 0, 0, 0, 200000);
                            client.Timeout = ts;
                            setAccept(client);
                            // Reads back the POST entry written above, so the login path in the
                            // map decides where this request goes.
                            target_uri = getCommonsPostRequestUri();
                            // The media type is fixed to application/json here; the Content-Type
                            // entry written to the map is not used by this request.
                            using (HttpContent content_requested = new StringContent(json, Encoding.UTF8, "application/json"))
                            {
                                using (var response = await client.PostAsync(target_uri, content_requested).ConfigureAwait(false))
                                {
                                    if (response != null)
                                    {
                                        using (HttpContent content = response.Content)
                                        {
                                            using (Stream responseStream = await content.ReadAsStreamAsync().ConfigureAwait(false))
                                            {
                                                using (StreamReader streamReader = new StreamReader(responseStream))
                                                {
                                                    var strContent = await streamReader.ReadToEndAsync();
                                                    // The answer must deserialize to a dictionary of
                                                    // strings with a token key. A missing key, for
                                                    // example in an error answer, throws
                                                    // KeyNotFoundException, and non-JSON text throws
                                                    // while parsing. Both end in the inner catch, which
                                                    // logs and leaves the old token in place.
                                                    var authToken = JsonConvert.DeserializeObject<Dictionary<string, string>>(strContent);
                                                    Radius360XGlobal.SetLoginSecurityToken(authToken["token"]);
                                                    Radius360XGlobal.ShowToast("Token reset successfully.");
                                                }
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }
                    catch (HttpRequestException httpRequestException)
                    {
                        // Failures are logged under the tag "Error" and the method ends, with no
                        // toast and no retry.
                        Logger.LogInfo("Error", httpRequestException.Message);
                        return;
                    }
                    catch (Exception e)
                    {
                        Logger.LogInfo("Error", e.Message);
                        return;
                    }
                }

            }
            catch (Exception ex)
            {
                BaseViewModel.AppErrorLogs(ex, MethodBase.GetCurrentMethod().DeclaringType.Name, MethodBase.GetCurrentMethod().Name, "");
            }
        }

        /// <summary>
        /// True only when the map's HTTP_SERVICE_TYPE entry equals "PUT" under the culture-aware
        /// CompareTo; a missing entry gives false, and any exception is logged and gives false.
        /// </summary>
        static bool isPut()
        {
            try
            {
                if (UpdateDataCommon.mg_trRequest.msInternetMap.ContainsKey("HTTP_SERVICE_TYPE") == true &&
                 UpdateDataCommon.mg_trRequest.msInternetMap["HTTP_SERVICE_TYPE"].CompareTo("PUT") == 0
                 )
                    return true;
                else
                    return false;
            }
            catch (Exception e)
            {
                BaseViewModel.AppErrorLogs(e, MethodBase.GetCurrentMethod().DeclaringType.Name, MethodBase.GetCurrentMethod().Name, "");
                return false;
            }
        }
        /// <summary>
        /// Same test as isPut for the value "POST", the service type that ResetToken writes through
        /// AddInternetMapItem.
        /// </summary>
        static bool isPost()
        {
            try
            {
                if (UpdateDataCommon.mg_trRequest.msInternetMap.ContainsKey("HTTP_SERVICE_TYPE") == true &&
                    UpdateDataCommon.mg_trRequest.msInternetMap["HTTP_SERVICE_TYPE"].CompareTo("POST") == 0
                    )
                    return true;
                else
                    return false;
            }
            catch (Exception exc)
            {
                BaseViewModel.AppErrorLogs(exc, MethodBase.GetCurrentMethod().DeclaringType.Name, MethodBase.GetCurrentMethod().Name, "");
                return false;
            }
        }
        /// <summary>
        /// Needs two things: the map must contain a key named HTTPS_POST, the URI that
        /// getCommonsHttpsPostRequestUri reads, and HTTP_SERVICE_TYPE must equal "HTTPS_POST". When
        /// HTTP_SERVICE_TYPE is absent the indexer throws, and the catch logs and returns false.
        /// </summary>
        static bool isHttpsPost()
        {
            try
            {
                if (UpdateDataCommon.mg_trRequest.msInternetMap.ContainsKey("HTTPS_POST") == true &&
                    UpdateDataCommon.mg_trRequest.msInternetMap["HTTP_SERVICE_TYPE"].CompareTo("HTTPS_POST") == 0
                    )
                    return true;
                else
                    return false;
            }
            catch (Exception e)
            {
                BaseViewModel.AppErrorLogs(e, MethodBase.GetCurrentMethod().DeclaringType.Name, MethodBase.GetCurrentMethod().Name, "");
                return false;
            }
        }
        /// <summary>
        /// True only for an HTTP_SERVICE_TYPE of "GET_BYTES", the mode that HTTP_GET_BYTES serves
        /// with the GET_BYTES and BYTES_NAME entries.
        /// </summary>
        static bool isGetBytes()
        {
            try
            {
                if (UpdateDataCommon.mg_trRequest.msInternetMap.ContainsKey("HTTP_SERVICE_TYPE") == true &&
                    UpdateDataCommon.mg_trRequest.msInternetMap["HTTP_SERVICE_TYPE"].CompareTo("GET_BYTES") == 0
                    )
                    return true;
                else
                    return false;
            }
            catch (Exception e)
            {
                BaseViewModel.AppErrorLogs(e, MethodBase.GetCurrentMethod().DeclaringType.Name, MethodBase.GetCurrentMethod().Name, "");
                return false;
            }
        }

        /// <summary>
        /// Adds the map's Accept value as a media type, and adds Accept-Charset and Accept-Language
        /// only when Accept itself is present; without Accept none of the three is set. The
        /// Contains checks stop a second call on the same client from adding duplicates. A value
        /// that fails validation throws FormatException, which is logged, and any header added
        /// before it stays on the client.
        /// </summary>
        static void setAccept(HttpClient client)
        {
            try
            {
                if (UpdateDataCommon.mg_trRequest.msInternetMap.ContainsKey("Accept") == true)
                {
                    client.DefaultRequestHeaders.Accept.Add(new MediaTypeWithQualityHeaderValue(
                        UpdateDataCommon.mg_trRequest.msInternetMap["Accept"]));
                    if (UpdateDataCommon.mg_trRequest.msInternetMap.ContainsKey("Accept-Charset") == true
                        && client.DefaultRequestHeaders.Contains("Accept-Charset") == false)
                        client.DefaultRequestHeaders.Add("Accept-Charset", UpdateDataCommon.mg_trRequest.msInternetMap["Accept-Charset"]);
                    if (UpdateDataCommon.mg_trRequest.msInternetMap.ContainsKey("Accept-Language") == true
                        && client.DefaultRequestHeaders.Contains("Accept-Language") == false)
                        client.DefaultRequestHeaders.Add("Accept-Language", UpdateDataCommon.mg_trRequest.msInternetMap["Accept-Language"]);
                }
            }
            catch (Exception e)
            {
                BaseViewModel.AppErrorLogs(e, MethodBase.GetCurrentMethod().DeclaringType.Name, MethodBase.GetCurrentMethod().Name, "");
            }
        }

        /// <summary>
        /// Copies If-Modified-Since from the map, at most once per client; only the callback form
        /// of HTTP_GET calls this, while the table GET builds its own header.
        /// </summary>
        static void setIfModifiedSince(HttpClient client)
        {
            try
            {
                if (UpdateDataCommon.mg_trRequest.msInternetMap.ContainsKey("If-Modified-Since") == true
                    && client.DefaultRequestHeaders.Contains("If-Modified-Since") == false)
                    client.DefaultRequestHeaders.Add("If-Modified-Since", UpdateDataCommon.mg_trRequest.msInternetMap["If-Modified-Since"]);
            }
            catch (Exception e)
            {
                BaseViewModel.AppErrorLogs(e, MethodBase.GetCurrentMethod().DeclaringType.Name, MethodBase.GetCurrentMethod().Name, "");
            }
        }
        /// <summary>
        /// Sets the bearer scheme with the map's Authorization value as the token, replacing any
        /// Authorization already on the client; nothing changes when the key is absent.
        /// </summary>
        static void setAuthorization(HttpClient client)
        {
            try
            {
                if (UpdateDataCommon.mg_trRequest.msInternetMap.ContainsKey("Authorization") == true)
                    client.DefaultRequestHeaders.Authorization = new AuthenticationHeaderValue("Bearer",
                        UpdateDataCommon.mg_trRequest.msInternetMap["Authorization"]);
            }
            catch (Exception e)
            {
                BaseViewModel.AppErrorLogs(e, MethodBase.GetCurrentMethod().DeclaringType.Name, MethodBase.GetCurrentMethod().Name, "");
            }
        }
        /// <summary>
        /// These getters index the map with no key check, so each throws KeyNotFoundException for a
        /// missing entry and relies on the caller's catch.
        /// </summary>
        static string getCommonsGetRequestUri()
        {
            return UpdateDataCommon.mg_trRequest.msInternetMap["GET"];
        }
        static string getCommonsGetBytesRequestUri()
        {
            return UpdateDataCommon.mg_trRequest.msInternetMap["GET_BYTES"];
        }
        static string getCommonsGetBytesName()
        {
            return UpdateDataCommon.mg_trRequest.msInternetMap["BYTES_NAME"];
        }
        static string getCommonsPutRequestUri()
        {
            return UpdateDataCommon.mg_trRequest.msInternetMap["PUT"];
        }
        static string getCommonsPostRequestUri()
        {
            return UpdateDataCommon.mg_trRequest.msInternetMap["POST"];
        }
        static string getCommonsHttpsPostRequestUri()
        {
            return UpdateDataCommon.mg_trRequest.msInternetMap["HTTPS_POST"];
        }
        /// <summary>
        /// Request body text for HTTP_POST, HTTPS_POST and HTTP_PUT; ResetToken builds its body
        /// locally instead.
        /// </summary>
        static string getCommonsContentData()
        {
            return UpdateDataCommon.mg_trRequest.msInternetMap["HTTP_CONTENT"];
        }
        static string getCommonsContentType()
        {
            return UpdateDataCommon.mg_trRequest.msInternetMap["Content-Type"];
        }
        /// <summary>
        /// Holds the value until fillRequestCommons copies it into hrStaticResponse.nContentSize,
        /// so it must be set before that call.
        /// </summary>
        static void setCommonStaticContentLength(int nLength)
        {
            try
            {
                UpdateDataCommon.mg_trRequest.nStaticContentLength = nLength;
            }
            catch (Exception e)
            {
                BaseViewModel.AppErrorLogs(e, MethodBase.GetCurrentMethod().DeclaringType.Name, MethodBase.GetCurrentMethod().Name, "");
            }
        }
        /// <summary>
        /// Has no try, unlike its neighbours: a null mg_trRequest or hrStaticResponse throws into
        /// the calling method's catch.
        /// </summary>
        static void setCommonsStatusCode(HttpStatusCode hsCode)
        {
            UpdateDataCommon.mg_trRequest.hrStaticResponse.httpStatusCode = hsCode;
        }

        /// <summary>
        /// The public entry points return exactly what their private map checks return, including
        /// false after a logged exception.
        /// </summary>
        public static bool IsPutData()
        {
            return isPut();
        }
        public static bool IsPostData()
        {
            return isPost();
        }
        public static bool IsHttpsPostData()
        {
            return isHttpsPost();
        }
        public static bool IsGetBytesData()
        {
            return isGetBytes();
        }
        /// <summary>
        /// Concatenates onto mg_nContentRequested, so bodies from several calls pile up until
        /// clearUnneededRequestCommons resets it to the empty string. A null buffer plus "ab" gives
        /// "ab", because C# concatenation treats null as empty. Null or empty input is ignored.
        /// </summary>
        static void addCommonsContent(string sContent)
        {
            if (null != sContent && sContent.Length > 0)
            {
                UpdateDataCommon.mg_nContentRequested += sContent;
            }
        }
        /// <summary>
        /// Publishes the accumulated content as the response when it holds at least 2 characters,
        /// so "[]" or "{}" pass but "" or "x" do not. It copies the buffer into sBuffer and
        /// sRequestRecieved, neRequestToSendCommand into eCommand and the stored length into
        /// nContentSize. It then sets bReturn to true and marks the request received. A buffer that
        /// is too short or null returns false with nothing changed.
        /// </summary>
        static bool fillRequestCommons()
        {
            try
            {
                if (null != UpdateDataCommon.mg_nContentRequested && UpdateDataCommon.mg_nContentRequested.Length >= 2)
                {
                    UpdateDataCommon.mg_trRequest.hrStaticResponse.sBuffer = UpdateDataCommon.mg_nContentRequested;
                    UpdateDataCommon.mg_trRequest.hrStaticResponse.eCommand = (UpdateDataCommon.HTTP_COMMANDS)UpdateDataCommon.mg_trRequest.neRequestToSendCommand;
                    UpdateDataCommon.mg_trRequest.hrStaticResponse.bReturn = true;
                    UpdateDataCommon.mg_trRequest.hrStaticResponse.nContentSize = UpdateDataCommon.mg_trRequest.nStaticContentLength;
                    UpdateDataCommon.mg_trRequest.sRequestRecieved = UpdateDataCommon.mg_nContentRequested;
                    UpdateDataCommon.SetRequestReceived();
                    return true;
                }
                else
                    return false;
            }
            catch (Exception e)
            {
                BaseViewModel.AppErrorLogs(e, MethodBase.GetCurrentMethod().DeclaringType.Name, MethodBase.GetCurrentMethod().Name, "");
                return false;
            }
        }
        /// <summary>
        /// Resets the buffer and response fields to an empty answer, with sBuffer null, bReturn
        /// false and size 0, but only while mg_bFailedToGetToken is true; otherwise everything is
        /// left as it was. eCommand is still set from neRequestToSendCommand, and
        /// SetRequestReceived still runs.
        /// </summary>
        static void clearUnneededRequestCommons()
        {
            // Clear data
            try
            {
                if (true == UpdateDataCommon.mg_bFailedToGetToken)
                {
                    UpdateDataCommon.mg_nContentRequested = "";
                    UpdateDataCommon.mg_trRequest.hrStaticResponse.sBuffer = null;
                    UpdateDataCommon.mg_trRequest.hrStaticResponse.eCommand = (UpdateDataCommon.HTTP_COMMANDS)UpdateDataCommon.mg_trRequest.neRequestToSendCommand;
                    UpdateDataCommon.mg_trRequest.hrStaticResponse.bReturn = false;
                    UpdateDataCommon.mg_trRequest.hrStaticResponse.nContentSize = 0;
                    UpdateDataCommon.mg_trRequest.sRequestRecieved = "";
                    UpdateDataCommon.SetRequestReceived();
                }
            }
            catch (Exception e)
            {
                BaseViewModel.AppErrorLogs(e, MethodBase.GetCurrentMethod().DeclaringType.Name, MethodBase.GetCurrentMethod().Name, "");
            }
        }
        /// <summary>
        /// Posts the login form to the accounts login service and returns false only when the
        /// answer contains "IsProgramIdMatched":"1". Any other answer, a null response or any
        /// exception returns true, the starting value. A non-matching answer also calls
        /// ProgramDB.CheckThisTableExists.
        /// </summary>
        public async static Task<bool> CheckProgramIdFromUserManagment(bool isSaveProgram = false)
        {
            bool isValidProgramId = true;
            try
            {
              
                var baseurl = "";
                // The login endpoint here is a fixed absolute URL on the accounts host, where
                // HTTPS_POST builds it from GetServerName.
                baseurl = "https://accounts.example/";
                baseurl += "Auth/WebServices/AuthLogin.asmx/UserLoginNEW";

                var content_req = "UserName=";
                content_req += Uri.EscapeDataString(Radius360XGlobal.GetLoginUserName());
                content_req += "&Password=";
                // Uses the main stored password, encrytedPwd, whereas CheckForMultipleDeviceLogin
                // sends the decrypted auxiliary password.
                var pwd = EncryptionDycryptionManager.Decrypt(Radius360XGlobal.encrytedPwd);
                content_req += Uri.EscapeDataString(pwd);
                content_req += "&AppID=7&Salt=";
                string strEncrypted;
                using (SHA512 hash = SHA512.Create())
                {
                    strEncrypted = Convert.ToBase64String(
                        hash.ComputeHash(Encoding.UTF8.GetBytes(pwd))
                        );
                }
                // Same salt rule as in HTTPS_POST: the first 10 of the 88 Base64 characters of the
                // SHA-512 hash.
                content_req += strEncrypted.Substring(0, 10);
                var user = MainLib.ProgramDB.GetItemsFromIdOfField("loginusername", Radius360XGlobal.GetLoginUserName());
                if (user != null && user.Any())
                {
                    // The stored program row's ID is preferred; with no row for this user name the
                    // global program ID is sent.
                    content_req += "&RequestedProgramId=" + user.FirstOrDefault().ID;
                }
                else
                {
                    content_req += "&RequestedProgramId=" + Radius360XGlobal.GetProgramId();
                }
                content_req += "&DeviceName=" + System.Environment.UserName;
                content_req += "&AppVersion=" + MainLib.APPLICATION_VERSION;
                content_req += "&IsProgramIdConfirmed=0";
                content_req += "&IsProgramIdMatched=0";
                var content_requested = content_req;

                using (HttpContent content_requested1 = new StringContent(content_requested, Encoding.UTF8, "application/x-www-form-urlencoded"))
                {
                    using (var cl = new HttpClient())
                    {
                        cl.DefaultRequestHeaders.Accept.Add(new MediaTypeWithQualityHeaderValue("application/json"));

                        // A non-success status is not an error here: the body is read and tested
                        // whatever the status, so an error page simply fails the match and yields
                        // true.
                        using (var resp = await cl.PostAsync(baseurl, content_requested1).ConfigureAwait(false))
                        {
                            if (resp != null)
                            {
                                var code = resp.StatusCode;
                                using (HttpContent content = resp.Content)
                                {
                                    using (Stream responseStream = await content.ReadAsStreamAsync().ConfigureAwait(false))
                                    {
                                        using (StreamReader streamReader = new StreamReader(responseStream))
                                        {
                                            var header = await streamReader.ReadToEndAsync();
                                            var value = "\"IsProgramIdMatched\":\"1\"";
                                            if (!string.IsNullOrWhiteSpace(header) && header.Contains(value))
                                            {
                                                isValidProgramId = false;
                                            }
                                            else
                                            {
                                                // Only a non-matching answer runs the table check; a
                                                // match skips it and sets the result to false.
                                                MainLib.ProgramDB.CheckThisTableExists();
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }
            catch (Exception exc)
            {
                // Failures are logged but the method still returns true, so a network error counts
                // as a valid program ID.
                BaseViewModel.AppErrorLogs(exc, MethodBase.GetCurrentMethod().DeclaringType.Name, MethodBase.GetCurrentMethod().Name, "");
            }

            return isValidProgramId;
        }

        /// <summary>
        /// Sends the same request and applies the same match test as
        /// CheckProgramIdFromUserManagment, but a match also queues ResetDatabase. That can delete
        /// this user's local databases and quit the app, and the false result may come back before
        /// it runs.
        /// </summary>
        public async static Task<bool> CheckProgramIdFromUserManagmentAndReSetDataBase(bool isSaveProgram = false)
        {
            bool isValidProgramId = true;
            try
            {
              

                var baseurl = "";
                baseurl = "https://accounts.example/";
                baseurl += "Auth/WebServices/AuthLogin.asmx/UserLoginNEW";

                var content_req = "UserName=";
                content_req += Uri.EscapeDataString(Radius360XGlobal.GetLoginUserName());
                content_req += "&Password=";
                var pwd = EncryptionDycryptionManager.Decrypt(Radius360XGlobal.encrytedPwd);
                content_req += Uri.EscapeDataString(pwd);
                content_req += "&AppID=7&Salt=";
                string strEncrypted;
                using (SHA512 hash = SHA512.Create())
                {
                    strEncrypted = Convert.ToBase64String(
                        hash.ComputeHash(Encoding.UTF8.GetBytes(pwd))
                        );
                }
                content_req += strEncrypted.Substring(0, 10);
                var user = MainLib.ProgramDB.GetItemsFromIdOfField("loginusername", Radius360XGlobal.GetLoginUserName());
                if (user != null && user.Any())
                {
                    content_req += "&RequestedProgramId=" + user.FirstOrDefault().ID;
                }
                else
                {
                    content_req += "&RequestedProgramId=" + Radius360XGlobal.GetProgramId();
                }
                content_req += "&DeviceName=" + System.Environment.UserName;
                content_req += "&AppVersion=" + MainLib.APPLICATION_VERSION;
                content_req += "&IsProgramIdConfirmed=0";
                content_req += "&IsProgramIdMatched=0";
                var content_requested = content_req;

                using (HttpContent content_requested1 = new StringContent(content_requested, Encoding.UTF8, "application/x-www-form-urlencoded"))
                {
                    using (var cl = new HttpClient())
                    {
                        cl.DefaultRequestHeaders.Accept.Add(new MediaTypeWithQualityHeaderValue("application/json"));

                        using (var resp = await cl.PostAsync(baseurl, content_requested1).ConfigureAwait(false))
                        {
                            if (resp != null)
                            {
                                var code = resp.StatusCode;
                                using (HttpContent content = resp.Content)
                                {
                                    using (Stream responseStream = await content.ReadAsStreamAsync().ConfigureAwait(false))
                                    {
                                        using (StreamReader streamReader = new StreamReader(responseStream))
                                        {
                                            var header = await streamReader.ReadToEndAsync();
                                            var value = "\"IsProgramIdMatched\":\"1\"";
                                            if (!string.IsNullOrWhiteSpace(header) && header.Contains(value))
                                            {
                                                // Queued on the main thread, so the false below is
                                                // returned without waiting for the wipe or its
                                                // alert.
                                                ResetDatabase();
                                                isValidProgramId = false;
                                            }
                                            else
                                            {
                                                MainLib.ProgramDB.CheckThisTableExists();
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }
            catch (Exception exc)
            {
                BaseViewModel.AppErrorLogs(exc, MethodBase.GetCurrentMethod().DeclaringType.Name, MethodBase.GetCurrentMethod().Name, "");
            }

            return isValidProgramId;
        }

        /// <summary>
        /// Queues a wipe of the current user's local data on the main thread and returns at once.
        /// The wipe goes ahead only if master database 2 exists for the user. It then deletes
        /// databases 2 and 1 and the user's ProgramDB and CompanyDetailDB rows, makes the first
        /// remaining program row current, shows an alert and quits the app. When database 2 is
        /// absent nothing is deleted and the app keeps running.
        /// </summary>
        public static void ResetDatabase()
        {
            MainThread.BeginInvokeOnMainThread(async () =>
            {
                // DELETE EVERYTHING
                UserProgram objLogin = MainLib.ProgramDB.GetItemsFromIdOfField("loginusername", Radius360XGlobal.GetLoginUserName()).FirstOrDefault();

                if (nativeService == null)
                {
                    nativeService = new NativeService();
                }
                // Deleting database 2, then 1, and cleaning up the rows all depend on this check
                // on database 2; database 1 is never checked on its own.
                if (nativeService.MasterDatabaseExists(2, objLogin.loginusername) == true)
                {
                    nativeService.DeleteMasterDatabase(2, objLogin.loginusername);
                    nativeService.DeleteMasterDatabase(1, objLogin.loginusername);
                    var l = Radius360XGlobal.GetLoginUserName();

                    MainLib.ProgramDB.DeleteItemsOfField("loginusername", objLogin.loginusername);
                    MainLib.CompanyDetailDB.DeleteItemsOfField("loginusername", objLogin.loginusername);
                    var users = MainLib.ProgramDB.GetItems();
                    // When rows from other accounts remain, the first one returned gets
                    // iscurrentuser = 1 and is saved; with none left, no row is marked.
                    if (users.Any())
                    {
                        var user = users.FirstOrDefault();
                        user.iscurrentuser = 1;
                        MainLib.ProgramDB.SaveItem(user);
                    }
                   // DisplayAlert is awaited, so the app quits only after the alert is dismissed.
                   await Microsoft.Maui.Controls.Shell.Current.DisplayAlert("Info", "Since you confirmed installation on another device database on this device is now being deleted", "Ok");
                    App.Current.Quit();
                }
                
            });
        }

        /// <summary>
        /// Works like the table GET but sends no If-Modified-Since, so the server is asked for
        /// every row. The body is copied whole into a MemoryStream and read back, and the return
        /// rules are the same: the body on 200, an empty string on other statuses, and null on 401,
        /// on errors and when offline.
        /// </summary>
        public async static Task<string> HTTP_GET_ALL(string target_table,string tName)
        {
            try
            {
                if (Radius360XGlobal.IsConnection())
                {
                    string token_str = Radius360XGlobal.GetLoginSecurityToken();
                    string target_uri = "";
                    try
                    {
                        var baseurl = Radius360XGlobal.GetAPIName();
                        string https_protocol = "";

                        if (string.IsNullOrWhiteSpace(baseurl) == false && baseurl.Contains("localhost"))
                            https_protocol = "https://";

                        else
                            https_protocol = "https://";

                        Uri baseAddress = new Uri(https_protocol + Radius360XGlobal.GetAPIName());
                        using (var client = new HttpClient(new NativeMessageHandler()))
                        {
                            client.BaseAddress = baseAddress;
                            TimeSpan ts = new TimeSpan(0, 0, 0, 0, 200000);
                            var now = DateTime.UtcNow.AddHours(-1).ToString("ddd, dd MMM yyyy HH:mm:ss zzzz", System.Globalization.CultureInfo.InvariantCulture);
                            client.Timeout = ts;
                            // As in the table GET, the stored login token is used directly and the
                            // shared map is not read.
                            client.DefaultRequestHeaders.Authorization = new AuthenticationHeaderValue("Bearer", token_str);
                            target_uri = "/API/" + target_table;
                            using (var response = await client.GetAsync(target_uri, HttpCompletionOption.ResponseHeadersRead).ConfigureAwait(false))
                            {
                                string content = "";
                                if (response != null)
                                {
                                    if (response.StatusCode == HttpStatusCode.Unauthorized)
                                    {
                                        ResetToken();
                                        return null;
                                    }
                                    else if (response.StatusCode == HttpStatusCode.OK)
                                    {
                                        using (var rscontent = response.Content)
                                        {
                                            
                                            using (var ms = new MemoryStream())
                                            {
                                                // The copy leaves the stream positioned at its end;
                                                // without the seek back to 0 the reader would return
                                                // an empty string.
                                                await response.Content.CopyToAsync(ms);
                                                ms.Seek(0, SeekOrigin.Begin);
                                                using (var reader = new StreamReader(ms))
                                                {
                                                    content = reader.ReadToEnd();
                                                }
                                            }
                                        }
                                    }
                                }
                                // Any status other than 200 and 401, for example 404, reaches here
                                // with content still empty.
                                return content;
                            }
                        }
                    }
                    catch (HttpRequestException httpRequestException)
                    {
                        Logger.LogInfo(target_table, httpRequestException.Message);
                        return null;
                    }
                    catch (Exception exception)
                    {
                        Logger.LogInfo(target_table, exception.Message);
                        return null;
                    }
                }
                else
                {
                    MainThread.BeginInvokeOnMainThread(async () =>
                    {
                        await Microsoft.Maui.Controls.Shell.Current.DisplayAlert("Info", "No network access.", "Ok");
                    });
                    return null;
                }
            }
            catch (Exception exc)
            {
                BaseViewModel.AppErrorLogs(exc, MethodBase.GetCurrentMethod().DeclaringType.Name, MethodBase.GetCurrentMethod().Name, "");
                return null;
            }
        }

        /// <summary>
        /// Posts the login form with the auxiliary password and returns true when the answer
        /// contains "IsProgramIdMatched":"1", after queuing the same local wipe as ResetDatabase.
        /// It returns false on any other answer, on a null response and on any exception, so a
        /// failed check lets uploads go ahead.
        /// </summary>
        public async static Task<bool> CheckForMultipleDeviceLogin()
        {
            try
            {
                UserProgram programData = MainLib.ProgramDB.GetItemsFromIdOfField("loginusername", Radius360XGlobal.GetLoginUserName()).FirstOrDefault();
                var baseurl = "";
                baseurl = "https://accounts.example/";
                baseurl += "Auth/WebServices/AuthLogin.asmx/UserLoginNEW";

                var content_req = "UserName=";
                content_req += Uri.EscapeDataString(Radius360XGlobal.GetLoginUserName());
                content_req += "&Password=";
                var passwrd = Radius360XGlobal.GetLoginUserPassword();
                // The auxiliary password is decrypted, sent as Password and used for the salt, so
                // this request differs from the program-ID checks, which use the main password.
                var auxedpassword = EncryptionDycryptionManager.Decrypt(Radius360XGlobal.GetLoginUserAuxPassword());
               
                content_req += Uri.EscapeDataString(auxedpassword);
                content_req += "&AppID=7&Salt=";
                string challengeResponse;
                using (SHA512 hash = SHA512.Create())
                {
                    challengeResponse = Convert.ToBase64String(hash.ComputeHash(Encoding.UTF8.GetBytes(auxedpassword)));
                }
                // First 10 of the 88 Base64 characters of the SHA-512 hash of the auxiliary
                // password.
                content_req += challengeResponse.Substring(0, 10);

                var user = MainLib.ProgramDB.GetItemsFromIdOfField("loginusername", Radius360XGlobal.GetLoginUserName());
                if (user != null && user.Any())
                {
                    content_req += "&RequestedProgramId=" + user.FirstOrDefault().ID;
                }
                else
                {
                    content_req += "&RequestedProgramId=" + Radius360XGlobal.GetProgramId();
                }
                content_req += "&RequestedProgramId=" + Radius360XGlobal.GetProgramId();
                // DeviceName is the operating system user name and AppVersion the app's version
                // constant; both confirmation flags are sent as 0.
                content_req += "&DeviceName=" + System.Environment.UserName;
                content_req += "&AppVersion=" + MainLib.APPLICATION_VERSION;
                content_req += "&IsProgramIdConfirmed=0";
                content_req += "&IsProgramIdMatched=0";
                var content_requested = content_req;

                using (HttpContent content_requested1 = new StringContent(content_requested, Encoding.UTF8, "application/x-www-form-urlencoded"))
                {
                    using (var cl = new HttpClient())
                    {
                        cl.DefaultRequestHeaders.Accept.Add(new MediaTypeWithQualityHeaderValue("application/json"));

                        // .Result blocks the calling thread until the POST completes; the body is
                        // then read with awaits.
                        using (var resp = cl.PostAsync(baseurl, content_requested1).Result)
                        {
                            if (resp != null)
                            {
                                // A 401 starts a token refresh in the background but does not stop
                                // the check; the body is still read and tested.
                                if (resp.StatusCode == HttpStatusCode.Unauthorized)
                                {
                                    ResetToken();
                                }
                                using (HttpContent content = resp.Content)
                                {
                                    using (Stream responseStream = await content.ReadAsStreamAsync().ConfigureAwait(false))
                                    {
                                        using (StreamReader streamReader = new StreamReader(responseStream))
                                        {
                                            var header = await streamReader.ReadToEndAsync();
                                            var value = "\"IsProgramIdMatched\":\"1\"";
                                            if (!string.IsNullOrWhiteSpace(header) && header.Contains(value))
                                            {
                                                MainThread.BeginInvokeOnMainThread(async () =>
                                                {
                                                    if (nativeService == null)
                                                    {
                                                        nativeService = new NativeService();
                                                    }
                                                    // The same wipe sequence as ResetDatabase runs,
                                                    // using the user row captured before the request;
                                                    // without that row there is nothing to wipe.
                                                    if (programData != null && nativeService.MasterDatabaseExists(2, programData.loginusername) == true)
                                                    {
                                                        nativeService.DeleteMasterDatabase(2,programData.loginusername);
                                                        nativeService.DeleteMasterDatabase(1, programData.loginusername);
                                                        var l = Radius360XGlobal.GetLoginUserName();

                                                        MainLib.ProgramDB.DeleteItemsOfField("loginusername", programData.loginusername);
                                                        MainLib.CompanyDetailDB.DeleteItemsOfField("loginusername", programData.loginusername);
                                                        var users = MainLib.ProgramDB.GetItems();
                                                        if (users.Any())
                                                        {
                                                            var user = users.FirstOrDefault();
                                                            user.iscurrentuser = 1;
                                                            MainLib.ProgramDB.SaveItem(user);
                                                        }
                                                        await Microsoft.Maui.Controls.Shell.Current.DisplayAlert("Info", "Since you confirmed installation on another device database on this device is now being deleted", "Ok");
                                                        App.Current.Quit();
                                                    }
                                                });
                                                // Returned as soon as the wipe is queued;
                                                // HTTP_BULK_PUT then returns "Duplicate Device" and
                                                // HTTP_PUT reports "DuplicateLogin", and neither
                                                // sends its data.
                                                return true;
                                            }
                                            // Any non-matching answer, including an empty body,
                                            // means no duplicate device.
                                            return false;
                                        }
                                    }
                                }
                            }
                            return false;
                        }
                    }
                }
            }
            catch (Exception exc)
            {
                BaseViewModel.AppErrorLogs(exc, MethodBase.GetCurrentMethod().DeclaringType.Name, MethodBase.GetCurrentMethod().Name, "");
                return false;
            }
        }
        /// <summary>
        /// Pushes every local row of T flagged SyncPending = 1 in one bulk PUT and applies the
        /// answer. The store is found by reflection as the static property named after T plus "DB"
        /// on MainLib's base type. Its GetItemsFromIdOfField, SaveItem and UpdateEditted methods
        /// are invoked by name, so a store missing any of them throws and the failure is only
        /// logged. Every path returns "done".
        /// </summary>
        public async static Task<String> ProcessUpdate<T>()
        {
            string nextTable = "done";
            try
            {
                string tableName = typeof(T).Name;
                // The first property carrying [ForeignKey] identifies the parent table; types
                // without one skip the parent re-flagging on a 400.
                var keyProperty = typeof(T).GetProperties()
                    .FirstOrDefault(prop => prop.GetCustomAttributes(typeof(ForeignKeyAttribute), true).Length > 0);

                var propertyInfo = typeof(MainLib).BaseType.GetProperty(tableName + "DB");
                // For a static property the target argument is ignored, so passing typeof(MainLib)
                // works the same as passing null.
                object mainLibDBInstance = propertyInfo.GetValue(typeof(MainLib));
                var getItemMethod = mainLibDBInstance.GetType().GetMethod("GetItemsFromIdOfField");
                // The flag is passed as the string "1", and the cast to List<T> throws
                // InvalidCastException if the store returns any other collection type.
                List<T> items = (List<T>)getItemMethod.Invoke(mainLibDBInstance, new object[] { "SyncPending", "1" });
                // With no pending rows nothing is sent and the device check in HTTP_BULK_PUT never
                // runs.
                if (items.Count == 0)
                {
                    return nextTable;
                }

                try
                {
                    // The URL takes the first row's ID, but the body holds all pending rows. ID
                    // must be a string, because the dynamic call binds it to HTTP_BULK_PUT's
                    // string parameter at run time.
                    string putResponse = await HTTP_BULK_PUT(((dynamic)items[0]).ID, tableName, JsonConvert.SerializeObject(items));
                    // On a 400 for a child table each row's parent is flagged SyncPending = 1 and
                    // ShouldUpdateAgain is set, while the child rows keep their own pending flag.
                    if (putResponse == "Bad Request" && keyProperty != null)
                    {
                        // The attribute's Name must itself be a property of T that holds the
                        // parent's ID, for example InvoiceId, because the loop below reads it from
                        // each row.
                        var keyPropertyName = ((ForeignKeyAttribute)keyProperty.GetCustomAttributes(typeof(ForeignKeyAttribute), true).First()).Name;
                        // The parent's accessor is named by the key without its "Id", as "ItemDB" for ItemId.
                        object parentDBInstance = typeof(MainLib).BaseType.GetProperty(keyPropertyName[..^2] + "DB").GetValue(typeof(MainLib));

                        foreach (var item in items)
                        {
                            // Looks up the parent by ID and takes element 0. A parent missing
                            // locally makes that index throw, which the inner catch logs, and the
                            // remaining parents are left unflagged.
                            var masterTableName = (System.Collections.IList)parentDBInstance.GetType().GetMethod("GetItemsFromIdOfField").Invoke(parentDBInstance, new object[] { "ID", typeof(T).GetProperty(keyPropertyName).GetValue(item) });
                            ((dynamic)masterTableName[0]).SyncPending = 1;
                            parentDBInstance.GetType().GetMethod("SaveItem").Invoke(parentDBInstance, new object[] { masterTableName[0] });
                        }
                        Radius360XGlobal.ShouldUpdateAgain = true;
                    }
                    else if (!string.IsNullOrEmpty(putResponse))
                    {

                        // A JSON array of IDs such as ["A1","B2"] parses to a JArray, and each
                        // element's ToString gives A1, then B2. A text answer such as "Duplicate
                        // Device" throws while parsing, and the inner catch logs it. A null
                        // answer, from a 401, an error or being offline, skips both branches. In
                        // both of those cases the rows stay pending for a later run.
                        if (JsonConvert.DeserializeObject(putResponse) is System.Collections.IEnumerable elements)
                        {
                            foreach (var element in elements)
                            {
                                // Only ID and SyncPending are set on the new instance; what
                                // UpdateEditted writes from it is up to the store.
                                T item = Activator.CreateInstance<T>();
                                item.GetType().GetProperty("ID").SetValue(item, element.ToString());
                                item.GetType().GetProperty("SyncPending").SetValue(item, 0);
                                mainLibDBInstance.GetType().GetMethod("UpdateEditted").Invoke(mainLibDBInstance, new object[] { item });
                            }
                        }

                    }
                }
                catch (Exception exc)
                {
                    BaseViewModel.AppErrorLogs(exc, MethodBase.GetCurrentMethod().DeclaringType.Name, MethodBase.GetCurrentMethod().Name, "");
                }

                return nextTable;
            }
            catch (Exception exc)
            {
                BaseViewModel.AppErrorLogs(exc, MethodBase.GetCurrentMethod().DeclaringType.Name, MethodBase.GetCurrentMethod().Name, "");
                return nextTable;
            }
        }
        /// <summary>
        /// Maps a table name to its model type and runs ProcessUpdate for it. A name not listed
        /// falls to default and returns "done" without any request, and exceptions are logged and
        /// also give "done".
        /// </summary>
        public async static Task<String> UpdateToServer(string target_table)
        {
            string nextTable = "done";
            try
            {
                switch (target_table)
                {
                    case "Allocation":
                        {
                            nextTable = await ProcessUpdate<Allocation>();
                        }
                        break;
                    case "AppErrorLog":
                        {
                            nextTable = await ProcessUpdate<AppErrorLog>();
                        }
                        break;

                    case "AppVersion":
                        {
                            nextTable = await ProcessUpdate<AppVersion>();
                        }
                        break;
                    case "Catalog":
                        {
                            nextTable = await ProcessUpdate<Catalog>();
                        }
                        break;
                    case "CatalogField":
                        {
                            nextTable = await ProcessUpdate<CatalogField>();
                        }
                        break;
                    case "CatalogPackage":
                        {
                            nextTable = await ProcessUpdate<CatalogPackage>();
                        }
                        break;
                    case "CatalogPrice":
                        {
                            nextTable = await ProcessUpdate<CatalogPrice>();
                        }
                        break;
                    case "Client":
                        {
                            nextTable = await ProcessUpdate<Models.Client>();
                        }
                        break;
                    case "ClientOption":
                        {
                            nextTable = await ProcessUpdate<ClientOption>();
                        }
                        break;
                    case "CreditMemo":
                        {
                            nextTable = await ProcessUpdate<CreditMemo>();
                        }
                        break;
                    case "CreditMemoLineItem":
                        {
                            nextTable = await ProcessUpdate<CreditMemoLineItem>();
                        }
                        break;
                    case "Customer":
                        {
                            nextTable = await ProcessUpdate<Customer>();
                        }
                        break;
                    case "CustomerCustomFieldsData":
                        {
                            nextTable = await ProcessUpdate<CustomerCustomFieldsData>();
                        }
                        break;
                    case "CustomerPriceList":
                        {
                            nextTable = await ProcessUpdate<CustomerPriceList>();
                        }
                        break;
                    case "CustomerShippingAddress":
                        {
                            nextTable = await ProcessUpdate<CustomerShippingAddress>();
                        }
                        break;
                    case "CustomerShippingMethodRelation":
                        {
                            nextTable = await ProcessUpdate<CustomerShippingMethodRelation>();
                        }
                        break;
                    case "CustomerType":
                        {
                            nextTable = await ProcessUpdate<CustomerType>();
                        }
                        break;
                    case "CustomField":
                        {
                            nextTable = await ProcessUpdate<CustomField>();
                        }
                        break;
                    case "CustomFieldsAssignTo":
                        {
                            nextTable = await ProcessUpdate<CustomFieldsAssignTo>();
                        }
                        break;
                    case "DeliverdDocument":
                        {
                            nextTable = await ProcessUpdate<DeliverdDocument>();
                        }
                        break;
                    case "DeliveryAcknowledgement":
                        {
                            nextTable = await ProcessUpdate<DeliveryAcknowledgement>();
                        }
                        break;
                    case "DeliveryAcknowledgementLink":
                        {
                            nextTable = await ProcessUpdate<DeliveryAcknowledgementLink>();
                        }
                        break;
                    case "DeliveryOrder":
                        {
                            nextTable = await ProcessUpdate<DeliveryOrder>();
                        }
                        break;
                    case "DeliveryOrderItem":
                        {
                            nextTable = await ProcessUpdate<DeliveryOrderItem>();
                        }
                        break;
                    case "DeliveryRoute":
                        {
                            nextTable = await ProcessUpdate<DeliveryRoute>();
                        }
                        break;
                    case "EmailSetup":
                        {
                            nextTable = await ProcessUpdate<EmailSetup>();
                        }
                        break;
                    case "InventorySite":
                        {
                            nextTable = await ProcessUpdate<InventorySite>();
                        }
                        break;
                    case "Invoice":
                        {
                            nextTable = await ProcessUpdate<Invoice>();
                        }
                        break;
                    case "InvoiceLineItem":
                        {
                            nextTable = await ProcessUpdate<InvoiceLineItem>();
                        }
                        break;
                    case "Item":
                        {
                            nextTable = await ProcessUpdate<Item>();
                        }
                        break;
                    case "ItemCustomFieldsData":
                        {
                            nextTable = await ProcessUpdate<ItemCustomFieldsData>();
                        }
                        break;
                    case "ItemImage":
                        {
                            nextTable = await ProcessUpdate<ItemImage>();
                        }
                        break;
                    case "ItemSite":
                        {
                            nextTable = await ProcessUpdate<ItemSite>();
                        }
                        break;
                    case "ItemType":
                        {
                            nextTable = await ProcessUpdate<ItemType>();
                        }
                        break;
                    case "LoaderDriverMap":
                        {
                            nextTable = await ProcessUpdate<LoaderDriverMap>();
                        }
                        break;
                    case "MasterButtonCustom":
                        {
                            nextTable = await ProcessUpdate<MasterButtonCustom>();
                        }
                        break;
                    case "MasterGridCustom":
                        {
                            nextTable = await ProcessUpdate<MasterGridCustom>();
                        }
                        break;
                    case "MasterMenuCustom":
                        {
                            nextTable = await ProcessUpdate<MasterMenuCustom>();
                        }
                        break;
                    case "OrderGuideItem":
                        {
                            nextTable = await ProcessUpdate<OrderGuideItem>();
                        }
                        break;
                    case "OrderProcessingLog":
                        {
                            nextTable = await ProcessUpdate<OrderProcessingLog>();
                        }
                        break;
                    case "PaymentMethod":
                        {
                            nextTable = await ProcessUpdate<PaymentMethod>();
                        }
                        break;
                    case "PriceLevel":
                        {
                            nextTable = await ProcessUpdate<PriceLevel>();
                        }
                        break;
                    case "PriceLevelPerItem":
                        {
                            nextTable = await ProcessUpdate<PriceLevelPerItem>();
                        }
                        break;
                    case "PricingModule":
                        {
                            nextTable = await ProcessUpdate<PricingModule>();
                        }
                        break;
                    case "ProductCatalog":
                        {
                            nextTable = await ProcessUpdate<ProductCatalog>();
                        }
                        break;
                    case "Radius360SyncStatus":
                        {
                            nextTable = await ProcessUpdate<Radius360SyncStatus>();
                        }
                        break;
                    case "Radius360SyncStatusLocal":
                        {
                            nextTable = await ProcessUpdate<Radius360SyncStatusLocal>();
                        }
                        break;
                    case "ReceivePayment":
                        {
                            nextTable = await ProcessUpdate<ReceivePayment>();
                        }
                        break;
                    case "ReceivePaymentApplyTo":
                        {
                            nextTable = await ProcessUpdate<ReceivePaymentApplyTo>();
                        }
                        break;
                    case "SalesCallPriceListRestriction":
                        {
                            nextTable = await ProcessUpdate<SalesCallPriceListRestriction>();
                        }
                        break;
                    case "SalesOrder":
                        {
                            nextTable = await ProcessUpdate<SalesOrder>();
                        }
                        break;
                    case "SalesOrderLineItem":
                        {
                            nextTable = await ProcessUpdate<SalesOrderLineItem>();
                        }
                        break;
                    case "SalesOrderSupTbl":
                        {
                            nextTable = await ProcessUpdate<SalesOrderSupTbl>();
                        }
                        break;
                    case "SalesRep":
                        {
                            nextTable = await ProcessUpdate<SalesRep>();
                        }
                        break;
                    case "SalesRepCustomerRelation":
                        {
                            nextTable = await ProcessUpdate<SalesRepCustomerRelation>();
                        }
                        break;
                    case "ScheduledCall":
                        {
                            nextTable = await ProcessUpdate<ScheduledCall>();
                        }
                        break;
                    case "ShippingMethod":
                        {
                            nextTable = await ProcessUpdate<ShippingMethod>();
                        }
                        break;
                    case "SOIDocument":
                        {
                            nextTable = await ProcessUpdate<SOIDocument>();
                        }
                        break;
                    case "SOLineItemSupTbl":
                        {
                            nextTable = await ProcessUpdate<SOLineItemSupTbl>();
                        }
                        break;
                    case "SOPickingOrderItemNote":
                        {
                            nextTable = await ProcessUpdate<SOPickingOrderItemNote>();
                        }
                        break;
                    case "SOPickingStatus":
                        {
                            nextTable = await ProcessUpdate<SOPickingStatus>();
                        }
                        break;
                    case "SOPickingStatusMsg":
                        {
                            nextTable = await ProcessUpdate<SOPickingStatusMsg>();
                        }
                        break;
                    case "Stop":
                        {
                            nextTable = await ProcessUpdate<Stop>();
                        }
                        break;
                    case "TaxCode":
                        {
                            nextTable = await ProcessUpdate<TaxCode>();
                        }
                        break;
                    case "SalesTaxCode":
                        {
                            nextTable = await ProcessUpdate<SalesTaxCode>();
                        }
                        break;

                    case "Term":
                        {
                            nextTable = await ProcessUpdate<Term>();
                        }
                        break;
                    case "UnitOfMeasure":
                        {
                            nextTable = await ProcessUpdate<UnitOfMeasure>();
                        }
                        break;
                    case "UnitOfMeasureDefaultUnit":
                        {
                            nextTable = await ProcessUpdate<UnitOfMeasureDefaultUnit>();
                        }
                        break;
                    case "UnitOfMeasureRelatedUnit":
                        {
                            nextTable = await ProcessUpdate<UnitOfMeasureRelatedUnit>();
                        }
                        break;
                    case "User":
                        {
                            nextTable = await ProcessUpdate<User>();
                        }
                        break;
                    case "UserRole":
                        {
                            nextTable = await ProcessUpdate<UserRole>();
                        }
                        break;
                    case "Version":
                        {
                            // Qualified with Models so the model type is used and not
                            // System.Version, which is also in scope through using System.
                            nextTable = await ProcessUpdate<Models.Version>();
                        }
                        break;
                    default:
                        break;
                }
            }
            catch (Exception exc)
            {
                BaseViewModel.AppErrorLogs(exc, MethodBase.GetCurrentMethod().DeclaringType.Name, MethodBase.GetCurrentMethod().Name, "");
            }
            return nextTable;
        }

        /// <summary>
        /// Fetches a whole table from GET /API/{table}/GetAllItems. It returns the body on 200 and
        /// an empty string on other statuses. It returns null on 401 after starting a token
        /// refresh, on any exception and when offline. Failures are logged under the table name.
        /// </summary>
        public async static Task<string> GetFromServer(string target_table)
        {
            if (Radius360XGlobal.IsConnection())
            {
                string token_str = Radius360XGlobal.GetLoginSecurityToken();
                string target_uri = "";
                try
                {
                    var baseurl = Radius360XGlobal.GetAPIName();
                    string https_protocol = "";

                    if (string.IsNullOrWhiteSpace(baseurl) == false && baseurl.Contains("localhost"))
                        https_protocol = "https://";

                    else
                        https_protocol = "https://";

                    Uri baseAddress = new Uri(https_protocol + Radius360XGlobal.GetAPIName());
                    using (var client = new HttpClient(new NativeMessageHandler()))
                    {
                        client.BaseAddress = baseAddress;
                        TimeSpan ts = new TimeSpan(0, 0, 0, 0, 200000);
                        var now = DateTime.UtcNow.AddHours(-1).ToString("ddd, dd MMM yyyy HH:mm:ss zzzz", System.Globalization.CultureInfo.InvariantCulture);
                        client.Timeout = ts;
                        client.DefaultRequestHeaders.Authorization = new AuthenticationHeaderValue("Bearer", token_str);
                        // For example, "Customer" gives /API/Customer/GetAllItems, resolved from
                        // the host root of the API address.
                        target_uri = "/API/" + target_table + "/GetAllItems";
                        using (var response = await client.GetAsync(target_uri, HttpCompletionOption.ResponseHeadersRead).ConfigureAwait(false))
                        {
                            string content = "";
                            if (response != null)
                            {
                                if (response.StatusCode == HttpStatusCode.Unauthorized)
                                {
                                    ResetToken();
                                    return null;
                                }
                                else if (response.StatusCode == HttpStatusCode.OK)
                                {
                                    using (HttpContent rscontent = response.Content)
                                    {
                                        using (var responseStream = await rscontent.ReadAsStreamAsync().ConfigureAwait(false))
                                        {
                                            using (var streamReader = new StreamReader(responseStream))
                                            {
                                                content = await streamReader.ReadToEndAsync();
                                            }
                                        }
                                    }
                                }
                            }
                            return content;
                        }
                    }
                }
                catch (HttpRequestException httpRequestException)
                {
                    Logger.LogInfo(target_table, httpRequestException.Message);
                    return null;
                }
                catch (Exception exception)
                {
                    Logger.LogInfo(target_table, exception.Message);
                    return null;
                }
            }
            else
            {
                MainThread.BeginInvokeOnMainThread(async () =>
                {
                    await Microsoft.Maui.Controls.Shell.Current.DisplayAlert("Info", "No network access.", "Ok");
                });
                return null;
            }
        }
        /// <summary>
        /// Stamps the local sync status row for tableName with now as LastModified and LastRun and
        /// an Info text of msg followed by the row count. An empty msg becomes "Single Reset Count:
        /// ", so 25 rows give "Single Reset Count: 25". A msg of "loader" skips the update. With no
        /// status row nothing is written, and any error is dropped without a log entry.
        /// </summary>
        private static void SetRadiusSyncStatusLocal(string tableName, int nItemCounterReceived, string msg)
        {
            try
            {
                if (msg == "")
                {
                    msg = "Single Reset Count: ";
                }
                else if (msg == "loader")
                {
                    return;
                }
                var radiusSync = (List<Radius360SyncStatusLocal>)MainLib.Radius360SyncStatusLocalDB.GetItemsFromIdOfField("TableName", tableName);

                if (radiusSync.Count > 0)
                {
                    var oRadius360SyncStatusLocal = radiusSync[0];

                    // The table GET later sends this LastModified as If-Modified-Since for the
                    // same table name, so only rows changed after this reset are asked for.
                    oRadius360SyncStatusLocal.LastModified = Radius360XGlobal.FormulateDateGivenDate(DateTime.UtcNow);
                    oRadius360SyncStatusLocal.LastRun = Radius360XGlobal.FormulateDateGivenDate(DateTime.UtcNow);
                    // "D" formats the count as plain decimal digits with no group separators, so
                    // 1500 becomes "1500".
                    oRadius360SyncStatusLocal.Info = msg + nItemCounterReceived.ToString("D");
                    MainLib.Radius360SyncStatusLocalDB.SaveItem(oRadius360SyncStatusLocal);
                }
            }
            catch (Exception exc)
            {
            }
        }
        /// <summary>
        /// Replaces the synced rows of T's local table with the JSON in data. The store is found by
        /// reflection, and its ExecuteNonQuery, ConvertManyDates and SaveManyItems methods are
        /// called by name. The JSON is parsed before the delete, so malformed data throws first and
        /// leaves the table untouched.
        /// </summary>
        private static void ProcessFullReset<T>(string data, string msg)
        {
            try
            {
                string tableName = typeof(T).Name;
                // The stores stand in MainDefinitions and in MainLib (the sync status ones).
                var propertyInfo = typeof(MainLib).GetProperty(tableName + "DB", BindingFlags.Public | BindingFlags.Static | BindingFlags.FlattenHierarchy);
                object dbInstance = propertyInfo.GetValue(typeof(MainLib));

                var jsonDeseializedTableData = JsonConvert.DeserializeObject<List<T>>(data);
                // Only rows with SyncPending = 0 are deleted, so local edits not yet uploaded
                // survive the reset; the table name is the model type's name.
                var deleteQuery = "Delete from " + tableName + " where SyncPending = 0";

                dbInstance.GetType().GetMethod("ExecuteNonQuery").Invoke(dbInstance, new object[] { deleteQuery });
                // An empty array still clears the synced rows but saves nothing and leaves the
                // sync status row unchanged.
                if (jsonDeseializedTableData != null && jsonDeseializedTableData.Count > 0)
                {
                    // Dates are converted on the deserialized list before it is saved, so the
                    // saved rows carry the converted values.
                    dbInstance.GetType().GetMethod("ConvertManyDates").Invoke(dbInstance, new object[] { jsonDeseializedTableData });
                    dbInstance.GetType().GetMethod("SaveManyItems").Invoke(dbInstance, new object[] { jsonDeseializedTableData, false });

                    // Stamped with the number of rows received; for example, 40 rows give an Info
                    // text ending in 40.
                    SetRadiusSyncStatusLocal(tableName, jsonDeseializedTableData.Count, msg);
                }
            }
            catch (Exception exc)
            {
                BaseViewModel.AppErrorLogs(exc, MethodBase.GetCurrentMethod().DeclaringType.Name, MethodBase.GetCurrentMethod().Name, "");
            }
        }
        /// <summary>
        /// Routes a table name to ProcessFullReset with the downloaded JSON. It requires a
        /// connection although it sends nothing; when offline it shows a toast and changes nothing.
        /// A name not listed does nothing, and ProcessFullReset logs its own failures.
        /// </summary>
        public static void Full_Reset_LocalDB(string target_table, string data, string msg = "")
        {
            if (Radius360XGlobal.IsConnection())
            {
                try
                {
                    switch (target_table)
                    {
                        case "Allocation":
                            {
                                ProcessFullReset<Allocation>(data, msg);
                            }
                            break;
                        case "AppErrorLog":
                            {
                                ProcessFullReset<AppErrorLog>(data, msg);
                            }
                            break;

                        case "AppVersion":
                            {
                                ProcessFullReset<AppVersion>(data, msg);
                            }
                            break;
                        case "Catalog":
                            {
                                ProcessFullReset<Catalog>(data, msg);
                            }
                            break;
                        case "CatalogField":
                            {
                                ProcessFullReset<CatalogField>(data, msg);
                            }
                            break;
                        case "CatalogPackage":
                            {
                                ProcessFullReset<CatalogPackage>(data, msg);
                            }
                            break;
                        case "CatalogPrice":
                            {
                                ProcessFullReset<CatalogPrice>(data, msg);
                            }
                            break;
                        case "Client":
                            {
                                ProcessFullReset<BelraTro.Models.Client>(data, msg);
                            }
                            break;
                        case "ClientOption":
                            {
                                ProcessFullReset<ClientOption>(data, msg);
                            }
                            break;
                        case "CreditMemo":
                            {
                                ProcessFullReset<CreditMemo>(data, msg);
                            }
                            break;
                        case "CreditMemoLineItem":
                            {
                                ProcessFullReset<CreditMemoLineItem>(data, msg);
                            }
                            break;
                        case "Customer":
                            {
                                ProcessFullReset<Customer>(data, msg);
                            }
                            break;
                        case "CustomerCustomFieldsData":
                            {
                                ProcessFullReset<CustomerCustomFieldsData>(data, msg);
                            }
                            break;
                        case "CustomerPriceList":
                            {
                                ProcessFullReset<CustomerPriceList>(data, msg);
                            }
                            break;
                        case "CustomerShippingAddress":
                            {
                                ProcessFullReset<CustomerShippingAddress>(data, msg);
                            }
                            break;
                        case "CustomerShippingMethodRelation":
                            {
                                ProcessFullReset<CustomerShippingMethodRelation>(data, msg);
                            }
                            break;
                        case "CustomerType":
                            {
                                ProcessFullReset<CustomerType>(data, msg);
                            }
                            break;
                        case "CustomField":
                            {
                                ProcessFullReset<CustomField>(data, msg);
                            }
                            break;
                        case "CustomFieldsAssignTo":
                            {
                                ProcessFullReset<CustomFieldsAssignTo>(data, msg);
                            }
                            break;
                        case "DeliverdDocument":
                            {
                                ProcessFullReset<DeliverdDocument>(data, msg);
                            }
                            break;
                        case "DeliveryAcknowledgement":
                            {
                                ProcessFullReset<DeliveryAcknowledgement>(data, msg);
                            }
                            break;
                        case "DeliveryAcknowledgementLink":
                            {
                                ProcessFullReset<DeliveryAcknowledgementLink>(data, msg);
                            }
                            break;
                        case "DeliveryOrder":
                            {
                                ProcessFullReset<DeliveryOrder>(data, msg);
                            }
                            break;
                        case "DeliveryOrderItem":
                            {
                                ProcessFullReset<DeliveryOrderItem>(data, msg);
                            }
                            break;
                        case "DeliveryRoute":
                            {
                                ProcessFullReset<DeliveryRoute>(data, msg);
                            }
                            break;
                        case "EmailSetup":
                            {
                                ProcessFullReset<EmailSetup>(data, msg);
                            }
                            break;
                        case "InventorySite":
                            {
                                ProcessFullReset<InventorySite>(data, msg);
                            }
                            break;
                        case "Invoice":
                            {
                                ProcessFullReset<Invoice>(data, msg);
                            }
                            break;
                        case "InvoiceLineItem":
                            {
                                ProcessFullReset<InvoiceLineItem>(data, msg);
                            }
                            break;
                        case "Item":
                            {
                                ProcessFullReset<Item>(data, msg);
                            }
                            break;
                        // ItemLineItem is handled here but has no case in UpdateToServer, so its
                        // rows are reset from the server but are not uploaded by that method.
                        case "ItemLineItem":
                            {
                                ProcessFullReset<ItemLineItem>(data, msg);
                            }
                            break;
                        case "ItemCustomFieldsData":
                            {
                                ProcessFullReset<ItemCustomFieldsData>(data, msg);
                            }
                            break;
                        case "ItemImage":
                            {
                                ProcessFullReset<ItemImage>(data, msg);
                            }
                            break;
                        case "ItemSite":
                            {
                                ProcessFullReset<ItemSite>(data, msg);
                            }
                            break;
                        case "ItemType":
                            {
                                ProcessFullReset<ItemType>(data, msg);
                            }
                            break;
                        case "LoaderDriverMap":
                            {
                                ProcessFullReset<LoaderDriverMap>(data, msg);
                            }
                            break;
                        case "MasterButtonCustom":
                            {
                                ProcessFullReset<MasterButtonCustom>(data, msg);
                            }
                            break;
                        case "MasterGridCustom":
                            {
                                ProcessFullReset<MasterGridCustom>(data, msg);
                            }
                            break;
                        case "MasterMenuCustom":
                            {
                                ProcessFullReset<MasterMenuCustom>(data, msg);
                            }
                            break;
                        case "OrderGuideItem":
                            {
                                ProcessFullReset<OrderGuideItem>(data, msg);
                            }
                            break;
                        case "OrderProcessingLog":
                            {
                                ProcessFullReset<OrderProcessingLog>(data, msg);
                            }
                            break;
                        case "PaymentMethod":
                            {
                                ProcessFullReset<PaymentMethod>(data, msg);
                            }
                            break;
                        case "PriceLevel":
                            {
                                ProcessFullReset<PriceLevel>(data, msg);
                            }
                            break;
                        case "PriceLevelPerItem":
                            {
                                ProcessFullReset<PriceLevelPerItem>(data, msg);
                            }
                            break;
                        case "PricingModule":
                            {
                                ProcessFullReset<PricingModule>(data, msg);
                            }
                            break;
                        case "ProductCatalog":
                            {
                                ProcessFullReset<ProductCatalog>(data, msg);
                            }
                            break;
                        case "Radius360SyncStatus":
                            {
                                ProcessFullReset<Radius360SyncStatus>(data, msg);
                            }
                            break;
                        case "Radius360SyncStatusLocal":
                            {
                                ProcessFullReset<Radius360SyncStatusLocal>(data, msg);
                            }
                            break;
                        case "ReceivePayment":
                            {
                                ProcessFullReset<ReceivePayment>(data, msg);
                            }
                            break;
                        case "ReceivePaymentApplyTo":
                            {
                                ProcessFullReset<ReceivePaymentApplyTo>(data, msg);
                            }
                            break;
                        case "SalesCallPriceListRestriction":
                            {
                                ProcessFullReset<SalesCallPriceListRestriction>(data, msg);
                            }
                            break;
                        case "SalesOrder":
                            {
                                ProcessFullReset<SalesOrder>(data, msg);
                            }
                            break;
                        case "SalesOrderLineItem":
                            {
                                ProcessFullReset<SalesOrderLineItem>(data, msg);
                            }
                            break;
                        case "SalesOrderSupTbl":
                            {
                                ProcessFullReset<SalesOrderSupTbl>(data, msg);
                            }
                            break;
                        case "SalesRep":
                            {
                                ProcessFullReset<SalesRep>(data, msg);
                            }
                            break;
                        case "SalesRepCustomerRelation":
                            {
                                ProcessFullReset<SalesRepCustomerRelation>(data, msg);
                            }
                            break;
                        case "ScheduledCall":
                            {
                                ProcessFullReset<ScheduledCall>(data, msg);
                            }
                            break;
                        case "ShippingMethod":
                            {
                                ProcessFullReset<ShippingMethod>(data, msg);
                            }
                            break;
                        case "SOIDocument":
                            {
                                ProcessFullReset<SOIDocument>(data, msg);
                            }
                            break;
                        case "SOLineItemSupTbl":
                            {
                                ProcessFullReset<SOLineItemSupTbl>(data, msg);
                            }
                            break;
                        case "SOPickingOrderItemNote":
                            {
                                ProcessFullReset<SOPickingOrderItemNote>(data, msg);
                            }
                            break;
                        case "SOPickingStatus":
                            {
                                ProcessFullReset<SOPickingStatus>(data, msg);
                            }
                            break;
                        case "SOPickingStatusMsg":
                            {
                                ProcessFullReset<SOPickingStatusMsg>(data, msg);
                            }
                            break;
                        case "Stop":
                            {
                                ProcessFullReset<Stop>(data, msg);
                            }
                            break;
                        case "TaxCode":
                            {
                                ProcessFullReset<TaxCode>(data, msg);
                            }
                            break;

                        case "SalesTaxCode":
                            {
                                ProcessFullReset<SalesTaxCode>(data, msg);
                            }
                            break;
                        case "Term":
                            {
                                ProcessFullReset<Term>(data, msg);
                            }
                            break;
                        case "UnitOfMeasure":
                            {
                                ProcessFullReset<UnitOfMeasure>(data, msg);
                            }
                            break;
                        case "UnitOfMeasureDefaultUnit":
                            {
                                ProcessFullReset<UnitOfMeasureDefaultUnit>(data, msg);
                            }
                            break;
                        case "UnitOfMeasureRelatedUnit":
                            {
                                ProcessFullReset<UnitOfMeasureRelatedUnit>(data, msg);
                            }
                            break;
                        case "User":
                            {
                                ProcessFullReset<User>(data, msg);
                            }
                            break;
                        case "UserRole":
                            {
                                ProcessFullReset<UserRole>(data, msg);
                            }
                            break;
                        case "Version":
                            {
                                // Qualified with BelraTro.Models so the model type is used and not
                                // System.Version, which is in scope through using System.
                                ProcessFullReset<BelraTro.Models.Version>(data, msg);
                            }
                            break;
                        default:
                            break;
                    }
                }
                catch (Exception exc)
                {
                    BaseViewModel.AppErrorLogs(exc, MethodBase.GetCurrentMethod().DeclaringType.Name, MethodBase.GetCurrentMethod().Name, "");
                }
            }
            else
            {
                Radius360XGlobal.ShowToast("Please connect to the internet to perform this operation.");
            }
        }
        /// <summary>
        /// Fills the passed r360stats from the first ClientDetail returned by GET
        /// /API/ClientDetail/GetClientDetail and returns the same object. On a non-200 status or an
        /// empty list it comes back unchanged. There is no connection check and no catch, so
        /// network and JSON errors reach the caller as exceptions.
        /// </summary>
        public async static Task<r360stats> GetClientDeatil(r360stats r360Stats)
        {
            string token_str = Radius360XGlobal.GetLoginSecurityToken();
            string target_uri = "";
            var baseurl = Radius360XGlobal.GetAPIName();
            string https_protocol = "https://";
            
            // The scheme here is always https; an empty or malformed API name throws from the Uri
            // constructor straight to the caller.
            Uri baseAddress = new Uri(https_protocol + Radius360XGlobal.GetAPIName());
            using (var client = new HttpClient(new NativeMessageHandler()))
            {
                client.BaseAddress = baseAddress;
                TimeSpan ts = new TimeSpan(0, 0, 0, 0, 200000);
                client.Timeout = ts;
                client.DefaultRequestHeaders.Authorization = new AuthenticationHeaderValue("Bearer", token_str);
                string json = "";
                target_uri = "/API/ClientDetail/GetClientDetail";
                using (HttpContent content_requested = new StringContent(json, Encoding.UTF8, "application/json"))
                {
                    // Without HttpCompletionOption the whole body is buffered before GetAsync
                    // returns, unlike the other GETs in this class.
                    using (var response = await client.GetAsync(target_uri).ConfigureAwait(false))
                    {
                        if (response != null)
                        {
                            using (HttpContent content = response.Content)
                            {
                                using (Stream responseStream = await content.ReadAsStreamAsync().ConfigureAwait(false))
                                {
                                    using (StreamReader streamReader = new StreamReader(responseStream))
                                    {
                                        var contentData = await streamReader.ReadToEndAsync();
                                        // The body is read first and parsed only on 200; it must
                                        // be a JSON array, because it is deserialized to
                                        // List<ClientDetail>.
                                        if (response.StatusCode == HttpStatusCode.OK)
                                        {
                                            List<ClientDetail> clientDetails = JsonConvert.DeserializeObject<List<ClientDetail>>(contentData.ToString());
                                            if (clientDetails != null && clientDetails.Any())
                                            {
                                                // Every field comes from the first element; any
                                                // further elements are ignored.
                                                r360Stats.city = clientDetails.FirstOrDefault().InvoiceCity;
                                                r360Stats.country = clientDetails.FirstOrDefault().InvoiceCountry;
                                                r360Stats.fax = clientDetails.FirstOrDefault().InvoiceFax;
                                                r360Stats.name = clientDetails.FirstOrDefault().InvoiceCompanyName;
                                                r360Stats.street_address = clientDetails.FirstOrDefault().InvoiceStreetAddress;
                                                r360Stats.remit_street_address = clientDetails.FirstOrDefault().InvoiceRemitStreetAddress;
                                                r360Stats.zip = clientDetails.FirstOrDefault().InvoiceZip;

                                                r360Stats.remit_zip = clientDetails.FirstOrDefault().InvoiceRemitZip;
                                                r360Stats.phone = clientDetails.FirstOrDefault().InvoicePhone;
                                                r360Stats.RotationCountWeeks = clientDetails.FirstOrDefault().ConfigRotationCountWeeks;
                                                r360Stats.icon= clientDetails.FirstOrDefault().InvoiceIconName;
                                                r360Stats.iconlarge = clientDetails.FirstOrDefault().InvoiceIconLargeName;
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }
                }

            }

            return r360Stats;
        }
        /// <summary>
        /// Reads the API version from GET /API/API/GetAPIVersion with the stored token. It returns
        /// the body on 200 and an empty string on other statuses, and null on 401, on exceptions
        /// and when offline. The inner catches return null without writing a log entry.
        /// </summary>
        public async static Task<string> HTTP_GET_VERSION()
        {
            try
            {
                if (Radius360XGlobal.IsConnection())
                {
                    string token_str = Radius360XGlobal.GetLoginSecurityToken();
                    string target_uri = "";
                    try
                    {
                        var baseurl = Radius360XGlobal.GetAPIName();
                        string https_protocol = "";

                        if (string.IsNullOrWhiteSpace(baseurl) == false && baseurl.Contains("localhost"))
                            https_protocol = "https://";

                        else
                            https_protocol = "https://";

                        Uri baseAddress = new Uri(https_protocol + Radius360XGlobal.GetAPIName());
                        using (var client = new HttpClient(new NativeMessageHandler()))
                        {
                            client.BaseAddress = baseAddress;
                            TimeSpan ts = new TimeSpan(0, 0, 0, 0, 200000);
                            var now = DateTime.UtcNow.AddHours(-1).ToString("ddd, dd MMM yyyy HH:mm:ss zzzz", System.Globalization.CultureInfo.InvariantCulture);
                            client.Timeout = ts;
                            client.DefaultRequestHeaders.Authorization = new AuthenticationHeaderValue("Bearer", token_str);
                            target_uri = "/API/API/GetAPIVersion";
                            using (var response = await client.GetAsync(target_uri, HttpCompletionOption.ResponseHeadersRead).ConfigureAwait(false))
                            {
                                string content = "";
                                if (response != null)
                                {
                                    if (response.StatusCode == HttpStatusCode.Unauthorized)
                                    {
                                        // As elsewhere, the refresh runs in the background, and
                                        // null tells the caller the version is unknown for now.
                                        ResetToken();
                                        return null;
                                    }
                                    else if (response.StatusCode == HttpStatusCode.OK)
                                    {
                                        using (HttpContent rscontent = response.Content)
                                        {
                                            using (var responseStream = await rscontent.ReadAsStreamAsync().ConfigureAwait(false))
                                            {
                                                using (var streamReader = new StreamReader(responseStream))
                                                {
                                                    content = await streamReader.ReadToEndAsync();
                                                }
                                            }
                                        }
                                    }
                                }
                                return content;
                            }
                        }
                    }
                    catch (HttpRequestException httpRequestException)
                    {
                        return null;
                    }
                    catch (Exception exception)
                    {
                        return null;
                    }
                }
                else
                {
                    MainThread.BeginInvokeOnMainThread(async () =>
                    {
                       await Microsoft.Maui.Controls.Shell.Current.DisplayAlert("Info", "No network access.", "Ok");
                    });
                    return null;
                }

            }
            catch (Exception exc)
            {
                // Reached only for failures outside the inner try, such as in the connection check
                // or in queuing the alert.
                BaseViewModel.AppErrorLogs(exc, MethodBase.GetCurrentMethod().DeclaringType.Name, MethodBase.GetCurrentMethod().Name, "");
                return null;
            }
        }
    }


}
