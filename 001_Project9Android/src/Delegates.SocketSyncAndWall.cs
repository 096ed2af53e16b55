/*
 * Declares callback signatures for socket state changes and for sync, store, conversation-status
 * and wall results. Each result callback passes an Exception first, then its payload, then
 * EventArgs.
 */
using System;
using System.Collections.Generic;
using Project9Entities.Entities;
using WebSocketSharp;
using Project9Entities.Helpers;

public delegate void SockectConnectionStateCallBack(WebSocketState state);
public delegate void SyncContactsDataCallBack(Exception ex, ClientResponseHelper responseData, EventArgs e);
public delegate void StoreExceptionCallBack(Exception ex,bool responseData, EventArgs e);
public delegate void UpdateConversationStatusDataCallBack(Exception ex, string responseData, EventArgs e);
public delegate void WallDataCallback(Exception ex, WallDataHelper responseData,List<Question>questionsList,List<OptionModel>optionsList, EventArgs e);
