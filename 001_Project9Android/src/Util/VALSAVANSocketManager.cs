/*
 * Maintains one WebSocket connection to the server and turns it into request and response calls.
 * Each public ...Async method builds a DataCarrier holding the fixed "VALSAVANCommEngine" string,
 * the name of a server method and an argument array, and MakeServerCall opens or reuses the socket
 * before sending it as JSON. The server's answer arrives later in OnMessage, which reads the
 * lower-cased callback name from the first element of the message's "M" array and passes that
 * element's "A" array to the matching ...Response method. Each response method reads an error from
 * slot 0 and data from the following slots, may write preferences, tokens or SQLite rows, and
 * raises a static event; send failures raise the same event with the exception and null data. The
 * webSocket, connectionToken and accessToken fields are shared by Open, the socket event handlers
 * and LoginResponse, which closes and reopens the connection after storing a new user.
 */
using Project9Entities.Entities;
using Project9Entities.Helpers;
using WebSocketSharp;
using System;
using System.Collections.Generic;
using Newtonsoft.Json;
using System.Linq;
using Newtonsoft.Json.Linq;
using PCLServiceLib;
using Project9Android.LocalDB;
using Project9Entities.OperationalEntities;
using static Project9Entities.CommonEnums;
using Project9Web.Entities;


namespace Project9Android.Util
{
    public partial class VALSAVANSocketManager
    {
        /// <summary>
        /// Token placed in both the connect and reconnect URLs. When it is empty, Open calls
        /// InitializeConnection before building either URL, and ConnectionID exposes it unchanged.
        /// </summary>
        private string connectionToken = String.Empty;
        /// <summary>
        /// Access token read from TokenManager on each connect and escaped into both URLs. Open's
        /// early return reuses a live socket only while this field is non-empty.
        /// </summary>
        private string accessToken = string.Empty;
        private readonly string socketUrl = LibraryConstants.SOCKETHUBURL;
        /// <summary>
        /// Base address that Open appends the connect and reconnect paths to.
        /// </summary>
        private readonly string socket = LibraryConstants.SOCKETBASEURL;
        /// <summary>
        /// Reset at the start of every Open call, and MakeServerCall calls Open before each send,
        /// so the duration OnMessage logs is the time since the latest request. For example, a
        /// reply that arrives 2.5 seconds after the last request logs 2.5 seconds, even if it
        /// answers an older request.
        /// </summary>
        private DateTime callStartDateTime = DateTime.Now;
        /// <summary>
        /// The one socket in use. Open replaces it with a new instance on each connect or
        /// reconnect, and Close leaves it non-null, so the next Open takes the reconnect URL.
        /// </summary>
        private WebSocket webSocket;


        /// <summary>
        /// Returns the connection token as it stands, which is an empty string until a connection
        /// has been set up.
        /// </summary>
        public string ConnectionID
        {
            get
            {
                return connectionToken;
            }
        }

        /// <summary>
        /// Delegate used to send events of connection states.
        /// </summary>
        /// <param name="status"></param>
        public delegate void SockectConnectionStateCallBack(WebSocketState status);
        /// <summary>
        /// Instance event raised with the socket's ReadyState after Connect and from the open,
        /// error and close handlers. It is raised with Closed when Open fails before any socket
        /// exists.
        /// </summary>
        public event SockectConnectionStateCallBack OnSockectConnectionStateChanged;


        /// <summary>
        /// Delegate used to send events while errors or close occurs.
        /// </summary>
        public delegate void OnErrorOrCloseCallBack(ErrorType type);

        /// <summary>
        /// Indicates which type of error or close the socket server sent.
        /// </summary>
        public event OnErrorOrCloseCallBack OnErrorOrCloseResponse;
        /// <summary>
        /// Open the socket to the socket url.
        /// </summary>
        public void Open()
        {
            try
            {
                // Empty credentials still add UserName and Password parameters to a first-connect
                // URL, only with no values.
                Open(string.Empty, string.Empty);
            }
            catch (Exception ex)
            {
                // Rethrown so that MakeServerCall, and through it each request method, can report
                // the failure.
                throw ex;
            }
        }
        /// <summary>
        /// Connects or reconnects with the stored access token and the given credentials, and
        /// returns at once when a live socket already holds a token. MakeServerCall can therefore
        /// call it before every send. Throws ConnectivityException when no network is available,
        /// and rethrows any other failure after logging it and reporting the state.
        /// </summary>
        public void Open(string userName, string passWord)
        {
            try
            {
                // Stamped before the early return below, so calls that reuse the live socket also
                // restart the timer that OnMessage reports.
                callStartDateTime = DateTime.Now;
                // Spins without sleeping while the current socket is still in the Connecting
                // state, so the checks below see the result of that earlier connect.
                while (webSocket != null && webSocket.ReadyState == WebSocketState.Connecting)
                    ;
                // Checks the access token saved by the previous Open, before the refresh below. A
                // live socket with a non-empty token is reused as it is, and no new URL is built.
                if (webSocket != null && webSocket.IsAlive && !string.IsNullOrEmpty(accessToken))
                    return;
                // Checked before any socket work, so with no network the ConnectivityException
                // passes through the catch below and reaches the caller.
                if (!Utility.IsNetworkAvailable())
                    throw new ConnectivityException("No Internet, Please check your connections.");
                // Both URLs need a connection token, so InitializeConnection runs first when the
                // token or the socket is missing.
                if (string.IsNullOrEmpty(connectionToken) || webSocket == null)
                    InitializeConnection();


                // The token is re-read on every connect, so a token stored after login reaches the
                // URL on the next Open.
                accessToken = TokenManager.GetToken("AccessToken");
                // Uri.EscapeDataString throws on null, so each value is turned into an empty
                // string before it is escaped.
                userName = userName == null ? string.Empty : userName;
                passWord = passWord == null ? string.Empty : passWord;
                accessToken = accessToken == null ? string.Empty : accessToken;

                // Escaping keeps reserved characters from breaking the query string. For example,
                // a password "a b&c" is sent as "a%20b%26c".
                string encodedAccessToken = Uri.EscapeDataString(accessToken);
                string encodedUserName = Uri.EscapeDataString(userName);
                string encodedPassWord = Uri.EscapeDataString(passWord);

                //Connect with Connection token.
                string completeSocketUrl = socket + "/signalr/connect?transport=webSockets&connectionToken=" + connectionToken +
                "&connectionData=%5B%7B%22name%22%3A%22VALSAVANCommEngine%22%7D%5D&clientProtocol=1.3&AccessToken=" + encodedAccessToken + "&UserName=" + encodedUserName + "&Password=" + encodedPassWord + "&IsAppInstalled=true";


                // The reconnect URL carries only the connection token, the connection data and the
                // access token. It has no user name, password or IsAppInstalled parameter.
                string reconnectCompleteSocketUrl = socket + "/signalr/reconnect?transport=webSockets&connectionToken=" + connectionToken +
                                    "&connectionData=%5B%7B%22name%22%3A%22VALSAVANCommEngine%22%7D%5D&clientProtocol=1.3&AccessToken=" + encodedAccessToken;

                // Only the very first connection, with no socket yet, uses the connect URL with
                // credentials. Every later call builds a fresh WebSocket on the reconnect URL,
                // including calls after Close, after a dropped connection and after login.
                webSocket = webSocket == null ? new WebSocket(completeSocketUrl) : new WebSocket(reconnectCompleteSocketUrl);
                // Received ping frames then raise OnMessage with IsPing set.
                webSocket.EmitOnPing = true;
                // Each handler is removed before it is added, so each one is attached once to this
                // instance.
                webSocket.OnClose -= OnClose;
                webSocket.OnError -= OnError;
                webSocket.OnMessage -= OnMessage;
                webSocket.OnOpen -= OnOpen;

                webSocket.OnClose += OnClose;
                webSocket.OnError += OnError;
                webSocket.OnMessage += OnMessage;
                webSocket.OnOpen += OnOpen;
                // Connect blocks until the handshake succeeds or fails, so the ReadyState reported
                // next shows the outcome.
                webSocket.Connect();

                // Reported here as well as in OnOpen, so subscribers can receive the Open state
                // twice on a successful connect.
                if (OnSockectConnectionStateChanged != null)
                    OnSockectConnectionStateChanged(webSocket.ReadyState);
            }
            catch (Exception ex)
            {
                // Logs the error, then reports Closed when no socket was created, or the socket's
                // current state otherwise, before rethrowing.
                BlackBox.LogError("BILPLSOCKETLOGGER", "Open(with 2 parameters)", ex);

                if (OnSockectConnectionStateChanged != null)
                    OnSockectConnectionStateChanged(webSocket == null ? WebSocketState.Closed : webSocket.ReadyState);

                // Rethrown so that a failed connect inside MakeServerCall ends in the caller's
                // catch, which raises that call's response event.
                throw ex;
            }
        }

        /// <summary>
        /// Closes the current socket.
        /// </summary>
        public void Close()
        {
            // Failures while closing are logged and swallowed, so Close never throws to its
            // caller.
            try
            {
                // Before the first Open there is nothing to close.
                if (webSocket == null)
                    return;
                // The field still points at the closed socket afterwards, which sends the next
                // Open to the reconnect URL.
                webSocket.Close();
            }
            catch (Exception ex)
            {
                BlackBox.LogError("BILPLSOCKETLOGGER", "Close", ex);
            }
        }
        /// <summary>
        /// Invokes OnSockectConnectionStateChanged
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void OnOpen(object sender, EventArgs e)
        {
            // Reports the Open state first, then decides whether the push device token must be
            // sent to the server.
            try
            {
                if (OnSockectConnectionStateChanged != null)
                    OnSockectConnectionStateChanged(webSocket.ReadyState);


                // Three stored values drive the decision: the DeviceToken preference, the
                // NewDeviceToken token and the UserUniqueId preference that a successful login
                // writes.
                string DeviceUniqueId = Utility.GetUserPreference("DeviceToken");
                string newDeviceUniqueToken = TokenManager.GetToken("NewDeviceToken");
                string userLogintDetails = Utility.GetUserPreference("UserUniqueId");

                // Registers when a signed-in user has no DeviceToken yet, or when an access token
                // is present and DeviceToken differs from NewDeviceToken. For example, an empty
                // DeviceToken with UserUniqueId set registers; DeviceToken "x" and NewDeviceToken
                // "x" with an access token does not; DeviceToken "x" and NewDeviceToken "y" with
                // an access token does.
                if ((string.IsNullOrEmpty(DeviceUniqueId) && !string.IsNullOrEmpty(userLogintDetails))
                    || (!string.IsNullOrEmpty(accessToken) && !string.IsNullOrEmpty(DeviceUniqueId)
                    && (!DeviceUniqueId.Equals(newDeviceUniqueToken))))
                {
                    // An empty NewDeviceToken is never sent. The request goes through
                    // Utility.MainConnection, and RegisterOrUpdateDeviceTokenResponse handles the
                    // server's answer.
                    if (!string.IsNullOrEmpty(newDeviceUniqueToken))
                        Utility.MainConnection.RegisterDeviceToken(newDeviceUniqueToken);
                }
            }
            catch (Exception ex) { BlackBox.LogError("BILPLSOCKETLOGGER", "OnOpen", ex);
                // After a failure the error is logged and the current state is still reported to
                // listeners.
                if (OnSockectConnectionStateChanged != null)
                    OnSockectConnectionStateChanged(webSocket.ReadyState);
            }

        }

        /// <summary>
        /// Invokes OnError and sends an object of type ErrorType with ERROR.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void OnError(object sender, WebSocketSharp.ErrorEventArgs e)
        {
            try
            {
                // Listeners get the state change first and the ERROR type second. An exception
                // thrown by either listener is logged here and goes no further.
                if (OnSockectConnectionStateChanged != null)
                    OnSockectConnectionStateChanged(webSocket.ReadyState);


                // ERROR tells listeners only that an error occurred; the error event arguments are
                // not passed on.
                if (OnErrorOrCloseResponse != null)
                    OnErrorOrCloseResponse(ErrorType.ERROR);
            }
            catch (Exception ex)
            {
                BlackBox.LogError("BILPLSOCKETLOGGER", "OnError", ex);
            }
        }



        /// <summary>
        /// Invokes OnClose and sends an object of type ErrorType with CLOSE.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void OnClose(object sender, CloseEventArgs e)
        {

            // Uses the same order as OnError: the state change first, then CLOSE. The close
            // reason, code and clean flag reach neither event.
            try
            {
                string text = e.Reason + " Code: " + e.Code + " WasClean: " + e.WasClean.ToString();

                // ReadyState is read from the webSocket field, which is the socket that closed
                // unless Open has already replaced it.
                if (OnSockectConnectionStateChanged != null)
                    OnSockectConnectionStateChanged(webSocket.ReadyState);



                // CLOSE is raised for every close, including the one LoginResponse triggers on
                // purpose before reopening.
                if (OnErrorOrCloseResponse != null)
                    OnErrorOrCloseResponse(ErrorType.CLOSE);
            }
            catch (Exception ex)
            {
                BlackBox.LogError("BILPLSOCKETLOGGER", "OnClose", ex);
            }
        }
		
		
		 /// <summary>
        /// Handles the server message to the respective callback function.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void OnMessage(object sender, MessageEventArgs e)
        {
            // Messages without data are dropped before any check. This includes pings that carry
            // no payload.
            if (e != null && !string.IsNullOrEmpty(e.Data))
            {
                // A ping is only written to the console. It then reaches the IsText check, which a
                // ping frame does not pass.
                if (e.IsPing)
                    Console.WriteLine("Server Pinged");
                // Only text frames are parsed; binary frames are ignored.
                if (e.IsText)
                {
                    try
                    {
                        // Text that is not a JSON object throws here and is handled by the catch
                        // at the end.
                        JObject data = JObject.Parse(e.Data);
                        // Frames without "C", or whose "M" array is missing or empty, are ignored
                        // silently. Only the first element of "M" is handled; any further elements
                        // are not dispatched.
                        if (data != null && data["C"] != null && data["M"] != null && data["M"].Count() >= 1)
                        {
                            DateTime messageRecievedtime = DateTime.Now;
                            // The first element is parsed again as an object. Its "M" names the
                            // server callback and its "A" array becomes the handler's
                            // responseData.
                            JObject innerData = JObject.Parse(data["M"][0].ToString());
                            // Lower-casing makes the match below case-insensitive. For example,
                            // "LoggedInResponse" and "loggedinresponse" both reach LoginResponse.
                            string methodName = innerData["M"].ToString().ToLowerInvariant();
                            Console.WriteLine("Callback method name :: " + methodName);

                            // The elapsed time is measured from callStartDateTime, that is from
                            // the latest Open call, not from the request this reply answers.
                            BlackBox.Comment("OnMessage", methodName, "Completed In :: " + (DateTime.Now - callStartDateTime).TotalSeconds + " Seconds");

                            // Each callback name maps to one handler. Every handler catches its
                            // own exceptions, so a bad response is logged and reported there
                            // instead of reaching the catch below.
                            switch (methodName)
                            {
                                case "loggedinresponse":
                                    LoginResponse(innerData["A"]);
                                    break;
                                case "registerorupdatedevicetokenresponse":
                                    RegisterOrUpdateDeviceTokenResponse(innerData["A"]);
                                    break;
                                case "getwalldataresponse":
                                    GetWallDataResponse(innerData["A"]);
                                    break;
                                case "getmygroupshierarchyresponse":
                                    GetMyGroupsHierarchyResponse(innerData["A"]);
                                    break;
                                case "getallchatssyncdataresponse":
                                    GetAllChatsSyncdataResponse(innerData["A"]);
                                    break;
                                case "letmeengagewithactivityresponse":
                                    LetMeEngageWithActivityResponse(innerData["A"]);
                                    break;
                                case "sendmessageresponse":
                                    SendChatMessageDataResponse(innerData["A"]);
                                    break;
                                // receivemessage and receiveacknowledgement are pushes whose data
                                // starts at slot 0, without the error slot that the other
                                // responses have.
                                case "receivemessage":
                                    ReceiveMessageDataResponse(innerData["A"]);
                                    break;
                                case "receiveacknowledgement":
                                    ReceiveAcknowledgementDataResponse(innerData["A"]);
                                    break;
                                case "getengageddatabyactivityresponse":
                                    GetEngagedDataByActivityResponse(innerData["A"]);
                                    break;
                                case "sendacknowledgementofchatresponse":
                                    SendAcknowledgementDataResponse(innerData["A"]);
                                    break;
                                case "heartbeatresponse":
                                    HeartBeatResponse(innerData["A"]);
                                    break;
                                case "createorupdategalleryresponse":
                                    CreateOrUpdateGalleryResponse(innerData["A"]);
                                    break;
                                case "createorupdatenewsresponse":
                                    CreateOrUpdateNewsResponse(innerData["A"]);
                                    break;
                                case "testdataresponse":
                                    TestDataResponse(innerData["A"]);
                                    break;
                                case "createorupdatebenefitresponse":
                                    CreateOrUpdateBenefitResponse(innerData["A"]);
                                    break;
                                case "createorupdatepulseresponse":
                                    CreateOrUpdatePulseResponse(innerData["A"]);
                                    break;
                                case "createorupdatepersonresponse":
                                    CreateOrUpdatePersonResponse(innerData["A"]);
                                    break;
                                case "getpersonbyidresponse":
                                    GetPersonByIdResponse(innerData["A"]);
                                    break;
                                case "getrewardsdataresponse":
                                    GetRewardsDataResponse(innerData["A"]);
                                    break;
                                case "getgroupleaderboardresponse":
                                    GetGroupLeaderBoardResponse(innerData["A"]);
                                    break;
                                case "letmevoteresponse":
                                    LetMeVoteResponse(innerData["A"]);
                                    break;
                                case "deletedatabyactivityresponse":
                                    DeleteDataByActivityResponse(innerData["A"]);
                                    break;
                                case "storeexceptionresponse":
                                    StoreExceptionResponse(innerData["A"]);
                                    break;
                                case "createorupdatequeryresponse":
                                    CreateOrUpdateQueryResponse(innerData["A"]);
                                    break;
                                case "sendconversationmessageresponse":
                                    SendConversationMessageResponse(innerData["A"]);
                                    break;
                                case "createorupdatefeedbackresponse":
                                    CreateOrUpdateFeedbackResponse(innerData["A"]);
                                    break;
                                case "updateconversationstatusresponse":
                                    UpdateConversationStatusResponse(innerData["A"]);
                                    break;
                                case "getallchatmembersdataresponse":
                                    GetMembersDataResponse(innerData["A"]);
                                    break;
                                case "createorupdatemessageresponse":
                                    CreateOrUpdateMessageResponse(innerData["A"]);
                                    break;
                                case "createorupdateannouncementresponse":
                                    CreateOrUpdateAnnouncementResponse(innerData["A"]);
                                    break;
                                case "getpeoplebygroupresponse":
                                    GetPeopleByGroupResponse(innerData["A"]);
                                    break;
                                case "createorupdatevideoresponse":
                                    CreateOrUpdateVideoResponse(innerData["A"]);
                                    break;
                                case "muteorunmutegroupbyidresponse":
                                    MuteOrUnMuteGroupByIdResponse(innerData["A"]);
                                    break;
                                case "synccontactsresponse":
                                    SyncContactsResponse(innerData["A"]);
                                    break;
                                // Server-pushed activities also carry their data in slot 0.
                                case "pushnotificationviasocket":
                                    Pushnotificationviasocket(innerData["A"]);
                                    break;
                                default:
                                    // Unknown callback names are logged and printed but otherwise
                                    // ignored, and no event is raised for them.
                                    BlackBox.LogError("QUATETRA", "ONMESSAGE RECIEVE HANDLER", new Exception("There is a message to process but client does not know what that message is "));
                                    Console.WriteLine("There is a message to process but client does not know what that message is :(");
                                    break;
                            }
                        }
                    }
                    catch (Exception ex)
                    {
                        // Parse and dispatch failures are only printed to the console. No event is
                        // raised and nothing is logged to BlackBox.
                        Console.WriteLine("Unable To Parse The Response: " + ex.ToString());
                    }
                }
            }
        }

        /// <summary>
        /// Represents if socket connection is Alive
        /// </summary>
        public bool IsAlive { get { return webSocket == null ? false : webSocket.IsAlive; } }

        /// <summary>
        /// Represents State of socket connection.
        /// </summary>
        public WebSocketState ReadyState { get { return webSocket == null ? WebSocketState.Closed : webSocket.ReadyState; } }

        /// <summary>
        /// Make a server call to a function.
        /// </summary>
        /// <param name="payLoad">The Calling function Properties.</param>
        private void MakeServerCall(DataCarrier payLoad)
        {
            try
            {
                // Open reconnects only when needed, so each request first makes sure the socket is
                // live. If Open throws, nothing is sent.
                Open();
                // The whole DataCarrier is serialized with Json.NET's default settings, so
                // property names go out as declared.
                webSocket.Send(JsonConvert.SerializeObject(payLoad));
            }
            catch (Exception ex)
            {
                // Rethrown so that each public request method can report the failure through its
                // own response event.
                throw ex;
            }
        }

        #region Connection Related        
        /// <summary>
        /// Register device token.
        /// </summary>
        /// <param name="deviceToken">Device Token</param>
        public void RegisterDeviceToken(string deviceToken)
        {
            try
            {
                // Unlike the other requests, this one never triggers a connect. It is skipped when
                // the socket is not alive, and errors go to ExceptionHandler instead of an event.
                if (!webSocket.IsAlive)
                    return;
                // The three string arguments are the platform name, this device's unique id from
                // the Android context and the push token passed in.
                DataCarrier payLoad = new DataCarrier() { H = "VALSAVANCommEngine", M = "RegisterOrUpdateDeviceTokenAsync", A = new string[] { DeviceInfo.ANDROID.ToString(), Utility.GetDeviceUniqueId(Android.App.Application.Context), deviceToken } };
                MakeServerCall(payLoad);
            }
            catch (Exception ex)
            {
                ExceptionHandler.Instance.HandleException(ex, null);
            }
        }

        /// <summary>
        /// Fetches wall information from server
        /// </summary>
        /// <param name="lastSyncDateTime">Last Sync's server date time</param>
        public void GetWallDataAsync(string lastSyncDateTime, int skipCpint = 0)
        {
            try
            {
                // A null sync time is sent as an empty string. Only the sync time goes into the
                // argument array.
                lastSyncDateTime = lastSyncDateTime == null ? string.Empty : lastSyncDateTime;
                DataCarrier payLoad = new DataCarrier() { H = "VALSAVANCommEngine", M = "GetWallDataAsync", A = new object[] { lastSyncDateTime } };
                MakeServerCall(payLoad);
            }
            catch (Exception ex)
            {
				// Send failures reach subscribers through the same event as the server's reply,
				// with the exception and every data argument null.
				if (OnWallDataResponse != null)
                    OnWallDataResponse(ex, null, null, null, null);
                BlackBox.LogError("PRIORITY-0: ASYNC BEGIN CALL RESPONSE", "GetWallDataResponse", ex);
            }
        }

        /// <summary>
        /// Fetches groups information from server
        /// </summary>
        /// <param name="lastSyncDateTime">Last Sync's server date time</param>
        public void GetGroupsDataAsync(string lastSyncDateTime, int skipcount = 0)
        {
            try
            {
                lastSyncDateTime = lastSyncDateTime == null ? string.Empty : lastSyncDateTime;
                // The skip count travels as text after the sync time, for example 50 becomes "50".
                // GetMyGroupsHierarchyResponse keeps the running total of received groups under
                // the key "0".
                DataCarrier payLoad = new DataCarrier() { H = "VALSAVANCommEngine", M = "GetMyGroupsHierarchyAsync", A = new object[] { lastSyncDateTime, skipcount.ToString() } };
                MakeServerCall(payLoad);
            }
            catch (Exception ex)
            {
                // A failed send reports a null pagination model, which subscribers also receive
                // when a reply cannot be parsed.
                if (OnGroupsDataResponse != null)
                    OnGroupsDataResponse(ex, null, null);
                BlackBox.LogError("PRIORITY-0: ASYNC BEGIN CALL RESPONSE", "GetMyGroupsHierarchyAsync", ex);
            }
        }


        /// <summary>
        /// Saves gallery data on server.
        /// </summary>
        /// <param name="data">Database Object (Only for Gallery Type).</param>
        public void CreateOrUpdateGalleryAsync(ActivityHelperModel data)
        {
            try
            {
                // The model is the single argument. CreateOrUpdateGalleryResponse stores the
                // activity that comes back.
                DataCarrier payLoad = new DataCarrier() { H = "VALSAVANCommEngine", M = "CreateOrUpdateGalleryAsync", A = new object[] { data } };
                MakeServerCall(payLoad);
            }
            catch (Exception ex)
            {
                // On failure the exception is raised with null data and then logged.
                if (OnGalleryDataResponse != null)
                    OnGalleryDataResponse(ex, null, null);
                BlackBox.LogError("PRIORITY-0: ASYNC BEGIN CALL RESPONSE", "CreateOrUpdateGalleryAsync", ex);
            }
        }
		/// <summary>
        /// Fetches chat information based on sync time from server.
        /// </summary>
        /// <param name="lastSyncDateTime">Last sync time (Pass String.Empty to fetch all data)</param>
        public void GetAllChatsSyncdataAsync(string lastSyncDateTime)
        {
            try
            {
                // A null sync time becomes an empty string before sending.
                lastSyncDateTime = lastSyncDateTime == null ? string.Empty : lastSyncDateTime;
                DataCarrier payLoad = new DataCarrier() { H = "VALSAVANCommEngine", M = "GetAllChatsSyncdataAsync", A = new object[] { lastSyncDateTime } };
                MakeServerCall(payLoad);
            }
            catch (Exception ex)
            {
                // A failed send raises OnChatDataResponse with null chats, the same shape the
                // reply handler uses on failure.
                if (OnChatDataResponse != null)
                    OnChatDataResponse(ex, null, null);
                BlackBox.LogError("PRIORITY-0: ASYNC BEGIN CALL RESPONSE", "GetAllChatsSyncdataAsync", ex);
            }
        }



        /// <summary>
        /// Sends user engaging information to server.
        /// </summary>
        /// <param name="analyticsIds">Concatinated analytics id's (',')</param>
        /// <param name="analyticType">Analytics type.</param>
        /// <param name="remarks">Additional data.</param>
        public void LetMeEngageWithActivityAsync(string[] analyticsIds, string analyticType, string remarks)
        {
            try
            {
                // Only remarks is normalised; analyticsIds and analyticType are sent as given,
                // including null.
                remarks = remarks == null ? string.Empty : remarks;
                DataCarrier payLoad = new DataCarrier() { H = "VALSAVANCommEngine", M = "LetMeEngageWithActivityAsync", A = new object[] { analyticsIds, analyticType, remarks } };
                MakeServerCall(payLoad);
            }
            catch (Exception ex)
            {
                // The failure callback still carries the ids and type that were sent, so
                // subscribers can tell which engagement did not reach the server.
                if (OnLetMeEngageWithActivityResponse != null)
                    OnLetMeEngageWithActivityResponse(ex, analyticsIds, analyticType, null);
                BlackBox.LogError("PRIORITY-0: ASYNC BEGIN CALL RESPONSE", "LetMeEngageWithActivityAsync", ex);
            }
        }

        /// <summary>
        /// Fetches users how user engaged information.
        /// </summary>
        /// <param name="activityId">Post id.</param>
        /// <param name="analyticType">Action performed (like,vote,likersandvote etc...).</param>
        /// <param name="questionId">Question id(If vote or likersandvote).</param>
        /// <param name="optionId">Option id(If vote or likersandvote).</param>
        /// <param name="skipCount">Skip count.</param>
        public void GetEngagedDataByActivityAsync(string activityId, string analyticType, string questionId, string optionId, int skipCount)
        {
            try
            {
                // The question and option ids are optional and are sent as empty strings when
                // null.
                questionId = questionId == null ? string.Empty : questionId;
                optionId = optionId == null ? string.Empty : optionId;
                // Adding string.Empty turns the number into text, so a skip count of 20 is sent as
                // "20".
                DataCarrier payLoad = new DataCarrier() { H = "VALSAVANCommEngine", M = "GetEngagedDataByActivityAsync", A = new object[] { activityId, analyticType, questionId, optionId, skipCount + string.Empty } };
                MakeServerCall(payLoad);
            }
            catch (Exception ex)
            {
                if (OnGetEngagedDataByActivityResponse != null)
                    OnGetEngagedDataByActivityResponse(ex, null, null);
                BlackBox.LogError("PRIORITY-0: ASYNC BEGIN CALL RESPONSE", "GetEngagedDataByActivityAsync", ex);
            }
        }
        #endregion

        #region CreateOrUpdateOperations

        /// <summary>
        /// New method to create or update person information.
        /// </summary>
        /// <param name="peopleHelperModel">PeopleHelperModel Object</param>
        public void CreateOrUpdatePersonAsync(PeopleHelperModel peopleHelperModel)
        {
            try
            {
                // The whole person model is sent as the single argument, and
                // CreateOrUpdatePersonResponse passes back the user the server returns.
                DataCarrier payLoad = new DataCarrier() { H = "VALSAVANCommEngine", M = "CreateOrUpdatePersonAsync", A = new object[] { peopleHelperModel } };
                MakeServerCall(payLoad);
            }
            catch (Exception ex)
            {
                // On failure the user is null.
                if (OnCreateOrUpdatePersonResponse != null)
                    OnCreateOrUpdatePersonResponse(ex, null, null);
                BlackBox.LogError("PRIORITY-0: ASYNC BEGIN CALL RESPONSE", "CreateOrUpdatePersonAsync", ex);
            }
        }

        /// <summary>
        /// Method to fetch person data by person id.
        /// </summary>
        public void GetPersonByIdAsync(string personId)
        {
            try
            {
                // personId is sent as given, including null.
                DataCarrier payLoad = new DataCarrier() { H = "VALSAVANCommEngine", M = "GetPersonByIdAsync", A = new object[] { personId } };
                MakeServerCall(payLoad);
            }
            catch (Exception ex)
            {
                // On failure the user is reported as null.
                if (OnGetPersonByIdResponse != null)
                    OnGetPersonByIdResponse(ex, null, null);
                BlackBox.LogError("PRIORITY-0: ASYNC BEGIN CALL RESPONSE", "GetPersonByIdAsync", ex);
            }
        }

        /// <summary>
        /// Method to fetch person points.
        /// </summary>
        /// <param name="lastSyncDateTime">Last Sync Server DateTime.</param>
        public void GetRewardsDataAsync(string lastSyncDateTime = null)
        {
            try
            {
                // Unlike the other sync calls, the sync time is not normalised here, so the
                // default null is sent as a JSON null inside a string array.
                DataCarrier payLoad = new DataCarrier() { H = "VALSAVANCommEngine", M = "GetRewardsDataAsync", A = new string[] { lastSyncDateTime } };
                MakeServerCall(payLoad);
            }
            catch (Exception ex)
            {
                // On failure subscribers get null rewards data.
                if (OnGetRewardsDataResponse != null)
                    OnGetRewardsDataResponse(ex, null, null);
                BlackBox.LogError("PRIORITY-0: ASYNC BEGIN CALL RESPONSE", "GetRewardsDataAsync", ex);
            }
        }
        /// <summary>
        /// Method to fetch group leaderboard data.
        /// </summary>
        public void GetGroupLeaderBoardAsync()
        {
            try
            {
                // An empty argument array is sent, since the leaderboard request takes no input.
                DataCarrier payLoad = new DataCarrier() { H = "VALSAVANCommEngine", M = "GetGroupLeaderBoardAsync", A = new object[] { } };
                MakeServerCall(payLoad);
            }
            catch (Exception ex)
            {
                // On failure the leaderboard list is null.
                if (OnGetGroupLeaderBoardResponse != null)
                    OnGetGroupLeaderBoardResponse(ex, null, null);
                BlackBox.LogError("PRIORITY-0: ASYNC BEGIN CALL RESPONSE", "GetGroupLeaderBoardAsync", ex);
            }
        }

        /// <summary>
        /// Let Me Vote The Poll
        /// </summary>
        /// <param name="activityId">Activity id.</param>
        /// <param name="questionWithVotes">Answers to the questions</param>
        public void LetMeVoteAsync(string activityId, Dictionary<string, string[]> questionWithVotes)
        {
            try
            {
                // A null activity id is sent as an empty string; the vote dictionary is sent as
                // given.
                activityId = activityId == null ? string.Empty : activityId;
                DataCarrier payLoad = new DataCarrier() { H = "VALSAVANCommEngine", M = "LetMeVoteAsync", A = new object[] { activityId, questionWithVotes } };
                MakeServerCall(payLoad);
            }
            catch (Exception ex)
            {
                // On failure the activity id, votes and message are all null.
                if (OnLetMeVoteResponse != null)
                    OnLetMeVoteResponse(ex, null, null, null);
                BlackBox.LogError("PRIORITY-0: ASYNC BEGIN CALL RESPONSE", "LetMeVoteAsync", ex);
            }
        }

        /// <summary>
        /// Method to delete the activity2personclient by ActivityId from the server which are marked as D in local.
        /// </summary>
        /// <param name="activityId">Activity id to delete.</param>
        public void DeleteDataByActivityAsync(string activityId)
        {
            try
            {
                // The activity id goes into a string array, so a null id is sent as a JSON null.
                DataCarrier payLoad = new DataCarrier() { H = "VALSAVANCommEngine", M = "DeleteDataByActivityAsync", A = new string[] { activityId } };
                MakeServerCall(payLoad);
            }
            catch (Exception ex)
            {
                // On failure subscribers get no activity id and no status.
                if (OnDeleteDataByActivityResponse != null)
                    OnDeleteDataByActivityResponse(ex, null, null);
                BlackBox.LogError("PRIORITY-0: ASYNC BEGIN CALL RESPONSE", "DeleteDataByActivityAsync", ex);
            }
        }
        /// <summary>
        /// Save or update exception on server.
        /// </summary>
        public void StoreExceptionAsync(List<BlackBoxModel> exceptionList)
        {
            try
            {
                // The whole list of logged entries is sent as one argument.
                DataCarrier payLoad = new DataCarrier() { H = "VALSAVANCommEngine", M = "StoreExceptionAsync", A = new object[] { exceptionList } };
                MakeServerCall(payLoad);
            }
            catch (Exception ex)
            {
                // On failure stored is reported as false and the list as null.
                if (OnStoreExceptionResponse != null)
                    OnStoreExceptionResponse(ex, false,null);
                BlackBox.LogError("PRIORITY-0: ASYNC BEGIN CALL RESPONSE", "SendMessageAsync", ex);
            }
        }



        /// <summary>
        /// Method to send chat.
        /// </summary>
        /// <param name="chat">Chat object</param>
        public void SendChatMessageAsync(Chat2Person chat)
        {
            try
            {
                // The chat object is the only argument. The reply's slot 1 and slot 2 are read as
                // a temporary id and the server's chat.
                DataCarrier payLoad = new DataCarrier() { H = "VALSAVANCommEngine", M = "SendMessageAsync", A = new object[] { chat } };
                MakeServerCall(payLoad);
            }
            catch (Exception ex)
            {
                // On failure the temporary id, chat and message are all null.
                if (OnSendChatMessageDataResponse != null)
                    OnSendChatMessageDataResponse(ex, null, null, null);
                BlackBox.LogError("PRIORITY-0: ASYNC BEGIN CALL RESPONSE", "SendMessageAsync", ex);
            }
        }
		
		
		
        /// <summary>
        /// Send acknowledgement for chat messages.
        /// </summary>
        /// <param name="messageIds">List of message to send acknowledgement.</param>
        /// <param name="statusId">Status of the message(2:Sent, 3:Delivered).</param>
        public void SendAcknowledgementOfChatAsync(List<Guid> messageIds, int statusId)
        {
            try
            {
                // The ids and the status number travel as two arguments.
                // SendAcknowledgementDataResponse writes the server's echo of them into the local
                // chat table.
                DataCarrier payLoad = new DataCarrier() { H = "VALSAVANCommEngine", M = "SendAcknowledgementOfChatAsync", A = new object[] { messageIds, statusId } };
                MakeServerCall(payLoad);
            }
            catch (Exception ex)
            {
                // On failure the ids are null and the status is 0.
                if (OnSendAcknowledgementDataResponse != null)
                    OnSendAcknowledgementDataResponse(ex, null, 0, null);
                BlackBox.LogError("PRIORITY-0: ASYNC BEGIN CALL RESPONSE", "SendMessageAsync", ex);
            }
        }
		
        /// <summary>
        /// Method to send HeartBeat to server.
        /// </summary>
        /// <param name="message">Message from User</param>
        public void HeartBeatAsync(string message)
        {
            try
            {
                // Send failures go to ExceptionHandler, not to OnHeartBeatDataResponse, which is
                // raised only from the reply handlers.
                DataCarrier payLoad = new DataCarrier() { H = "VALSAVANCommEngine", M = "HeartBeatAsync", A = new object[] { message } };
                MakeServerCall(payLoad);
            }
            catch (Exception ex)
            {
                // No event is raised for a failed heartbeat send.
                ExceptionHandler.Instance.HandleException(ex, null);
            }

        }

        /// <summary>
        /// Saves news data on server.
        /// </summary>
        /// <param name="data">Database Object (Only for Article Type).</param>
        public void CreateOrUpdateNewsAsync(ActivityHelperModel data)
        {
            try
            {
                // CreateOrUpdateNewsResponse stores both the returned activity and its article.
                DataCarrier payLoad = new DataCarrier() { H = "VALSAVANCommEngine", M = "CreateOrUpdateNewsAsync", A = new object[] { data } };
                MakeServerCall(payLoad);
            }
            catch (Exception ex)
            {
                if (OnCreateOrUpdateNewsDataResponse != null)
                    OnCreateOrUpdateNewsDataResponse(ex, null, null);
                BlackBox.LogError("PRIORITY-0: ASYNC BEGIN CALL RESPONSE", "CreateOrUpdateNewsAsync", ex);
            }
        }

        /// <summary>
        /// Method to fetch test data.
        /// </summary>
        public void GetTestData()
        {
            try
            {
                // Failures only reach the console; TestDataResponse handles any reply.
                DataCarrier payLoad = new DataCarrier() { H = "VALSAVANCommEngine", M = "TestDataAsync", A = new object[] { } };
                MakeServerCall(payLoad);
            }
            catch (Exception ex)
            {
                // Only the message text is printed, not the stack trace.
                System.Console.WriteLine(ex.Message);
            }
        }

        /// <summary>
        /// Saves benefit data on server.
        /// </summary>
        /// <param name="data">Database Object (Only for Benefit Type).</param>
        public void CreateOrUpdateBenefitAsync(ActivityHelperModel data)
        {
            try
            {
                // CreateOrUpdateBenefitResponse stores the returned activity together with its
                // article.
                DataCarrier payLoad = new DataCarrier() { H = "VALSAVANCommEngine", M = "CreateOrUpdateBenefitAsync", A = new object[] { data } };
                MakeServerCall(payLoad);
            }
            catch (Exception ex)
            {
                if (OnCreateOrUpdateBenefitResponse != null)
                    OnCreateOrUpdateBenefitResponse(ex, null, null);
                BlackBox.LogError("PRIORITY-0: ASYNC BEGIN CALL RESPONSE", "CreateOrUpdateBenefitAsync", ex);
            }
        }

        /// <summary>
        /// Saves posts(pulse) data on server.
        /// </summary>
        /// <param name="data">Database Object (Only for Posts(Pulse) Type(with or without reply)).</param>
        public void CreateOrUpdatePulseAsync(ActivityHelperModel data)
        {
            try
            {
                // The reply to this call is passed to subscribers without any local storage.
                DataCarrier payLoad = new DataCarrier() { H = "VALSAVANCommEngine", M = "CreateOrUpdatePulseAsync", A = new object[] { data } };
                MakeServerCall(payLoad);
            }
            catch (Exception ex)
            {
                if (OnCreateOrUpdatePulseResponse != null)
                    OnCreateOrUpdatePulseResponse(ex, null, null);
                BlackBox.LogError("PRIORITY-0: ASYNC BEGIN CALL RESPONSE", "CreateOrUpdatePulseAsync", ex);
            }
        }

        /// <summary>
        /// Saves Announcement on server.
        /// </summary>
        /// <param name="data">Database Object (Only for Announcement Type).</param>
        public void CreateOrUpdateAnnouncementAsync(ActivityHelperModel data)
        {
            try
            {
                // As with pulse, the reply is passed on without local storage.
                DataCarrier payLoad = new DataCarrier() { H = "VALSAVANCommEngine", M = "CreateOrUpdateAnnouncementAsync", A = new object[] { data } };
                MakeServerCall(payLoad);
            }
            catch (Exception ex)
            {
                if (OnCreateOrUpdateAnnouncementResponse != null)
                    OnCreateOrUpdateAnnouncementResponse(ex, null, null);
                BlackBox.LogError("PRIORITY-0: ASYNC BEGIN CALL RESPONSE", "CreateOrUpdateAnnouncementAsync", ex);
            }
        }

        /// <summary>
        /// Saves query data on server.
        /// </summary>
        /// <param name="clientId">Random unique id to uniquely identify client behaviour.</param>
        /// <param name="data">Database Object (Only for Query's Type).</param>
        public void CreateOrUpdateQueryAsync(string clientId, ActivityHelperModel data)
        {
            try
            {
                // The client id is sent first and the model second. CreateOrUpdateQueryResponse
                // reads a group id and the stored result from the reply.
                DataCarrier payLoad = new DataCarrier() { H = "VALSAVANCommEngine", M = "CreateOrUpdateQueryAsync", A = new object[] { clientId, data } };
                MakeServerCall(payLoad);
            }
            catch (Exception ex)
            {
                // On failure the group id, result and message are all null.
                if (OnCreateOrUpdateQueryResponse != null)
                    OnCreateOrUpdateQueryResponse(ex, null, null, null);
                BlackBox.LogError("PRIORITY-0: ASYNC BEGIN CALL RESPONSE", "CreateOrUpdateQueryAsync", ex);
            }
        }

        /// <summary>
        /// Method to send conversation's message
        /// </summary>
        /// <param name="data">Message object</param>
        public void SendConversationMessageAsync(string clientId, string id, Message data)
        {
            try
            {
                // The client id, id and message are sent as three arguments. In the reply, slot 1
                // is used as the temporary message id when the local row is updated.
                DataCarrier payLoad = new DataCarrier() { H = "VALSAVANCommEngine", M = "SendConversationMessageAsync", A = new object[] { clientId, id, data } };
                MakeServerCall(payLoad);
            }
            catch (Exception ex)
            {
                // On failure subscribers get neither a temporary id nor a message, so no local row
                // is updated from this path.
                if (OnSendConversationMessagResponse != null)
                    OnSendConversationMessagResponse(ex, null, null, null);
                BlackBox.LogError("PRIORITY-0: ASYNC BEGIN CALL RESPONSE", "SendConversationMessageAsync", ex);
            }
        }

        /// <summary>
        /// Saves feedback data on server.
        /// </summary>
        /// <param name="data">Database Object (Only for Feeback Type).</param>
        public void CreateOrUpdateFeedbackAsync(ActivityHelperModel data)
        {
            try
            {
                DataCarrier payLoad = new DataCarrier() { H = "VALSAVANCommEngine", M = "CreateOrUpdateFeedbackAsync", A = new object[] { data } };
                MakeServerCall(payLoad);
            }
            catch (Exception ex)
            {
                if (OnCreateOrUpdateFeedbackResponse != null)
                    OnCreateOrUpdateFeedbackResponse(ex, null, null);
                BlackBox.LogError("PRIORITY-0: ASYNC BEGIN CALL RESPONSE", "CreateOrUpdateFeedbackAsync", ex);
            }
        }

        /// <summary>
        /// Method to update conversation's status on the server.
        /// </summary>
        /// <param name="id">Conversation id</param>
        /// <param name="type">Status type</param>
        public void UpdateConversationStatusAsync(string id, string type)
        {
            try
            {
                // Both values go into a string array, so null entries are sent as JSON nulls.
                DataCarrier payLoad = new DataCarrier() { H = "VALSAVANCommEngine", M = "UpdateConversationStatusAsync", A = new string[] { id, type } };
                MakeServerCall(payLoad);
            }
            catch (Exception ex)
            {
                // On failure the conversation id is null.
                if (OnUpdateConversationStatusResponse != null)
                    OnUpdateConversationStatusResponse(ex, null, null);
                BlackBox.LogError("PRIORITY-0: ASYNC BEGIN CALL RESPONSE", "UpdateConversationStatusAsync", ex);
            }
        }

        /// <summary>
        /// Fetches chat members information from server
        /// </summary>
        /// <param name="lastSyncDateTime">Last Sync's server date time</param>
        public void GetMembersDataAsync(string lastSyncDateTime, int skipcount = 0)
        {
            try
            {
                // Follows the same paging request as the groups call: the sync time, or an empty
                // string, then the skip count as text.
                lastSyncDateTime = lastSyncDateTime == null ? string.Empty : lastSyncDateTime;
                DataCarrier payLoad = new DataCarrier() { H = "VALSAVANCommEngine", M = "GetAllChatMembersDataAsync", A = new object[] { lastSyncDateTime, skipcount.ToString() } };
                MakeServerCall(payLoad);
            }
            catch (Exception ex)
            {
                // On failure the members page is null.
                if (OnMembersDataResponse != null)
                    OnMembersDataResponse(ex, null, null);
                BlackBox.LogError("PRIORITY-0: ASYNC BEGIN CALL RESPONSE", "GetMembersDataAsync", ex);
            }
        }

        /// <summary>
        /// Saves message on server.
        /// </summary>
        /// <param name="data">Database Object (Only for Message Type).</param>
        public void CreateOrUpdateMessageAsync(ActivityHelperModel data)
        {
            try
            {
                // CreateOrUpdateMessageResponse replaces the stored activity and message with the
                // server's copies.
                DataCarrier payLoad = new DataCarrier() { H = "VALSAVANCommEngine", M = "CreateOrUpdateMessageAsync", A = new object[] { data } };
                MakeServerCall(payLoad);
            }
            catch (Exception ex)
            {
                if (OnCreateOrUpdateMessageResponse != null)
                    OnCreateOrUpdateMessageResponse(ex, null, null);
                BlackBox.LogError("PRIORITY-0: ASYNC BEGIN CALL RESPONSE", "CreateOrUpdateMessageAsync", ex);
            }
        }


        /// <summary>
        /// Method to fetch people by group.
        /// </summary>
        /// <param name="groupId">Group Id</param>
        public void GetPeopleByGroupAsync(string groupId)
        {
            try
            {
                // The group id is sent as given, including null.
                DataCarrier payLoad = new DataCarrier() { H = "VALSAVANCommEngine", M = "GetPeopleByGroupAsync", A = new object[] { groupId } };
                MakeServerCall(payLoad);
            }
            catch (Exception ex)
            {
                if (OnGetPeopleByGroupResponse != null)
                    OnGetPeopleByGroupResponse(ex, null, null);
                BlackBox.LogError("PRIORITY-0: ASYNC BEGIN CALL RESPONSE", "GetPeopleByGroupAsync", ex);
            }
        }

        /// <summary>
        /// Saves video data on server.
        /// </summary>
        /// <param name="data">Database Object (Only for Video Type).</param>
        public void CreateOrUpdateVideoAsync(ActivityHelperModel data)
        {
            try
            {
                // The reply is passed on without local storage.
                DataCarrier payLoad = new DataCarrier() { H = "VALSAVANCommEngine", M = "CreateOrUpdateVideoAsync", A = new object[] { data } };
                MakeServerCall(payLoad);
            }
            catch (Exception ex)
            {
                if (OnCreateOrUpdateVideoResponse != null)
                    OnCreateOrUpdateVideoResponse(ex, null, null);
                BlackBox.LogError("PRIORITY-0: ASYNC BEGIN CALL RESPONSE", "CreateOrUpdateVideoAsync", ex);
            }
        }
		
		  /// <summary>
        /// Method to Sync Contacts With Server.
        /// </summary>
        /// <param name="data">List of Names and Numbers.</param>
        public void SyncContactsAsync(List<Models.ContactsModel> data)
        {
            try
            {
                // The whole contact list is sent as one argument.
                DataCarrier payLoad = new DataCarrier() { H = "VALSAVANCommEngine", M = "SyncContactsAsync", A = new object[] { data } };

                MakeServerCall(payLoad);
            }
            catch (Exception ex)
            {
                if (OnSyncContactsResponse != null)
                    OnSyncContactsResponse(ex, null, null);
                BlackBox.LogError("PRIORITY-0: ASYNC BEGIN CALL RESPONSE", "SyncContactsAsync", ex);
            }
        }
        /// <summary>
        /// method to mute or unmute a group by id
        /// </summary>
        /// <param name="groupId"></param>
        public void MuteOrUnMuteGroupByIdAsync(string groupId)
        {
            try
            {
                // Only the group id is sent. The reply's slot 1 tells whether the group is now
                // muted.
                DataCarrier payLoad = new DataCarrier() { H = "VALSAVANCommEngine", M = "MuteOrUnMuteGroupByIdAsync", A = new object[] { groupId } };
                MakeServerCall(payLoad);
            }
            catch (Exception ex)
            {
                // On failure IsMuted is reported as false.
                if (OnMuteOrUnMuteGroupByIdResponse != null)
                    OnMuteOrUnMuteGroupByIdResponse(ex, false, null);
                BlackBox.LogError("PRIORITY-0: ASYNC BEGIN CALL RESPONSE", "MuteOrUnMuteGroupByIdAsync", ex);
            }
        }

        #endregion
        #region Response Methods

        /// <summary>
        /// OnRegisterDeviceTokenResponse
        /// </summary>
        public void RegisterOrUpdateDeviceTokenResponse(JToken responseData)
        {
            try
            {
                // An empty JSON array renders as "[]", so this check catches only a missing value
                // or an empty string, not an empty list.
                if (responseData == null || string.IsNullOrEmpty(responseData.ToString()))
                    throw new ServerResponseNullOrEmptyException("Null or Empty Response From Server");
                // Slot 1 holds the server's boolean answer and slot 0 is not read. A missing or
                // non-boolean slot 1 throws into the catch.
                bool response = responseData[1].ToObject<bool>();

                // Only a true answer copies NewDeviceToken into the DeviceToken entry; a false
                // answer leaves that entry as it was.
                if (response)
                    TokenManager.SetToken(TokenManager.GetToken("NewDeviceToken"), "DeviceToken");
            }
            catch (Exception ex)
            {
                // Failures are only logged; no event reports them.
                BlackBox.LogError("PRIORITY-0: PUSH NOTIFICATION REGISTRATION FAILED.", "RegisterOrUpdateDeviceTokenResponse", ex);
            }

        }


        /// <summary>
        /// Delegate to send login status.
        /// Exception is set if there is any errors in the login process.
        /// </summary>
        /// <param name="exp">Login error (if any)</param>
        public delegate void LoginCallback(Exception exp, ISCUser user, Message message);

        /// <summary>
        /// On Login Complete Event to send response to views.
        /// </summary>
        public static event LoginCallback OnLoginCompleted;

        /// <summary>
        /// Method to store the login response and inform views for any login error.
        /// </summary>
        /// <param name="responseData">Login response</param>
        public void LoginResponse(JToken responseData)
        {
            try
            {

                // An empty or missing reply ends in the catch, which raises OnLoginCompleted with
                // the exception and a null user.
                if (responseData == null || string.IsNullOrEmpty(responseData.ToString()))
                    throw new ServerResponseNullOrEmptyException("Response Data is either NULL or EMPTY");


                Exception exception = null;
                // Slot 0 is the server-side error. It is passed to OnLoginCompleted but does not
                // stop the user from being saved below.
                if (responseData[0] != null && !string.IsNullOrEmpty(responseData[0].ToString()))
                    exception = responseData[0].ToObject<Exception>();

                ISCUser user = null;
                // The user comes from slot 2. Slot 1 holds a string that is stored on the user
                // next.
                if (responseData.Count() > 1 && responseData[2] != null && !string.IsNullOrEmpty(responseData[2].ToString()))
                    user = responseData[2].ToObject<ISCUser>();

                // The slot 1 string is kept on user.F9 only long enough to be saved under the
                // AccessToken preference below.
                if (user != null && responseData[1] != null && !string.IsNullOrEmpty(responseData[1].ToString()))
                    user.F9 = responseData[1].ToString();


                #region Save Login Information In Local DataBase From User Object and Accesstoken from Response Data

                // Everything in this block runs only when a user came back; with no user, only
                // OnLoginCompleted is raised.
                if (user != null)
                {
                    //Check if the current user is not the previous user
                    if (!string.IsNullOrEmpty(Utility.GetUserPreference("UserUniqueId")))
                    {
                        // When a user id is already stored and differs from the incoming one, all
                        // preferences and the local database are wiped before the new user's
                        // values are written. The same id keeps the existing data, and a first
                        // login has nothing to compare against.
                        if (user.Id.ToString() != Utility.GetUserPreference("UserUniqueId"))
                        {
                            // Preferences are removed before the database is deleted. Both happen
                            // before any value of this login is stored, so the new values survive
                            // the wipe.
                            Utility.RemoveUserPreferences();
                            SQLiteDB.Instance.DeleteDB();
                        }
                    }

                    // RegistrationStatus becomes WALL on every login that returns a user.
                    Utility.SetUserPreferences("RegistrationStatus", RegistrationStatus.WALL.ToString());
                    // Passing the id through Guid gives it a standard text form. An id that is not
                    // a valid Guid throws FormatException after RegistrationStatus has been
                    // written, and the catch reports the error with a null user.
                    Utility.SetUserPreferences("UserUniqueId", new Guid(user.Id.ToString()).ToString());
                    Utility.SetUserPreferences("UserName", user.Name);
                    Utility.SetUserPreferences("CURRENTPERSONIMAGE", user.ImageURL);
                    Utility.SetUserPreferences("CURRENTUSEREMAIL", user.Email);
                  
                   
                    // The string taken from slot 1 is stored here.
                    Utility.SetUserPreferences("AccessToken", user.F9);
                   

                    // ISADMIN is "true" whenever AdminGroupIds has any text, and "false"
                    // otherwise.
                    Utility.SetUserPreferences("ISADMIN", !string.IsNullOrEmpty(user.AdminGroupIds) ? "true" : "false");
                    Utility.SetUserPreference("UserImageUrl", !string.IsNullOrEmpty(user.ImageURL) ? user.ImageURL : string.Empty);
                    Utility.SetUserPreference("UserDOB", !string.IsNullOrEmpty(user.DOB) ? user.DOB : string.Empty);


                    // F9 is cleared before serializing, so the PERSONDATA copy does not hold the
                    // value saved under AccessToken. OnLoginCompleted receives this same instance,
                    // so its F9 is empty too.
                    user.F9 = string.Empty;
                    Utility.SetUserPreferences("PERSONDATA", JsonConvert.SerializeObject(user));

                    // Set to true on every login that returns a user, including a repeat login by
                    // the same account.
                    Constants.IsFirstLogin = true;
                    // The socket is closed and reopened so the connection is rebuilt after login.
                    // Because webSocket stays non-null after Close, Open takes the reconnect URL,
                    // which carries the access token but no user name or password.
                    webSocket.Close();
                    Open();
                }
                #endregion Save Login Information In Local DataBase From User Object and Accesstoken from Response Data


                // Raised with the server's error from slot 0, or null, together with the user;
                // both can be set at once.
                if (OnLoginCompleted != null)
                    OnLoginCompleted(exception, user, null);
            }
            catch (Exception exp)
            {
                // On any exception the user is reported as null, even when some preferences were
                // already written.
                if (OnLoginCompleted != null)
                    OnLoginCompleted(exp, null, null);
                BlackBox.LogError("PRIORITY-0: ASYNC CALL RESPONSE", "LoginResponse", exp);
            }

        }

        /// <summary>
        /// Delegate to handle callback for LetMeEngageWithActivityAsync.
        /// </summary>
        /// <param name="exp">Exception, If any</param>
        /// <param name="analyticsIds">analyticsIds to update in the local db.</param>
        /// <param name="analyticType">analyticType with which the analyticsIds to update in the local db.</param>
        public delegate void LetMeEngageWithActivityDataCallBack(Exception exp, string[] analyticsIds, string analyticType,Message m);

        /// <summary>
        /// On LetMeEngageWithActivityAsync complete send response to view
        /// </summary>
        public static event LetMeEngageWithActivityDataCallBack OnLetMeEngageWithActivityResponse;

        /// <summary>
        /// Method to handle response of LetMeEngageWithActivityAsync.
        /// </summary>
        /// <param name="responseData">Server response.</param>
        public void LetMeEngageWithActivityResponse(JToken responseData)
        {
            // Declared outside the try, so the catch can still pass on whatever ids and type were
            // parsed before the failure.
            string[] analyticsIds = null;
            string analyticType = string.Empty;
            try
            {
                // A reply that is null or renders as empty text throws, and subscribers get the
                // exception through the catch.
                if (responseData == null || string.IsNullOrEmpty(responseData.ToString()))
                    throw new ServerResponseNullOrEmptyException("Server has returned either NULL or EMPTY");


                Exception exp = null;
                // A server error is first handed to Utility.HandleException with the whole
                // response, then turned into an exception for subscribers. Processing of the other
                // slots continues either way.
                if (responseData[0] != null && !string.IsNullOrEmpty(responseData[0].ToString()))
                {
                    Utility.HandleException(responseData);
                    exp = responseData[0].ToObject<Exception>();
                }

                // Slot 1 holds the ids and slot 2 the type; each is read only when it is present
                // and non-empty.
                if (responseData.Count() > 0 && responseData[1] != null && !string.IsNullOrEmpty(responseData[1].ToString()))
                    analyticsIds = responseData[1].ToObject<string[]>();

                if (responseData.Count() > 0 && responseData[2] != null && !string.IsNullOrEmpty(responseData[2].ToString()))
                    analyticType = responseData[2].ToObject<string>();


                // Subscribers receive the server's error, if any, together with the echoed ids and
                // type.
                if (OnLetMeEngageWithActivityResponse != null)
                    OnLetMeEngageWithActivityResponse(exp, analyticsIds, analyticType,null);
            }
            catch (Exception exp)
            {
                // Unlike most handlers, the failure path keeps any ids and type already read
                // instead of sending nulls.
                if (OnLetMeEngageWithActivityResponse != null)
                    OnLetMeEngageWithActivityResponse(exp, analyticsIds, analyticType,null);
                BlackBox.LogError("PRIORITY-0: ASYNC CALL RESPONSE", "LetMeEngageWithActivityResponse", exp);
            }
        }

        /// <summary>
        /// Delegate to handle callback for handling 
        /// user details on action performed like,vote,likersandvote.
        /// </summary>
        /// <param name="exp">Exception, If any</param>
        /// <param name="analytic2ActivityPagination">Activity Pagination with User which contains(user details and Pagination information.</param>
        public delegate void GetEngagedDataByActivityDataCallBack(Exception exp, Analytic2ActivityPagination analytic2ActivityPagination, Message m);

        /// <summary>
        /// On GetEngagedDataByActivityAsync complete send response to view.
        /// </summary>
        public static event GetEngagedDataByActivityDataCallBack OnGetEngagedDataByActivityResponse;


        /// <summary>
        /// Method to handle response for GetEngagedDataByActivityAsync.
        /// </summary>
        /// <param name="responseData">Server Response.</param>
        public void GetEngagedDataByActivityResponse(JToken responseData)
        {
            try
            {
                // Same empty-reply rule as the other handlers: subscribers get the exception and
                // null data through the catch.
                if (responseData == null || string.IsNullOrEmpty(responseData.ToString()))
                    throw new ServerResponseNullOrEmptyException("Server has returned either NULL or EMPTY");


                // The error in slot 0 is passed on to subscribers, and the page in slot 1 is still
                // read.
                Exception exp = null;
                if (responseData[0] != null && !string.IsNullOrEmpty(responseData[0].ToString()))
                {
                    Utility.HandleException(responseData);
                    exp = responseData[0].ToObject<Exception>();
                }

                Analytic2ActivityPagination analytic2ActivityPagination = null;
                // The pagination object from slot 1 is passed on as is, without local storage.
                if (responseData.Count() > 0 && responseData[1] != null && !string.IsNullOrEmpty(responseData[1].ToString()))
                    analytic2ActivityPagination = responseData[1].ToObject<Analytic2ActivityPagination>();


                // Both the error and the page reach subscribers, so a page can arrive together
                // with an error.
                if (OnGetEngagedDataByActivityResponse != null)
                    OnGetEngagedDataByActivityResponse(exp, analytic2ActivityPagination, null);
            }
            catch (Exception exp)
            {
                if (OnGetEngagedDataByActivityResponse != null)
                    OnGetEngagedDataByActivityResponse(exp, null, null);
                BlackBox.LogError("PRIORITY-0: ASYNC CALL RESPONSE", "GetEngagedDataByActivityResponse", exp);
            }
        }

        /// <summary>
        /// Delegate to handel callback for GetPersonByIdAsync
        /// </summary>
        /// <param name="exp">Exception, If any</param>
        /// <param name="user">ISC user object</param>
        public delegate void GetPersonByIdDataCallBack(Exception exp, ISCUser user, Message m);

        /// <summary>
        /// On GetPersonByIdAsync complete send response to view.
        /// </summary>
        public static event GetPersonByIdDataCallBack OnGetPersonByIdResponse;


        /// <summary>
        /// Method to handle response for GetPersonByIdAsync
        /// </summary>
        /// <param name="responseData">Server Response.</param>
        public void GetPersonByIdResponse(JToken responseData)
        {
            try
            {
                // A missing reply ends in the catch with a null user.
                if (responseData == null || string.IsNullOrEmpty(responseData.ToString()))
                    throw new ServerResponseNullOrEmptyException("Server has returned either NULL or EMPTY");


                Exception exp = null;
                if (responseData[0] != null && !string.IsNullOrEmpty(responseData[0].ToString()))
                {
                    Utility.HandleException(responseData);
                    exp = responseData[0].ToObject<Exception>();
                }

                ISCUser user = null;
                // The user is read from slot 1 and is not stored locally.
                if (responseData.Count() > 0 && responseData[1] != null && !string.IsNullOrEmpty(responseData[1].ToString()))
                    user = responseData[1].ToObject<ISCUser>();


                // Subscribers get the user and any server error together.
                if (OnGetPersonByIdResponse != null)
                    OnGetPersonByIdResponse(exp, user, null);
            }
            catch (Exception exp)
            {
                if (OnGetPersonByIdResponse != null)
                    OnGetPersonByIdResponse(exp, null, null);
                BlackBox.LogError("PRIORITY-0: ASYNC CALL RESPONSE", "GetPersonByIdResponse", exp);
            }
        }

        /// <summary>
        /// Delegate to handel callback for CreateOrUpdatePersonAsync
        /// </summary>
        /// <param name="exp">Exception, If any</param>
        /// <param name="user">ISC user object</param>
        public delegate void CreateOrUpdatePersonCallBack(Exception exp, ISCUser user, Message m);

        /// <summary>
        /// On CreateOrUpdatePersonAsync complete send response to view.
        /// </summary>
        public static event CreateOrUpdatePersonCallBack OnCreateOrUpdatePersonResponse;


        /// <summary>
        /// Method to handle response for CreateOrUpdatePersonAsync
        /// </summary>
        /// <param name="responseData">Server Response.</param>
        public void CreateOrUpdatePersonResponse(JToken responseData)
        {
            try
            {
                // A missing reply ends in the catch with a null user.
                if (responseData == null || string.IsNullOrEmpty(responseData.ToString()))
                    throw new ServerResponseNullOrEmptyException("Server has returned either NULL or EMPTY.");


                Exception exp = null;
                if (responseData[0] != null && !string.IsNullOrEmpty(responseData[0].ToString()))
                {
                    Utility.HandleException(responseData);
                    exp = responseData[0].ToObject<Exception>();
                }

                ISCUser user = null;
                // The returned user comes from slot 1 and is not written to preferences here,
                // unlike in LoginResponse.
                if (responseData.Count() > 0 && responseData[1] != null && !string.IsNullOrEmpty(responseData[1].ToString()))
                    user = responseData[1].ToObject<ISCUser>();


                if (OnCreateOrUpdatePersonResponse != null)
                    OnCreateOrUpdatePersonResponse(exp, user, null);
            }
            catch (Exception exp)
            {
                if (OnCreateOrUpdatePersonResponse != null)
                    OnCreateOrUpdatePersonResponse(exp, null, null);
                BlackBox.LogError("PRIORITY-0: ASYNC CALL RESPONSE", "CreateOrUpdatePersonResponse", exp);
            }
        }

        /// <summary>
        /// Delegate to handel callback for GetRewardsDataAsync
        /// </summary>
        /// <param name="exp">Exception, If any</param>
        /// <param name="data">Rewards data</param>
        public delegate void GetRewardsDataCallBack(Exception exp, RewardsHelper data, Message m);

        /// <summary>
        /// On GetRewardsDataAsync complete send response to view.
        /// </summary>
        public static event GetRewardsDataCallBack OnGetRewardsDataResponse;


        /// <summary>
        /// Method to handle response for GetRewardsDataAsync
        /// </summary>
        /// <param name="responseData">Server Response.</param>
        public void GetRewardsDataResponse(JToken responseData)
        {
            try
            {
                if (responseData == null || string.IsNullOrEmpty(responseData.ToString()))
                    throw new ServerResponseNullOrEmptyException("Server has returned either NULL or EMPTY.");


                // A server error is both handed to Utility.HandleException and forwarded to
                // subscribers.
                Exception exp = null;
                if (responseData[0] != null && !string.IsNullOrEmpty(responseData[0].ToString()))
                {
                    Utility.HandleException(responseData);
                    exp = responseData[0].ToObject<Exception>();
                }

                RewardsHelper h = null;
                // The rewards data stays null when slot 1 is missing or empty, and subscribers
                // then get null with any error.
                if (responseData.Count() > 0 && responseData[1] != null && !string.IsNullOrEmpty(responseData[1].ToString()))
                    h = responseData[1].ToObject<RewardsHelper>();


                // The rewards data is passed on without local storage.
                if (OnGetRewardsDataResponse != null)
                    OnGetRewardsDataResponse(exp, h, null);
            }
            catch (Exception exp)
            {
                if (OnGetRewardsDataResponse != null)
                    OnGetRewardsDataResponse(exp, null, null);
                BlackBox.LogError("PRIORITY-0: ASYNC CALL RESPONSE", "GetRewardsDataResponse", exp);
            }
        }

        /// <summary>
        /// Delegate to handel callback for GetGroupLeaderBoardAsync
        /// </summary>
        /// <param name="exp">Exception, If any</param>
        /// <param name="leaderBoardList">leaderBoardList object</param>
        public delegate void GetGroupLeaderBoardCallBack(Exception exp, List<ISCUser> leaderBoardList, Message m);

        /// <summary>
        /// On GetGroupLeaderBoardAsync complete send response to view.
        /// </summary>
        public static event GetGroupLeaderBoardCallBack OnGetGroupLeaderBoardResponse;


        /// <summary>
        /// Method to handle response for GetGroupLeaderBoardAsync
        /// </summary>
        /// <param name="responseData">Server Response.</param>
        public void GetGroupLeaderBoardResponse(JToken responseData)
        {
            try
            {
                if (responseData == null || string.IsNullOrEmpty(responseData.ToString()))
                    throw new ServerResponseNullOrEmptyException("Server has returned either NULL or EMPTY.");


                Exception exp = null;
                if (responseData[0] != null && !string.IsNullOrEmpty(responseData[0].ToString()))
                {
                    Utility.HandleException(responseData);
                    exp = responseData[0].ToObject<Exception>();
                }

                List<ISCUser> user = null;
                // Slot 1 is read as a list of users for the leaderboard; an absent slot leaves the
                // list null.
                if (responseData.Count() > 0 && responseData[1] != null && !string.IsNullOrEmpty(responseData[1].ToString()))
                    user = responseData[1].ToObject<List<ISCUser>>();


                // The list is passed on without local storage.
                if (OnGetGroupLeaderBoardResponse != null)
                    OnGetGroupLeaderBoardResponse(exp, user, null);
            }
            catch (Exception exp)
            {
                if (OnGetGroupLeaderBoardResponse != null)
                    OnGetGroupLeaderBoardResponse(exp, null, null);
                BlackBox.LogError("PRIORITY-0: ASYNC CALL RESPONSE", "GetGroupLeaderBoardResponse", exp);
            }
        }

        /// <summary>
        /// Delegate to handle vote callback
        /// </summary>
        /// <param name="exp">Exception, If any</param>
        /// <param name="activityId">Voted activity id</param>
        /// <param name="dictVotes">Votes per question</param>
        public delegate void LetMeVoteCallBack(Exception exp, string activityId, Dictionary<string, string[]> dictVotes,Message m);

        /// <summary>
        /// On LetMeVote complete send response to view.
        /// </summary>
        public static event LetMeVoteCallBack OnLetMeVoteResponse;

        /// <summary>
        /// Method to handle response of LetMeVoteAsync.
        /// </summary>
        /// <param name="responseData">Server response.</param>
        public void LetMeVoteResponse(JToken responseData)
        {
            try
            {
                if (responseData == null || string.IsNullOrEmpty(responseData.ToString()))
                    throw new ServerResponseNullOrEmptyException("Server has returned either NULL or EMPTY.");


                // Same error handling as the other handlers: logged through
                // Utility.HandleException, then forwarded.
                Exception exp = null;
                if (responseData[0] != null && !string.IsNullOrEmpty(responseData[0].ToString()))
                {
                    Utility.HandleException(responseData);
                    exp = responseData[0].ToObject<Exception>();
                }

                // The activity id defaults to an empty string when it is absent, but the catch
                // below passes null instead.
                string activityId = string.Empty;
                if (responseData.Count() > 0 && responseData[1] != null && !string.IsNullOrEmpty(responseData[1].ToString()))
                    activityId = responseData[1].ToObject<string>();

                Dictionary<string, string[]> votes = null;
                // Slot 2 maps each question id to the chosen option ids, the same shape the
                // request sent.
                if (responseData.Count() > 0 && responseData[2] != null && !string.IsNullOrEmpty(responseData[2].ToString()))
                    votes = responseData[2].ToObject<Dictionary<string, string[]>>();

                // Subscribers get the echoed activity and votes, and can apply them locally.
                if (OnLetMeVoteResponse != null)
                    OnLetMeVoteResponse(exp, activityId, votes,null);
            }
            catch (Exception exp)
            {
                // On failure every argument except the exception is null.
                if (OnLetMeVoteResponse != null)
                    OnLetMeVoteResponse(exp, null, null,null);
                BlackBox.LogError("PRIORITY-0: ASYNC CALL RESPONSE", "LetMeVoteResponse", exp);
            }
        }

        /// <summary>
        /// Delegate to handle callback of DeleteDataByActivityAsync.
        /// </summary>
        /// <param name="exp">Exception, If any</param>
        /// <param name="activityId">activity id to update in the local db.</param>
        public delegate void DeleteDataByActivityCallBack(Exception exp, string activityId, bool? status);

        /// <summary>
        /// On DeleteDataByActivityCallBack complete send response to view
        /// </summary>
        public static event DeleteDataByActivityCallBack OnDeleteDataByActivityResponse;

        /// <summary>
        /// method to handle response of DeleteDataByActivityAsync and sends response to registered view. 
        /// </summary>
        /// <param name="responseData"></param>
        public void DeleteDataByActivityResponse(JToken responseData)
        {
            try
            {
                if (responseData == null || string.IsNullOrEmpty(responseData.ToString()))
                    throw new ServerResponseNullOrEmptyException("Server has returned either NULL or EMPTY.");


                Exception exp = null;
                if (responseData[0] != null && !string.IsNullOrEmpty(responseData[0].ToString()))
                {
                    Utility.HandleException(responseData);
                    exp = responseData[0].ToObject<Exception>();
                }

                // The activity id defaults to an empty string when slot 1 is absent.
                string activityId = string.Empty;
                if (responseData.Count() > 0 && responseData[1] != null && !string.IsNullOrEmpty(responseData[1].ToString()))
                    activityId = responseData[1].ToObject<string>();

                // The status argument is always null from this handler; the reply carries no
                // status.
                if (OnDeleteDataByActivityResponse != null)
                    OnDeleteDataByActivityResponse(exp, activityId, null);
            }
            catch (Exception exp)
            {
                if (OnDeleteDataByActivityResponse != null)
                    OnDeleteDataByActivityResponse(exp, null, null);
                BlackBox.LogError("PRIORITY-0: ASYNC CALL RESPONSE", "DeleteDataByActivityResponse", exp);
            }
        }

        /// <summary>
        /// Delegate to handle callback of StroeExceptionAsync.
        /// </summary>
        /// <param name="exp">Exception, If any</param>
        /// <param name="stored">Response tells if the request were processed or not </param>
        public delegate void StoreExceptionCallBack(Exception exp, bool stored, List<BlackBoxModel> bb);

        /// <summary>
        /// Raised with stored false and a null list both for send failures and for failed replies.
        /// </summary>
        public static event StoreExceptionCallBack OnStoreExceptionResponse;

        /// <summary>
        /// method to handle response of StoreExceptionAsync and sends response to registered view. 
        /// </summary>
        /// <param name="responseData"></param>
        public void StoreExceptionResponse(JToken responseData)
        {
            try
            {
                if (responseData == null || string.IsNullOrEmpty(responseData.ToString()))
                    throw new ServerResponseNullOrEmptyException("Server has returned either NULL or EMPTY.");


                Exception exp = null;
                if (responseData[0] != null && !string.IsNullOrEmpty(responseData[0].ToString()))
                {
                    Utility.HandleException(responseData);
                    exp = responseData[0].ToObject<Exception>();
                }

                // stored defaults to false, so a reply without slot 1 reads as not stored.
                bool stored = false;
                if (responseData.Count() > 0 && responseData[1] != null && !string.IsNullOrEmpty(responseData[1].ToString()))
                    stored = responseData[1].ToObject<bool>();

                // The list argument is always null here; subscribers learn only whether the server
                // stored the entries.
                if (OnStoreExceptionResponse != null)
                    OnStoreExceptionResponse(exp, stored, null);
            }
            catch (Exception exp)
            {
                if (OnStoreExceptionResponse != null)
                    OnStoreExceptionResponse(exp, false, null);
                BlackBox.LogError("PRIORITY-0: ASYNC CALL RESPONSE", "StoreExceptionResponse", exp);
            }
        }

        /// <summary>
        /// Delegate to hold events of GetWallDataAsync
        /// </summary>
        /// <param name="exp">Exception, if any.</param>
        /// <param name="walldatainfo">Response data from server.</param>

        public delegate void WallDataCallback(Exception exp, WallDataHelper walldatainfo, List<Project9Entities.Entities.Question> questions, List<OptionModel> options,Message m);

        /// <summary>
        /// OnWallDataComplete event can be used by any view to get notified of the GetWallDataAsync response.
        /// </summary>
        public static event WallDataCallback OnWallDataResponse;


        /// <summary>
        /// This handles GetWallDataAsync's response from server.
        /// </summary>
        /// <param name="responseData">Server response.</param>
        public void GetWallDataResponse(JToken responseData)
        {
            try
            {
                if (responseData == null || string.IsNullOrEmpty(responseData.ToString()))
                    throw new ServerResponseNullOrEmptyException("Server has returned either NULL or EMPTY.");


                // An error in slot 0 is forwarded, but the wall data in slot 1 is still processed
                // and saved.
                Exception exp = null;
                if (responseData[0] != null && !string.IsNullOrEmpty(responseData[0].ToString()))
                {
                    Utility.HandleException(responseData);
                    exp = responseData[0].ToObject<Exception>();
                }

                WallDataHelper walldatainfo = null;
                // All local writes below depend on this object; when it is null nothing is saved
                // and only the event is raised.
                if (responseData.Count() > 0 && responseData[1] != null && !string.IsNullOrEmpty(responseData[1].ToString()))
                    walldatainfo = responseData[1].ToObject<WallDataHelper>();


                #region Saving Wall And Other Related Data In The Local DataBase And Updating Local Information
                // These lists stay null unless the database calls below return them.
                List<Project9Entities.Entities.Question> lstQuestions = null;
                List<Project9Entities.Entities.OptionModel> lstOptions = null;


                // Preferences and database rows are updated only when wall data was parsed.
                if (walldatainfo != null)
                {
                    // Each reference list is saved as a JSON preference only when it is non-empty,
                    // so an empty list keeps the previous copy.
                    if (walldatainfo.LevelsData != null && walldatainfo.LevelsData.Count > 0)
                        Utility.SetUserPreferences("LevelsData", JsonConvert.SerializeObject(walldatainfo.LevelsData));
                    if (walldatainfo.PeopleCategory != null && walldatainfo.PeopleCategory.Count > 0)
                        Utility.SetUserPreferences("PeopleCategory", JsonConvert.SerializeObject(walldatainfo.PeopleCategory));

                    if (walldatainfo.BlogCategories != null && walldatainfo.BlogCategories.Count > 0)
                        Utility.SetUserPreferences("BlogCategories", JsonConvert.SerializeObject(walldatainfo.BlogCategories));

                    //Update or Insert Analytics
                    if (walldatainfo.Analytics != null && walldatainfo.Analytics.Count > 0)
                    {
                        // All with a lambda that always returns true visits every element; it is
                        // used as a loop and its result is ignored.
                        walldatainfo.Analytics.All(m =>
                        {
                            if (walldatainfo.Activity2Person != null && walldatainfo.Activity2Person.Count > 0)
                            {
                                // For Like or UnLike analytics, compared case-insensitively, every
                                // activity with that ActivityId gets F4 set to the type's name.
                                // When several analytics target one activity, the last one in the
                                // list decides.
                                walldatainfo.Activity2Person.Where(a => a.Id.Equals(m.ActivityId) && (m.AnalyticType.ToLower() == Analytic2ActionType.Like.ToString().ToLower() || m.AnalyticType.ToLower() == Analytic2ActionType.UnLike.ToString().ToLower())).All(aa =>
                                {
                                    aa.F4 = m.AnalyticType.ToLower() == Analytic2ActionType.Like.ToString().ToLower() ? Analytic2ActionType.Like.ToString() : Analytic2ActionType.UnLike.ToString();
                                    return true;
                                });
                            }
                            if (walldatainfo.Options != null && walldatainfo.Options.Count > 0)
                            {
                                // For Vote analytics an option is marked when its Id text appears
                                // anywhere in Data1. For example, Data1 "id1,id2" marks both the
                                // id1 and the id2 options.
                                walldatainfo.Options.Where(o => m.AnalyticType.ToLower() == Analytic2ActionType.Vote.ToString().ToLower()
                                    && !string.IsNullOrEmpty(m.Data1) && m.Data1.Contains(o.Id.ToString())).All(sa =>
                                    {
                                        // A marked option gets F5 set to "voted".
                                        sa.F5 = "voted";
                                        sa.F8 = m.CreatedDateTime.ToString(); //To better understand the sorting
                                        return true;
                                    });
                            }

                            return true;
                        });
                    }

                    //Update or Insert Articles
                    if (walldatainfo.Articles != null && walldatainfo.Articles.Count > 0)
                    {
                        // Each article's DetailedData is copied into F10 of the activities with
                        // its ActivityId, the same step the news and benefit handlers take for a
                        // single article.
                        walldatainfo.Articles.All(m =>
                        {
                            if (walldatainfo.Activity2Person != null && walldatainfo.Activity2Person.Count > 0)
                            {
                                walldatainfo.Activity2Person.Where(a => a.Id.Equals(m.ActivityId)).All(aa =>
                                {
                                    aa.F10 = m.DetailedData;
                                    return true;
                                });
                            }
                            return true;
                        });
                    }

                    // Local favourite and important entries are read before the incoming
                    // activities replace the stored ones, so their values are applied again to the
                    // new rows.
                    var importants = SQLiteDB.Instance.GetFavouritesAndImp();
                    //Update favourites
                    if (walldatainfo.Activity2Person != null && importants != null && importants.Count > 0)
                    {
                        importants.All(m =>
                        {
                            walldatainfo.Activity2Person.Where(a => a.Id.Equals(m.ActivityId)).All(aa =>
                                 {
                                     // Each matching entry sets F9, F11 and F3 together, and
                                     // clears those that do not match its Type. For example, an
                                     // IMAGE entry sets F3 to its Url and empties F9 and F11. When
                                     // several entries share an activity, the last one decides all
                                     // three.
                                     aa.F9 = m.Type.ToLower() == LandingPageContentTypes.FAVOURITES.ToString().ToLower() ? LandingPageContentTypes.FAVOURITES.ToString().ToLower() : string.Empty;
                                     aa.F11 = m.Type.ToLower() == LandingPageContentTypes.IMPORTANT.ToString().ToLower() ? LandingPageContentTypes.IMPORTANT.ToString() : string.Empty;
                                     aa.F3 = m.Type.ToLower() == ChatContentType.IMAGE.ToString().ToLower() || m.Type.ToLower() == ChatContentType.AUDIO.ToString().ToLower() ? m.Url : string.Empty;
                                     return true;
                                 });
                            return true;
                        });
                    }
                    // The writes run in this order: activities, aggregate analytics, questions,
                    // options, messages and articles. The question and option calls return the
                    // lists that are handed to subscribers.
                    SQLiteDB.Instance.DeleteAndInsertActivity2PersonClient(walldatainfo.Activity2Person);
                    SQLiteDB.Instance.UpdateActivitiesWithAnalyticsData(walldatainfo.AggAnalytic2Activity);
                    lstQuestions = SQLiteDB.Instance.UpdateAndInsertQuestions(walldatainfo.Questions);
                    lstOptions = SQLiteDB.Instance.UpdateAndInsertOptions(walldatainfo.Options);
                    SQLiteDB.Instance.DeleteAndInsertMessages(walldatainfo.Messages);
                    SQLiteDB.Instance.DeleteAndInsertArticles(walldatainfo.Articles);

                    // Both sync times are written only after every database write above has
                    // finished; a failure above leaves the previous values in place.
                    Utility.SetUserPreferences("LastSyncDatetime", Utility.GetStringFormatFromDate());
                    Utility.SetUserPreferences("LastSyncServerDatetime", walldatainfo.LastSyncDateTime);
                }
                #endregion

                // The server error and the parsed data are raised together, so walldatainfo can be
                // non-null even when exp is set.
                if (OnWallDataResponse != null)
                    OnWallDataResponse(exp, walldatainfo, lstQuestions, lstOptions,null);
            }
            catch (Exception exp)
            {
                // On failure the wall data, questions and options are all null.
                if (OnWallDataResponse != null)
                    OnWallDataResponse(exp, null, null, null,null);
                BlackBox.LogError("PRIORITY-0: ASYNC CALL RESPONSE", "GetWallDataResponse", exp);
            }
        }

        /// <summary>
        /// Delegate to hold events of GetMyGroupsHierarchyAsync
        /// </summary>
        /// <param name="exp">Exception, if any.</param>
        /// <param name="groups">Response data from server.</param>

        public delegate void GroupsDataCallBack(Exception exp, GroupPaginationHelperModel groups,List<string> mi);

        /// <summary>
        /// OnGroupsDataComplete event can be used by any view to get notified of the GetMyGroupsHierarchyAsync response.
        /// </summary>
        public static event GroupsDataCallBack OnGroupsDataResponse;

        /// <summary>
        /// Method to handle response of GetMyGroupsHierarchyAsync
        /// </summary>
        /// <param name="responseData">Server response.</param>
        public void GetMyGroupsHierarchyResponse(JToken responseData)
        {
            try
            {
                if (responseData == null || string.IsNullOrEmpty(responseData.ToString()))
                    throw new ServerResponseNullOrEmptyException("Server has returned either NULL or EMPTY.");


                Exception exp = null;
                if (responseData[0] != null && !string.IsNullOrEmpty(responseData[0].ToString()))
                {
                    Utility.HandleException(responseData);
                    exp = responseData[0].ToObject<Exception>();
                }

                // Slot 1 holds one page of groups together with the server's total count and sync
                // time.
                GroupPaginationHelperModel grpPaginationModel = null;
                if (responseData.Count() > 0 && responseData[1] != null && !string.IsNullOrEmpty(responseData[1].ToString()))
                    grpPaginationModel = responseData[1].ToObject<GroupPaginationHelperModel>();

                // Pages with no groups skip the counting and only refresh the local sync time.
                if (grpPaginationModel != null && grpPaginationModel.Groups != null && grpPaginationModel.Groups.Count > 0)
                {
                    // Until a server sync time has been stored, every page is inserted plainly;
                    // after that, pages go through InsertOrUpdateGroups.
                    if (string.IsNullOrEmpty(TokenManager.GetToken(Constants.GroupsLastSyncServerDateTime)))
                        SQLiteDB.Instance.InsertGroups(grpPaginationModel.Groups);
                    else
                        SQLiteDB.Instance.InsertOrUpdateGroups(grpPaginationModel.Groups);

                    // The running number of groups received so far is kept under the key "0".
                    int savedGroupCount = TokenManager.GetValue("0");

                    // Each branch of this condition comes down to whether TotalResultsCount
                    // differs from the running count plus this page, so the sync counts as
                    // complete exactly when they are equal. Example: a total of 120 with pages of
                    // 50, 50 and 20 stores 50, then 100, and on the third page 120 matches and the
                    // sync times are saved.
                    if ((string.IsNullOrEmpty(TokenManager.GetToken(Constants.GroupsLastSyncServerDateTime)) && (grpPaginationModel.TotalResultsCount != (savedGroupCount + grpPaginationModel.Groups.Count)))
                        || (!string.IsNullOrEmpty(TokenManager.GetToken(Constants.GroupsLastSyncServerDateTime))
                        && (grpPaginationModel.TotalResultsCount != (savedGroupCount + grpPaginationModel.Groups.Count)))
                        || (grpPaginationModel.TotalResultsCount != (savedGroupCount + grpPaginationModel.Groups.Count)))
                    {
                        // More pages remain, so only the running count advances and the sync times
                        // are left unchanged.
                        TokenManager.SetToken((savedGroupCount + grpPaginationModel.Groups.Count), "0");
                    }
                    else
                    {
                        // Last page: the server's sync time is stored under
                        // GroupsLastSyncServerDateTime, which switches later pages to
                        // InsertOrUpdateGroups. The count still advances, for example to 120.
                        TokenManager.SetToken(grpPaginationModel.LastSyncDateTime, Constants.GroupsLastSyncServerDateTime);
                        TokenManager.SetToken(Utility.GetStringFormatFromDate(), "GroupsLastSyncDateTime");
                        TokenManager.SetToken((savedGroupCount + grpPaginationModel.Groups.Count), "0");
                    }
                }
                else
                    TokenManager.SetToken(Utility.GetStringFormatFromDate(), "GroupsLastSyncDateTime");

                // The last-tries entry is cleared after every reply that gets this far, whatever
                // the page outcome.
                TokenManager.SetToken(string.Empty, "GroupsLastTriesDateTime");

                // Subscribers get the page as received; the third argument is always null here.
                if (OnGroupsDataResponse != null)
                    OnGroupsDataResponse(exp, grpPaginationModel, null);
            }
            catch (Exception exp)
            {
                if (OnGroupsDataResponse != null)
                    OnGroupsDataResponse(exp, null,null);
                BlackBox.LogError("PRIORITY-0: ASYNC CALL RESPONSE", "GetMyGroupsHierarchyResponse", exp);
            }
        }


        /// <summary>
        /// Delegate to hold events of GetAllChatsSyncdataAsync
        /// </summary>
        /// <param name="exp">Exception, if any.</param>
        /// <param name="chats">Response data from server.</param>
        public delegate void ChatDataCallBack(Exception exp, List<Chat2Person> chats,Message m);

        /// <summary>
        /// On GetAllChatsSyncdataAsync complete send response to view
        /// </summary>
        public static event ChatDataCallBack OnChatDataResponse;

        /// <summary>
        /// Method to handle response of GetAllChatsSyncdataAsync
        /// </summary>
        /// <param name="responseData">Server response.</param>
        public void GetAllChatsSyncdataResponse(JToken responseData)
        {
            try
            {
                if (responseData == null || string.IsNullOrEmpty(responseData.ToString()))
                    throw new ServerResponseNullOrEmptyException("Server has returned either NULL or EMPTY.");


                Exception exp = null;
                if (responseData[0] != null && !string.IsNullOrEmpty(responseData[0].ToString()))
                {
                    Utility.HandleException(responseData);
                    exp = responseData[0].ToObject<Exception>();
                }

                // Slot 1 holds the chat list together with the server's sync time.
                ChatSyncHelperModel chatSyncHelper = null;
                if (responseData.Count() > 0 && responseData[1] != null && !string.IsNullOrEmpty(responseData[1].ToString()))
                    chatSyncHelper = responseData[1].ToObject<ChatSyncHelperModel>();

                List<Chat2Person> insertedChats = null;
                // Database work and acknowledgements happen only when chats came back.
                if (chatSyncHelper != null && chatSyncHelper.chatData != null && chatSyncHelper.chatData.Count > 0)
                {
                    // Only the chats the database reports as inserted are acknowledged, with
                    // status 2, through Utility.MainConnection.
                    insertedChats = SQLiteDB.Instance.InsertAllChat2Person(chatSyncHelper.chatData);
                    if (insertedChats != null && insertedChats.Count > 0)
                        Utility.MainConnection.SendAcknowledgementOfChatAsync(insertedChats.Select(m => m.Id).ToList(), 2);
                }

                // Both chat sync times are written whenever the sync object was parsed, even when
                // it held no chats.
                Utility.SetUserPreferences("LastChatSyncDatetime", chatSyncHelper.LastSyncDateTime);
                Utility.SetUserPreferences("LastChatLocalSyncDatetime", DateTime.Now.ToString());
                // Subscribers receive the inserted chats, not the full server list.
                if (OnChatDataResponse != null)
                    OnChatDataResponse(exp, insertedChats,null);
            }
            catch (Exception exp)
            {
                if (OnChatDataResponse != null)
                    OnChatDataResponse(exp, null,null);
                BlackBox.LogError("PRIORITY-0: ASYNC CALL RESPONSE", "GetAllChatsSyncdataResponse", exp);
            }
        }

        /// <summary>
        /// Delegate to hold events of GetMembersDataAsync
        /// </summary>
        /// <param name="exp">Exception, if any.</param>
        /// <param name="groups">Response data from server.</param>
        public delegate void MembersDataCallBack(Exception exp, ChatMemberPagination groups,Message m);

        /// <summary>
        /// OnMembersDataComplete event can be used by any view to get notified of the GetAllChatMembersDataAsync response.
        /// </summary>
        public static event MembersDataCallBack OnMembersDataResponse;

        /// <summary>
        /// Method to handle response of GetAllChatMembersDataAsync
        /// </summary>
        /// <param name="responseData">Server response.</param>
        public void GetMembersDataResponse(JToken responseData)
        {
            try
            {
                if (responseData == null || string.IsNullOrEmpty(responseData.ToString()))
                    throw new ServerResponseNullOrEmptyException("Server has returned either NULL or EMPTY.");


                Exception exp = null;
                if (responseData[0] != null && !string.IsNullOrEmpty(responseData[0].ToString()))
                {
                    Utility.HandleException(responseData);
                    exp = responseData[0].ToObject<Exception>();
                }

                // Slot 1 holds one page of chat members, following the same paging scheme as the
                // groups reply.
                ChatMemberPagination grpPaginationModel = null;
                if (responseData.Count() > 0 && responseData[1] != null && !string.IsNullOrEmpty(responseData[1].ToString()))
                    grpPaginationModel = responseData[1].ToObject<ChatMemberPagination>();

                if (grpPaginationModel != null && grpPaginationModel.Members != null && grpPaginationModel.Members.Count > 0)
                {
                    // Until a members server sync time has been stored, pages are inserted
                    // plainly; after that, they are inserted or updated.
                    if (string.IsNullOrEmpty(TokenManager.GetToken(Constants.MembersLastSyncServerDateTime)))
                        SQLiteDB.Instance.InsertMembersData(grpPaginationModel.Members);
                    else
                        SQLiteDB.Instance.InsertOrUpdateMembersData(grpPaginationModel.Members);

                    // The running member count is kept under "MembersPaginCount".
                    int savedGroupCount = TokenManager.GetValue("MembersPaginCount");
                    // As with groups, the outcome depends only on whether TotalResultsCount equals
                    // the running count plus this page. Example: a total of 30 with pages of 25
                    // and 5 stores 25, then completes at 30.
                    if ((string.IsNullOrEmpty(TokenManager.GetToken(Constants.MembersLastSyncServerDateTime)) && (grpPaginationModel.TotalResultsCount != (savedGroupCount + grpPaginationModel.Members.Count)))
                        || (!string.IsNullOrEmpty(TokenManager.GetToken(Constants.MembersLastSyncServerDateTime))
                        && (grpPaginationModel.TotalResultsCount != (savedGroupCount + grpPaginationModel.Members.Count)))
                        || (grpPaginationModel.TotalResultsCount != (savedGroupCount + grpPaginationModel.Members.Count)))
                    {
                        // More pages remain, so only the count advances.
                        TokenManager.SetToken((savedGroupCount + grpPaginationModel.Members.Count), "MembersPaginCount");
                    }
                    else
                    {
                        // Last page: the server's sync time is stored, and later pages go through
                        // InsertOrUpdateMembersData.
                        TokenManager.SetToken(grpPaginationModel.LastSyncDateTime, Constants.MembersLastSyncServerDateTime);
                        TokenManager.SetToken(Utility.GetStringFormatFromDate(), "MembersLastSyncDateTime");

                        TokenManager.SetToken((savedGroupCount + grpPaginationModel.Members.Count), "MembersPaginCount");
                    }
                }
                else
                    TokenManager.SetToken(Utility.GetStringFormatFromDate(), "MembersLastSyncDateTime");

                // The members last-tries entry is cleared after every reply that gets this far.
                TokenManager.SetToken(string.Empty, "MembersLastTriesDateTime");

                if (OnMembersDataResponse != null)
                    OnMembersDataResponse(exp, grpPaginationModel, null);
            }
            catch (Exception exp)
            {
                if (OnMembersDataResponse != null)
                    OnMembersDataResponse(exp, null, null);
                BlackBox.LogError("PRIORITY-0: ASYNC CALL RESPONSE", "GetMembersDataResponse", exp);
            }
        }

        /// <summary>
        /// Delegate to hold events of SendMessageAsync.
        /// </summary>
        /// <param name="exp">Exception, if any.</param>
        /// <param name="tempMessageId">Temporary or Local chat message unique id.</param>
        /// <param name="chat">Original server chat.</param>
        public delegate void SendChatMessageDataCallBack(Exception exp, string tempMessageId, Chat2Person chat, Message m);

        /// <summary>
        /// OnSendChatMessageDataComplete event can be used by any view to get notified of the SendMessageAsync response.
        /// </summary>
        public static event SendChatMessageDataCallBack OnSendChatMessageDataResponse;

        /// <summary>
        /// Method to handle response of SendMessageAsync.
        /// </summary>
        /// <param name="responseData">Server response.</param>
        public void SendChatMessageDataResponse(JToken responseData)
        {
            try
            {
                if (responseData == null || string.IsNullOrEmpty(responseData.ToString()))
                    throw new ServerResponseNullOrEmptyException("Server has returned either NULL or EMPTY.");


                Exception exp = null;
                if (responseData[0] != null && !string.IsNullOrEmpty(responseData[0].ToString()))
                {
                    Utility.HandleException(responseData);
                    exp = responseData[0].ToObject<Exception>();
                }

                // Slot 1 is the id the chat had before sending.
                string tempMessageId = null;
                if (responseData.Count() > 0 && responseData[1] != null && !string.IsNullOrEmpty(responseData[1].ToString()))
                    tempMessageId = responseData[1].ToObject<string>();

                Chat2Person chat = null;
                // Slot 2 is the chat as the server returned it; it is passed on without local
                // storage.
                if (responseData.Count() > 1 && responseData[2] != null && !string.IsNullOrEmpty(responseData[2].ToString()))
                    chat = responseData[2].ToObject<Chat2Person>();



                // Subscribers get the temporary id and the server chat together.
                if (OnSendChatMessageDataResponse != null)
                    OnSendChatMessageDataResponse(exp, tempMessageId, chat,null);
            }
            catch (Exception exp)
            {
                if (OnSendChatMessageDataResponse != null)
                    OnSendChatMessageDataResponse(exp, null, null,null);
                BlackBox.LogError("PRIORITY-0: ASYNC CALL RESPONSE", "SendChatMessageDataResponse", exp);
            }
        }

        /// <summary>
        /// Delegate to hold events of ReceiveMessage.
        /// </summary>
        /// <param name="exp">Exception, if any.</param>
        /// <param name="chat">Original server chat.</param>
        public delegate void ReceiveMessageDataCallBack(Exception exp, Chat2Person chat, int? dummy);

        /// <summary>
        /// OnReceiveMessageDataComplete event can be used by any view to get notified of the ReceiveMessage response.
        /// </summary>
        public static event ReceiveMessageDataCallBack OnReceiveMessageDataResponse;

        /// <summary>
        /// Method to handle response of ReceiveMessage.
        /// </summary>
        /// <param name="responseData">Server response.</param>
        public void ReceiveMessageDataResponse(JToken responseData)
        {
            try
            {
                if (responseData == null || string.IsNullOrEmpty(responseData.ToString()))
                    throw new ServerResponseNullOrEmptyException("Server has returned either NULL or EMPTY.");


                Chat2Person chat = null;
                // A pushed message carries the chat in slot 0 and has no error slot.
                if (responseData.Count() > 0 && responseData[0] != null && !string.IsNullOrEmpty(responseData[0].ToString()))
                {
                    chat = responseData[0].ToObject<Chat2Person>();
                    // A chat missing from slot 0 leaves chat null, and the dereference here and
                    // below ends in the catch.
                    Console.Out.WriteLine("chatmesssage : " + chat.Content);
                }

                // The delivery acknowledgement is sent first, in its own try, so a failed send is
                // handled by ExceptionHandler and the chat is still stored and announced.
                try { Utility.MainConnection.SendAcknowledgementOfChatAsync(new List<Guid>() { chat.Id }, 2); }
                catch (Exception er)
                {
                    ExceptionHandler.Instance.HandleException(er, null);
                }
                // The timestamp is converted to local time, and the status set to 2 with
                // FileStatus 0, before insertion, so the stored row and the event's chat match.
                chat.CreatedDateTime = chat.CreatedDateTime.ToLocalTime();
                chat.Status = 2;chat.FileStatus = 0;
                SQLiteDB.Instance.InsertChat2Person(chat);
                // Raised with a null exception on success.
                if (OnReceiveMessageDataResponse != null)
                    OnReceiveMessageDataResponse(null, chat, null);
            }
            catch (Exception exp)
            {
                if (OnReceiveMessageDataResponse != null)
                    OnReceiveMessageDataResponse(exp, null, null);
                BlackBox.LogError("PRIORITY-0: ASYNC CALL RESPONSE", "ReceiveMessageDataResponse", exp);
            }
        }

        /// <summary>
        /// Delegate to hold events of SendAcknowledgementOfChatAsync.
        /// </summary>
        /// <param name="exp">Exception, if any.</param>
        /// <param name="messageIds">Server persisted success messageIds update locally.</param>
        /// <param name="statusId">Updated message status which will be updated locally.</param>
        public delegate void SendAcknowledgementDataCallBack(Exception exp, List<Guid> messageIds, int statusId,Message m);

        /// <summary>
        /// OnSendAcknowledgementDataComplete event can be used by any view to get notified of the SendAcknowledgementOfChatAsync response.
        /// </summary>
        public static event SendAcknowledgementDataCallBack OnSendAcknowledgementDataResponse;

        /// <summary>
        /// Method to handle response of SendAcknowledgementOfChatAsync.
        /// </summary>
        /// <param name="responseData">Server response.</param>
        public void SendAcknowledgementDataResponse(JToken responseData)
        {
            try
            {
                if (responseData == null || string.IsNullOrEmpty(responseData.ToString()))
                    throw new ServerResponseNullOrEmptyException("Server has returned either NULL or EMPTY.");


                Exception exp = null;
                if (responseData[0] != null && !string.IsNullOrEmpty(responseData[0].ToString()))
                {
                    Utility.HandleException(responseData);
                    exp = responseData[0].ToObject<Exception>();
                }

                List<Guid> messageIds = null;
                // Slot 1 holds the message ids and slot 2 the status the server applied.
                if (responseData.Count() > 0 && responseData[1] != null && !string.IsNullOrEmpty(responseData[1].ToString()))
                    messageIds = responseData[1].ToObject<List<Guid>>();

                int statusId = 0;
                if (responseData.Count() > 1 && responseData[2] != null && !string.IsNullOrEmpty(responseData[2].ToString()))
                    statusId = responseData[2].ToObject<int>();

                // Local statuses are updated from the server's ids and status even when slot 0
                // held an error.
                SQLiteDB.Instance.UpdateChatMessageStatusById(messageIds, statusId);

                if (OnSendAcknowledgementDataResponse != null)
                    OnSendAcknowledgementDataResponse(exp, messageIds, statusId,null);
            }
            catch (Exception exp)
            {
                if (OnSendAcknowledgementDataResponse != null)
                    OnSendAcknowledgementDataResponse(exp, null, 0,null);
                BlackBox.LogError("PRIORITY-0: ASYNC CALL RESPONSE", "SendAcknowledgementDataResponse", exp);
            }
        }

        /// <summary>
        /// Delegate to hold events of ReceiveAcknowledgementDataCallBack.
        /// </summary>
        /// <param name="exp">Exception, if any.</param>
        /// <param name="messageIds">Success messageIds update locally.</param>
        /// <param name="status">Updated message status which will be updated locally.</param>
        public delegate void ReceiveAcknowledgementDataCallBack(Exception exp, List<Guid> messageIds, int status,Message m);

        /// <summary>
        /// OnReceiveAcknowledgementDataComplete event can be used by any view to get notified of the ReceiveAcknowledgementDataCallBack response.
        /// </summary>
        public static event ReceiveAcknowledgementDataCallBack OnReceiveAcknowledgementDataResponse;

        /// <summary>
        /// Method to handle response of ReceiveAcknowledgementDataCallBack.
        /// </summary>
        /// <param name="responseData">Server response.</param>
        public void ReceiveAcknowledgementDataResponse(JToken responseData)
        {
            try
            {
                if (responseData == null || string.IsNullOrEmpty(responseData.ToString()))
                    throw new ServerResponseNullOrEmptyException("Server has returned either NULL or EMPTY.");

                // The ids come from slot 0 and the status from slot 1. There is no error slot, so
                // the event's exception is null on success.
                List<Guid> messageIds = null;
                if (responseData.Count() > 0 && responseData[0] != null && !string.IsNullOrEmpty(responseData[0].ToString()))
                    messageIds = responseData[0].ToObject<List<Guid>>();

                int statusId = 0;
                if (responseData.Count() > 1 && responseData[1] != null && !string.IsNullOrEmpty(responseData[1].ToString()))
                    statusId = responseData[1].ToObject<int>();

                // The local chat rows take the status the other side acknowledged.
                SQLiteDB.Instance.UpdateChatMessageStatusById(messageIds, statusId);

                // The event fires after the database update, so subscribers read the new status.
                if (OnReceiveAcknowledgementDataResponse != null)
                    OnReceiveAcknowledgementDataResponse(null, messageIds, statusId,null);
            }
            catch (Exception exp)
            {
                if (OnReceiveAcknowledgementDataResponse != null)
                    OnReceiveAcknowledgementDataResponse(exp, null, 0,null);
                BlackBox.LogError("PRIORITY-0: ASYNC CALL RESPONSE", "ReceiveAcknowledgementDataResponse", exp);
            }
        }

        /// <summary>
        /// Delegate to handle CreateOrUpdateGalleryAsync callback.
        /// </summary>
        /// <param name="exp"></param>
        /// <param name="data"></param>
        public delegate void GalleryDataCallBack(Exception exp, Project9Entities.Helpers.ClientResponseHelper data,Message m);

        /// <summary>
        /// Like the other response events this one is static, so every subscriber hears replies
        /// arriving on any instance.
        /// </summary>
        public static event GalleryDataCallBack OnGalleryDataResponse;

        /// <summary>
        /// Method to handle response of CreateOrUpdateGalleryAsync.
        /// </summary>
        /// <param name="responseData">Server response.</param>
        public void CreateOrUpdateGalleryResponse(JToken responseData)
        {
            try
            {
                if (responseData == null || string.IsNullOrEmpty(responseData.ToString()))
                    throw new ServerResponseNullOrEmptyException("Server has returned either NULL or EMPTY.");


                Exception exp = null;
                if (responseData[0] != null && !string.IsNullOrEmpty(responseData[0].ToString()))
                {
                    Utility.HandleException(responseData);
                    exp = responseData[0].ToObject<Exception>();
                }

                Project9Entities.Helpers.ClientResponseHelper data = null;
                if (responseData.Count() > 0 && responseData[1] != null && !string.IsNullOrEmpty(responseData[1].ToString()))
                    data = responseData[1].ToObject<Project9Entities.Helpers.ClientResponseHelper>();

                // Only the activity is stored locally; subscribers get the whole result.
                if (data != null && data.Activity != null)
                {
                    SQLiteDB.Instance.InsertActivity2PersonClient(data.Activity);
                }

                if (OnGalleryDataResponse != null)
                    OnGalleryDataResponse(exp, data,null);
            }
            catch (Exception exp)
            {
                if (OnGalleryDataResponse != null)
                    OnGalleryDataResponse(exp, null,null);
                BlackBox.LogError("PRIORITY-0: ASYNC CALL RESPONSE", "CreateOrUpdateGalleryResponse", exp);
            }
        }

        /// <summary>
        /// Delegate to handle CreateOrUpdateNewsAsync callback.
        /// </summary>
        /// <param name="exp"></param>
        /// <param name="data"></param>
        public delegate void CreateOrUpdateNewsDataCallBack(Exception exp, Project9Entities.Helpers.ClientResponseHelper data,Message m);

        public static event CreateOrUpdateNewsDataCallBack OnCreateOrUpdateNewsDataResponse;

        /// <summary>
        /// Method to handle response of CreateOrUpdateNewsAsync.
        /// </summary>
        /// <param name="responseData">Server response.</param>
        public void CreateOrUpdateNewsResponse(JToken responseData)
        {
            try
            {
                if (responseData == null || string.IsNullOrEmpty(responseData.ToString()))
                    throw new ServerResponseNullOrEmptyException("Server has returned either NULL or EMPTY.");


                Exception exp = null;
                if (responseData[0] != null && !string.IsNullOrEmpty(responseData[0].ToString()))
                {
                    Utility.HandleException(responseData);
                    exp = responseData[0].ToObject<Exception>();
                }

                Project9Entities.Helpers.ClientResponseHelper data = null;
                if (responseData.Count() > 0 && responseData[1] != null && !string.IsNullOrEmpty(responseData[1].ToString()))
                    data = responseData[1].ToObject<Project9Entities.Helpers.ClientResponseHelper>();

                // Local storage happens only when the result holds an activity.
                if (data != null && data.Activity != null)
                {
                    // The article text is copied into the activity's F10 before both are stored,
                    // the same way wall data fills F10. The activity and the article are stored
                    // only together.
                    data.Activity.F10 = data.Article.DetailedData;
                    SQLiteDB.Instance.InsertActivity2PersonClient(data.Activity);
                    SQLiteDB.Instance.InsertArticle(data.Article);
                }

                if (OnCreateOrUpdateNewsDataResponse != null)
                    OnCreateOrUpdateNewsDataResponse(exp, data,null);
            }
            catch (Exception exp)
            {
                if (OnCreateOrUpdateNewsDataResponse != null)
                    OnCreateOrUpdateNewsDataResponse(exp, null,null);
                BlackBox.LogError("PRIORITY-0: ASYNC CALL RESPONSE", "CreateOrUpdateNewsResponse", exp);
            }
        }


        /// <summary>
        /// Delegate to handle CreateOrUpdateBenefitAsync callback.
        /// </summary>
        /// <param name="exp"></param>
        /// <param name="data"></param>
        public delegate void CreateOrUpdateBenefitDataCallBack(Exception exp, Project9Entities.Helpers.ClientResponseHelper data,Message m);

        public static event CreateOrUpdateBenefitDataCallBack OnCreateOrUpdateBenefitResponse;

        /// <summary>
        /// Method to handle response of CreateOrUpdateBenefitAsync.
        /// </summary>
        /// <param name="responseData">Server response.</param>
        public void CreateOrUpdateBenefitResponse(JToken responseData)
        {
            try
            {
                if (responseData == null || string.IsNullOrEmpty(responseData.ToString()))
                    throw new ServerResponseNullOrEmptyException("Server has returned either NULL or EMPTY.");


                Exception exp = null;
                if (responseData[0] != null && !string.IsNullOrEmpty(responseData[0].ToString()))
                {
                    Utility.HandleException(responseData);
                    exp = responseData[0].ToObject<Exception>();
                }

                Project9Entities.Helpers.ClientResponseHelper data = null;
                if (responseData.Count() > 0 && responseData[1] != null && !string.IsNullOrEmpty(responseData[1].ToString()))
                    data = responseData[1].ToObject<Project9Entities.Helpers.ClientResponseHelper>();

                // Local storage happens only when the result holds an activity.
                if (data != null && data.Activity != null)
                {
                    // As with news, F10 takes the article text, then the activity and the article
                    // are stored.
                    data.Activity.F10 = data.Article.DetailedData;
                    SQLiteDB.Instance.InsertActivity2PersonClient(data.Activity);
                    SQLiteDB.Instance.InsertArticle(data.Article);
                }

                if (OnCreateOrUpdateBenefitResponse != null)
                    OnCreateOrUpdateBenefitResponse(exp, data,null);
            }
            catch (Exception exp)
            {
                if (OnCreateOrUpdateBenefitResponse != null)
                    OnCreateOrUpdateBenefitResponse(exp, null,null);
                BlackBox.LogError("PRIORITY-0: ASYNC CALL RESPONSE", "CreateOrUpdateBenefitResponse", exp);
            }
        }

        /// <summary>
        /// Delegate to handle CreateOrUpdatePulseAsync callback.
        /// </summary>
        /// <param name="exp"></param>
        /// <param name="data"></param>
        public delegate void CreateOrUpdatePulseDataCallBack(Exception exp, Project9Entities.Helpers.ClientResponseHelper data,Message m);

        public static event CreateOrUpdatePulseDataCallBack OnCreateOrUpdatePulseResponse;

        /// <summary>
        /// Method to handle response of CreateOrUpdatePulseAsync.
        /// </summary>
        /// <param name="responseData">Server response.</param>
        public void CreateOrUpdatePulseResponse(JToken responseData)
        {
            try
            {
                if (responseData == null || string.IsNullOrEmpty(responseData.ToString()))
                    throw new ServerResponseNullOrEmptyException("Server has returned either NULL or EMPTY.");


                Exception exp = null;
                if (responseData[0] != null && !string.IsNullOrEmpty(responseData[0].ToString()))
                {
                    Utility.HandleException(responseData);
                    exp = responseData[0].ToObject<Exception>();
                }

                Project9Entities.Helpers.ClientResponseHelper data = null;
                if (responseData.Count() > 0 && responseData[1] != null && !string.IsNullOrEmpty(responseData[1].ToString()))
                    data = responseData[1].ToObject<Project9Entities.Helpers.ClientResponseHelper>();

                // Nothing is written locally for pulse replies; subscribers get the result as
                // received.
                if (OnCreateOrUpdatePulseResponse != null)
                    OnCreateOrUpdatePulseResponse(exp, data,null);
            }
            catch (Exception exp)
            {
                if (OnCreateOrUpdatePulseResponse != null)
                    OnCreateOrUpdatePulseResponse(exp, null,null);
                BlackBox.LogError("PRIORITY-0: ASYNC CALL RESPONSE", "CreateOrUpdatePulseResponse", exp);
            }
        }

        /// <summary>
        /// Delegate to handle CreateOrUpdateAnnouncementAsync callback.
        /// </summary>
        /// <param name="exp"></param>
        /// <param name="data"></param>
        public delegate void CreateOrUpdateAnnouncementDataCallBack(Exception exp, Project9Entities.Helpers.ClientResponseHelper data,Message m);

        public static event CreateOrUpdateAnnouncementDataCallBack OnCreateOrUpdateAnnouncementResponse;

        /// <summary>
        /// Method to handle response of CreateOrUpdateAnnouncementAsync.
        /// </summary>
        /// <param name="responseData">Server response.</param>
        public void CreateOrUpdateAnnouncementResponse(JToken responseData)
        {
            try
            {
                if (responseData == null || string.IsNullOrEmpty(responseData.ToString()))
                    throw new ServerResponseNullOrEmptyException("Server has returned either NULL or EMPTY.");


                Exception exp = null;
                if (responseData[0] != null && !string.IsNullOrEmpty(responseData[0].ToString()))
                {
                    Utility.HandleException(responseData);
                    exp = responseData[0].ToObject<Exception>();
                }

                Project9Entities.Helpers.ClientResponseHelper data = null;
                if (responseData.Count() > 0 && responseData[1] != null && !string.IsNullOrEmpty(responseData[1].ToString()))
                    data = responseData[1].ToObject<Project9Entities.Helpers.ClientResponseHelper>();

                // Nothing is written locally; subscribers get the result as received.
                if (OnCreateOrUpdateAnnouncementResponse != null)
                    OnCreateOrUpdateAnnouncementResponse(exp, data,null);
            }
            catch (Exception exp)
            {
                if (OnCreateOrUpdateAnnouncementResponse != null)
                    OnCreateOrUpdateAnnouncementResponse(exp, null,null);
                BlackBox.LogError("PRIORITY-0: ASYNC CALL RESPONSE", "CreateOrUpdateAnnouncementResponse", exp);
            }
        }

        /// <summary>
        /// Delegate to handle CreateOrUpdateQueryAsync callback.
        /// </summary>
        /// <param name="exp"></param>
        /// <param name="groupId"></param>
        /// <param name="data"></param>
        public delegate void CreateOrUpdateQueryDataCallBack(Exception exp, string groupId, Project9Entities.Helpers.ClientResponseHelper data,Message m);

        /// <summary>
        /// Raised with the group id from slot 1 and the stored result from slot 2.
        /// </summary>
        public static event CreateOrUpdateQueryDataCallBack OnCreateOrUpdateQueryResponse;

        /// <summary>
        /// Method to handle response of CreateOrUpdateQueryAsync.
        /// </summary>
        /// <param name="responseData">Server response.</param>
        public void CreateOrUpdateQueryResponse(JToken responseData)
        {
            try
            {
                if (responseData == null || string.IsNullOrEmpty(responseData.ToString()))
                    throw new ServerResponseNullOrEmptyException("Server has returned either NULL or EMPTY.");


                Exception exp = null;
                if (responseData[0] != null && !string.IsNullOrEmpty(responseData[0].ToString()))
                {
                    Utility.HandleException(responseData);
                    exp = responseData[0].ToObject<Exception>();
                }

                // This reply has three slots: the error, the group id and the result.
                string groupId = string.Empty;
                if (responseData.Count() > 0 && responseData[1] != null && !string.IsNullOrEmpty(responseData[1].ToString()))
                    groupId = responseData[1].ToObject<string>();

                Project9Entities.Helpers.ClientResponseHelper data = null;
                // The result is read from slot 2.
                if (responseData.Count() > 1 && responseData[2] != null && !string.IsNullOrEmpty(responseData[2].ToString()))
                    data = responseData[2].ToObject<Project9Entities.Helpers.ClientResponseHelper>();

                // When the result holds an activity, its Message is stored as a conversation, the
                // whole result is stored, and the conversation status is set to WaitingOnLeader,
                // in that order.
                if (data != null && data.Activity != null)
                {
                    //Save in local
                    SQLiteDB.Instance.InsertConversation(data.Message);
                    SQLiteDB.Instance.InsertActivity2PersonClient(data);
                    SQLiteDB.Instance.UpdateConversationStatus(data.Activity.Id.ToString(), ConversationStatusType.WaitingOnLeader.ToString());
                }

                if (OnCreateOrUpdateQueryResponse != null)
                    OnCreateOrUpdateQueryResponse(exp, groupId, data,null);
            }
            catch (Exception exp)
            {
                if (OnCreateOrUpdateQueryResponse != null)
                    OnCreateOrUpdateQueryResponse(exp, null, null,null);
                BlackBox.LogError("PRIORITY-0: ASYNC CALL RESPONSE", "CreateOrUpdateQueryResponse", exp);
            }
        }

        /// <summary>
        /// Delegate to hold events of SendConversationMessageAsync.
        /// </summary>
        /// <param name="exp">Exception, if any.</param>
        /// <param name="tempConversationId">Temporary or Local message unique id.</param>
        /// <param name="message">Original server message.</param>
        public delegate void SendConversationMessageDataCallBack(Exception exp, string tempConversationId, Message message,Message m);

        /// <summary>
        /// OnSendConversationMessagResponse event can be used by any view to get notified of the SendConversationMessageAsync response.
        /// </summary>
        public static event SendConversationMessageDataCallBack OnSendConversationMessagResponse;

        /// <summary>
        /// Method to handle response of SendConversationMessageAsync.
        /// </summary>
        /// <param name="responseData">Server response.</param>
        public void SendConversationMessageResponse(JToken responseData)
        {
            try
            {
                if (responseData == null || string.IsNullOrEmpty(responseData.ToString()))
                    throw new ServerResponseNullOrEmptyException("Server has returned either NULL or EMPTY.");


                Exception exp = null;
                if (responseData[0] != null && !string.IsNullOrEmpty(responseData[0].ToString()))
                {
                    Utility.HandleException(responseData);
                    exp = responseData[0].ToObject<Exception>();
                }

                // The temporary id defaults to an empty string when slot 1 is absent.
                string tempMessageId = string.Empty;
                if (responseData.Count() > 0 && responseData[1] != null && !string.IsNullOrEmpty(responseData[1].ToString()))
                    tempMessageId = responseData[1].ToObject<string>();

                Message message = null;
                if (responseData.Count() > 1 && responseData[2] != null && !string.IsNullOrEmpty(responseData[2].ToString()))
                    message = responseData[2].ToObject<Message>();

                // A returned message updates the local copy before any error handling.
                if (message != null)
                {
                    // Image messages are inserted as a new conversation row; other types replace
                    // the row with the temporary id and mark it Success.
                    if (message.ContentTypeId == (int)MessageContentTypeEnum.Image)
                        SQLiteDB.Instance.InsertConversation(message);
                    else
                        SQLiteDB.Instance.UpdateMessage(tempMessageId, message, (int)MessageStatus.Success);
                }
                // A server error marks the temporary row Failed after the step above, so Failed
                // remains when both apply. Example: an error with no message leaves only the
                // Failed update.
                if (exp != null)
                    SQLiteDB.Instance.UpdateMessage(tempMessageId, message, (int)MessageStatus.Failed);

                if (OnSendConversationMessagResponse != null)
                    OnSendConversationMessagResponse(exp, tempMessageId, message,null);
            }
            catch (Exception exp)
            {
                if (OnSendConversationMessagResponse != null)
                    OnSendConversationMessagResponse(exp, null, null,null);
                BlackBox.LogError("PRIORITY-0: ASYNC CALL RESPONSE", "SendConversationMessageResponse", exp);
            }
        }

        /// <summary>
        /// Delegate to handle CreateOrUpdateFeedbackAsync callback.
        /// </summary>
        /// <param name="exp"></param>
        /// <param name="data"></param>
        public delegate void CreateOrUpdateFeedbackDataCallBack(Exception exp, Project9Entities.Helpers.ClientResponseHelper data,Message m);

        /// <summary>
        /// Raised with the stored result; the message argument is always null here.
        /// </summary>
        public static event CreateOrUpdateFeedbackDataCallBack OnCreateOrUpdateFeedbackResponse;

        /// <summary>
        /// Method to handle response of CreateOrUpdateFeedbackAsync.
        /// </summary>
        /// <param name="responseData">Server response.</param>
        public void CreateOrUpdateFeedbackResponse(JToken responseData)
        {
            try
            {
                if (responseData == null || string.IsNullOrEmpty(responseData.ToString()))
                    throw new ServerResponseNullOrEmptyException("Server has returned either NULL or EMPTY.");


                Exception exp = null;
                if (responseData[0] != null && !string.IsNullOrEmpty(responseData[0].ToString()))
                {
                    Utility.HandleException(responseData);
                    exp = responseData[0].ToObject<Exception>();
                }

                Project9Entities.Helpers.ClientResponseHelper data = null;
                if (responseData.Count() > 0 && responseData[1] != null && !string.IsNullOrEmpty(responseData[1].ToString()))
                    data = responseData[1].ToObject<Project9Entities.Helpers.ClientResponseHelper>();

                // When the result holds an activity, its Message is stored as a conversation and
                // the whole result is stored, without a status change.
                if (data != null && data.Activity != null)
                {
                    //Save in local
                    SQLiteDB.Instance.InsertConversation(data.Message);
                    SQLiteDB.Instance.InsertActivity2PersonClient(data);
                }

                if (OnCreateOrUpdateFeedbackResponse != null)
                    OnCreateOrUpdateFeedbackResponse(exp, data,null);
            }
            catch (Exception exp)
            {
                if (OnCreateOrUpdateFeedbackResponse != null)
                    OnCreateOrUpdateFeedbackResponse(exp, null,null);
                BlackBox.LogError("PRIORITY-0: ASYNC CALL RESPONSE", "CreateOrUpdateFeedbackResponse", exp);
            }
        }

        /// <summary>
        /// Delegate to handle UpdateConversationStatusAsync callback.
        /// </summary>
        /// <param name="exp"></param>
        /// <param name="id">Conversation id used to update the local database.</param>
        public delegate void UpdateConversationStatusDataCallBack(Exception exp, string id,Message m);

        /// <summary>
        /// Raised with the conversation id taken from slot 1.
        /// </summary>
        public static event UpdateConversationStatusDataCallBack OnUpdateConversationStatusResponse;

        /// <summary>
        /// Method to handle response of UpdateConversationStatusAsync.
        /// </summary>
        /// <param name="responseData">Server response.</param>
        public void UpdateConversationStatusResponse(JToken responseData)
        {
            try
            {
                if (responseData == null || string.IsNullOrEmpty(responseData.ToString()))
                    throw new ServerResponseNullOrEmptyException("Server has returned either NULL or EMPTY.");


                Exception exp = null;
                if (responseData[0] != null && !string.IsNullOrEmpty(responseData[0].ToString()))
                {
                    Utility.HandleException(responseData);
                    exp = responseData[0].ToObject<Exception>();
                }

                // The local status is set to MarkedItHasAnswer only when the reply names a
                // conversation id. The status type sent in the request is not read back.
                string id = string.Empty;
                if (responseData.Count() > 0 && responseData[1] != null && !string.IsNullOrEmpty(responseData[1].ToString()))
                    id = responseData[1].ToObject<string>();

                //Update in local
                if (!string.IsNullOrEmpty(id))
                    SQLiteDB.Instance.UpdateConversationStatus(id, ConversationStatusType.MarkedItHasAnswer.ToString());


                if (OnUpdateConversationStatusResponse != null)
                    OnUpdateConversationStatusResponse(exp, id,null);
            }
            catch (Exception exp)
            {
                if (OnUpdateConversationStatusResponse != null)
                    OnUpdateConversationStatusResponse(exp, null,null);
                BlackBox.LogError("PRIORITY-0: ASYNC CALL RESPONSE", "UpdateConversationStatusResponse", exp);
            }
        }



        /// <summary>
        /// Delegate to handle CreateOrUpdateMessageAsync callback.
        /// </summary>
        /// <param name="exp"></param>
        /// <param name="data"></param>
        public delegate void CreateOrUpdateMessageDataCallBack(Exception exp, Project9Entities.Helpers.ClientResponseHelper data,Message m);

        public static event CreateOrUpdateMessageDataCallBack OnCreateOrUpdateMessageResponse;

        /// <summary>
        /// Method to handle response of CreateOrUpdateMessageAsync.
        /// </summary>
        /// <param name="responseData">Server response.</param>
        public void CreateOrUpdateMessageResponse(JToken responseData)
        {
            try
            {
                if (responseData == null || string.IsNullOrEmpty(responseData.ToString()))
                    throw new ServerResponseNullOrEmptyException("Server has returned either NULL or EMPTY.");


                Exception exp = null;
                if (responseData[0] != null && !string.IsNullOrEmpty(responseData[0].ToString()))
                {
                    Utility.HandleException(responseData);
                    exp = responseData[0].ToObject<Exception>();
                }

                Project9Entities.Helpers.ClientResponseHelper data = null;
                if (responseData.Count() > 0 && responseData[1] != null && !string.IsNullOrEmpty(responseData[1].ToString()))
                    data = responseData[1].ToObject<Project9Entities.Helpers.ClientResponseHelper>();

                // The single activity and message replace their stored copies through the same
                // delete-and-insert routines the wall sync uses.
                if (data != null && data.Activity != null)
                {
                    //Save the activity2person and message in local.
                    SQLiteDB.Instance.DeleteAndInsertActivity2PersonClient(new List<Activity2PersonClientModel>() { data.Activity });
                    SQLiteDB.Instance.DeleteAndInsertMessages(new List<Message>() { data.Message });
                }

                if (OnCreateOrUpdateMessageResponse != null)
                    OnCreateOrUpdateMessageResponse(exp, data,null);
            }
            catch (Exception exp)
            {
                if (OnCreateOrUpdateMessageResponse != null)
                    OnCreateOrUpdateMessageResponse(exp, null,null);
                BlackBox.LogError("PRIORITY-0: ASYNC CALL RESPONSE", "CreateOrUpdateMessageResponse", exp);
            }
        }

        /// <summary>
        /// Delegate for GetPeopleByGroupAsync callback
        /// </summary>
        /// <param name="exp"></param>
        /// <param name="data"></param>
        public delegate void GetPeopleByGroupDataCallBack(Exception exp, List<Project9Entities.Entities.ISCUser> data,Message m);

        /// <summary>
        /// On GetPeopleByGroupAsync complete send response to view.
        /// </summary>
        public static event GetPeopleByGroupDataCallBack OnGetPeopleByGroupResponse;


        /// <summary>
        /// Method to handle response for GetPeopleByGroupAsync
        /// </summary>
        /// <param name="responseData">Server Response.</param>
        public void GetPeopleByGroupResponse(JToken responseData)
        {
            try
            {
                if (responseData == null || string.IsNullOrEmpty(responseData.ToString()))
                    throw new ServerResponseNullOrEmptyException("Server has returned either NULL or EMPTY.");


                Exception exp = null;
                if (responseData[0] != null && !string.IsNullOrEmpty(responseData[0].ToString()))
                {
                    Utility.HandleException(responseData);
                    exp = responseData[0].ToObject<Exception>();
                }

                List<Project9Entities.Entities.ISCUser> data = null;
                // The list of users is passed on without local storage.
                if (responseData.Count() > 0 && responseData[1] != null && !string.IsNullOrEmpty(responseData[1].ToString()))
                    data = responseData[1].ToObject<List<Project9Entities.Entities.ISCUser>>();


                if (OnGetPeopleByGroupResponse != null)
                    OnGetPeopleByGroupResponse(exp, data,null);
            }
            catch (Exception exp)
            {
                if (OnGetPeopleByGroupResponse != null)
                    OnGetPeopleByGroupResponse(exp, null,null);
                BlackBox.LogError("PRIORITY-0: ASYNC CALL RESPONSE", "GetPeopleByGroupResponse", exp);
            }
        }

        /// <summary>
        /// Delegate to handle CreateOrUpdateVideoAsync callback.
        /// </summary>
        /// <param name="exp"></param>
        /// <param name="data"></param>
        public delegate void CreateOrUpdateVideoDataCallBack(Exception exp, Project9Entities.Helpers.ClientResponseHelper data, Message m);

        /// <summary>
        /// Raised with the result as received, or with null data on failure.
        /// </summary>
        public static event CreateOrUpdateVideoDataCallBack OnCreateOrUpdateVideoResponse;

        /// <summary>
        /// Method to handle response of CreateOrUpdateVideoAsync.
        /// </summary>
        /// <param name="responseData">Server response.</param>
        public void CreateOrUpdateVideoResponse(JToken responseData)
        {
            try
            {
                if (responseData == null || string.IsNullOrEmpty(responseData.ToString()))
                    throw new ServerResponseNullOrEmptyException("Server has returned either NULL or EMPTY.");


                Exception exp = null;
                if (responseData[0] != null && !string.IsNullOrEmpty(responseData[0].ToString()))
                {
                    Utility.HandleException(responseData);
                    exp = responseData[0].ToObject<Exception>();
                }

                Project9Entities.Helpers.ClientResponseHelper data = null;
                if (responseData.Count() > 0 && responseData[1] != null && !string.IsNullOrEmpty(responseData[1].ToString()))
                    data = responseData[1].ToObject<Project9Entities.Helpers.ClientResponseHelper>();

                // Nothing is written locally for video replies.
                if (OnCreateOrUpdateVideoResponse != null)
                    OnCreateOrUpdateVideoResponse(exp, data, null);
            }
            catch (Exception exp)
            {
                if (OnCreateOrUpdateVideoResponse != null)
                    OnCreateOrUpdateVideoResponse(exp, null, null);
                BlackBox.LogError("PRIORITY-0: ASYNC CALL RESPONSE", "CreateOrUpdateVideoResponse", exp);
            }
        }

//responses for SyncContacts Function
        /// <summary>
        /// Delegate to hold events of SyncContactsAsync
        /// </summary>
        /// <param name="exp">Exception, if any.</param>
        /// <param name="InvalidPhoneNumbers">Response data from server.</param>
        public delegate void SyncContactsDataCallBack(Exception exp, Dictionary<string, bool> InvalidPhoneNumbers, Message m);

        /// <summary>
        /// On SyncContactsDataCallBack complete send response to view
        /// </summary>
        public static event SyncContactsDataCallBack OnSyncContactsResponse;

        /// <summary>
        /// Method to handle response of SyncContactsAsync
        /// </summary>
        /// <param name="responseData">Server response.</param>
        public void SyncContactsResponse(JToken responseData)
        {
            try
            {
                if (responseData == null || string.IsNullOrEmpty(responseData.ToString()))
                    throw new ServerResponseNullOrEmptyException("Server has returned either NULL or EMPTY.");


                Exception exp = null;
                if (responseData[0] != null && !string.IsNullOrEmpty(responseData[0].ToString()))
                {
                    Utility.HandleException(responseData);
                    exp = responseData[0].ToObject<Exception>();
                }

               
                // Only the error is forwarded; the InvalidPhoneNumbers argument is always null.
                if (OnSyncContactsResponse != null)
                    OnSyncContactsResponse(exp, null,null);
            }
            catch (Exception exp)
            {
                if (OnSyncContactsResponse != null)
                    OnSyncContactsResponse(exp, null,null);
                BlackBox.LogError("PRIORITY-0: ASYNC CALL RESPONSE", "SyncContactsResponse", exp);
            }
        }


        /// <summary>
        /// Delegate to hold events of MuteOrUnMuteGroupData.
        /// </summary>
        /// <param name="exp">Exception, if any.</param>
        /// <param name="IsMuted">Whether the group is muted now.</param>
        public delegate void MuteOrUnMuteGroupDataCallBack(Exception exp, bool IsMuted,Message m);

        /// <summary>
        /// OnMuteOrUnMuteGroupByIdResponse event can be used by any view to get notified of the MuteOrUnMuteGroupByIdAsync response.
        /// </summary>
        public static event MuteOrUnMuteGroupDataCallBack OnMuteOrUnMuteGroupByIdResponse;

        /// <summary>
        /// Method to handle response of MuteOrUnMuteGroupByIdAsync.
        /// </summary>
        /// <param name="responseData">Server response.</param>
        public void MuteOrUnMuteGroupByIdResponse(JToken responseData)
        {
            try
            {
                if (responseData == null || string.IsNullOrEmpty(responseData.ToString()))
                    throw new ServerResponseNullOrEmptyException("Server has returned either NULL or EMPTY.");


                Exception exp = null;
                if (responseData[0] != null && !string.IsNullOrEmpty(responseData[0].ToString()))
                {
                    Utility.HandleException(responseData);
                    exp = responseData[0].ToObject<Exception>();
                }

                // IsMuted defaults to false, so a reply without slot 1 reads as unmuted.
                bool IsMuted = false;
                if (responseData.Count() > 0 && responseData[1] != null && !string.IsNullOrEmpty(responseData[1].ToString()))
                    IsMuted = responseData[1].ToObject<bool>();



                if (OnMuteOrUnMuteGroupByIdResponse != null)
                    OnMuteOrUnMuteGroupByIdResponse(exp, IsMuted,null);
            }
            catch (Exception exp)
            {
                if (OnMuteOrUnMuteGroupByIdResponse != null)
                    OnMuteOrUnMuteGroupByIdResponse(exp, false,null);
                BlackBox.LogError("PRIORITY-0: ASYNC CALL RESPONSE", "OnMuteOrUnMuteGroupByIdResponse", exp);
            }
        }


        /// <summary>
        /// Callback for activities the server pushes over the socket.
        /// </summary>
        public delegate void PushnotificationviasocketCallBack(Exception exp, Activity2PersonClientModel ac2 ,Message m);
        public static event PushnotificationviasocketCallBack OnPushnotificationviasocketCallBackResponse;

        public void Pushnotificationviasocket(JToken responseData)
        {
            try
            {
                if (responseData == null || string.IsNullOrEmpty(responseData.ToString()))
                    throw new ServerResponseNullOrEmptyException("Server has returned either NULL or EMPTY.");

                // No error slot is read, so subscribers get a null exception unless handling
                // fails.
                Exception exp = null;

                Activity2PersonClientModel data = null;
                // The pushed activity comes from slot 0 and is not stored locally.
                if (responseData[0] != null && !string.IsNullOrEmpty(responseData[0].ToString()))
                    data = responseData[0].ToObject<Activity2PersonClientModel>();


                // Subscribers decide what to do with the pushed activity.
                if (OnPushnotificationviasocketCallBackResponse != null)
                    OnPushnotificationviasocketCallBackResponse(exp, data,null);
            }
            catch (Exception exp)
            {
                if (OnPushnotificationviasocketCallBackResponse != null)
                    OnPushnotificationviasocketCallBackResponse(exp, null,null);
                BlackBox.LogError("PRIORITY-0: ASYNC CALL RESPONSE", "Pushnotificationviasocket", exp);
            }

        }

        /// <summary>
        /// Delegate to handle HeartBeatAsync callback
        /// </summary>
        /// <param name="exp"></param>
        /// <param name="heartBeatResponse"></param>
        public delegate void HeartBeatDataCallBack(Exception exp, string heartBeatResponse);

        /// <summary>
        /// On HeartBeatAsync complete send response to view.
        /// </summary>
        public static event HeartBeatDataCallBack OnHeartBeatDataResponse;


        /// <summary>
        /// Method to handle response for HeartBeatAsync
        /// </summary>
        /// <param name="responseData">Server Response.</param>
        public void HeartBeatResponse(JToken responseData)
        {
            try
            {
                if (responseData == null || string.IsNullOrEmpty(responseData.ToString()))
                    throw new ServerResponseNullOrEmptyException("Server has returned either NULL or EMPTY.");


                Exception exp = null;
                if (responseData[0] != null && !string.IsNullOrEmpty(responseData[0].ToString()))
                {
                    Utility.HandleException(responseData);
                    exp = responseData[0].ToObject<Exception>();
                }

                // The heartbeat reply text comes from slot 1.
                string response = null;
                if (responseData.Count() > 0 && responseData[1] != null && !string.IsNullOrEmpty(responseData[1].ToString()))
                    response = responseData[1].ToObject<string>();


                // This event is raised both for heartbeat replies and for failed test-data
                // replies.
                if (OnHeartBeatDataResponse != null)
                    OnHeartBeatDataResponse(exp, response);
            }
            catch (Exception exp)
            {
                if (OnHeartBeatDataResponse != null)
                    OnHeartBeatDataResponse(exp, null);
                BlackBox.LogError("PRIORITY-0: ASYNC CALL RESPONSE", "HeartBeatResponse", exp);
            }
        }

        /// <summary>
        /// Method to handle response for TestDataAsync
        /// </summary>
        /// <param name="responseData">Server Response.</param>
        public void TestDataResponse(JToken responseData)
        {
            try
            {
                if (responseData == null || string.IsNullOrEmpty(responseData.ToString()))
                    throw new ServerResponseNullOrEmptyException("Server has returned either NULL or EMPTY.");


                Exception exp = null;
                // Unlike the other handlers, the error is not passed to Utility.HandleException,
                // and no event is raised on success.
                if (responseData[0] != null && !string.IsNullOrEmpty(responseData[0].ToString()))
                {
                    exp = responseData[0].ToObject<Exception>();
                }

                List<Project9Entities.OperationalEntities.TestingClass> response = null;
                if (responseData.Count() > 0 && responseData[1] != null && !string.IsNullOrEmpty(responseData[1].ToString()))
                    response = responseData[1].ToObject<List<Project9Entities.OperationalEntities.TestingClass>>();

                // The list is handed to InsertTestData whether or not slot 1 was present.
                SQLiteDB.Instance.InsertTestData(response);
                Console.WriteLine(response);
            }
            catch (Exception exp)
            {
                // Failures are reported through OnHeartBeatDataResponse and logged under the
                // heartbeat name.
                if (OnHeartBeatDataResponse != null)
                    OnHeartBeatDataResponse(exp, null);
                BlackBox.LogError("PRIORITY-0: ASYNC CALL RESPONSE", "HeartBeatResponse", exp);
            }
        }




        #endregion
    }
}
