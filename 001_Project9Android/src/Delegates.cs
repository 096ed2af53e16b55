/*
 * Callback signatures used to hand the results of asynchronous operations back to their callers.
 * All but two take an Exception first and an EventArgs last, with the response payload between
 * them. HeartBeatDataCallBack has no EventArgs, and OnErrorOrCloseCallBack carries only an
 * ErrorType.
 */
using System;
using System.Collections.Generic;
using Project9Entities.Entities;
using Project9Entities.Helpers;
using Project9Entities.OperationalEntities;
using Project9Android.Util;

public delegate void ChatDataCallBack(Exception ex, List<Chat2Person> chatData, EventArgs e);
public delegate void CreateOrUpdateAnnouncementDataCallBack(Exception ex, ClientResponseHelper responseData, EventArgs e);
public delegate void CreateOrUpdateBenefitDataCallBack(Exception ex, ClientResponseHelper responseData, EventArgs e);
public delegate void CreateOrUpdateFeedbackDataCallBack(Exception ex, ClientResponseHelper responseData, EventArgs e);
public delegate void CreateOrUpdateMessageDataCallBack(Exception ex, ClientResponseHelper responseData, EventArgs e);
public delegate void CreateOrUpdateNewsDataCallBack(Exception ex, ClientResponseHelper responseData, EventArgs e);
public delegate void CreateOrUpdatePersonCallBack(Exception ex, ISCUser responseData, EventArgs e);
public delegate void CreateOrUpdatePulseDataCallBack(Exception ex, ClientResponseHelper responseData, EventArgs e);
/// <summary>
/// Carries the client id alongside the server response.
/// </summary>
public delegate void CreateOrUpdateQueryDataCallBack(Exception ex, string clientId, ClientResponseHelper responseData, EventArgs e);
public delegate void CreateOrUpdateVideoDataCallBack(Exception ex, ClientResponseHelper responseData, EventArgs e);
public delegate void DeleteDataByActivityCallBack(Exception ex, string responseData, EventArgs e);
public delegate void GalleryDataCallBack(Exception ex, ClientResponseHelper galleryData, EventArgs e);
public delegate void GetEngagedDataByActivityDataCallBack(Exception ex, Analytic2ActivityPagination responseData, EventArgs e);
public delegate void GetGroupLeaderBoardCallBack(Exception ex, List<ISCUser> responseData, EventArgs e);
public delegate void GetPeopleByGroupDataCallBack(Exception ex, List<ISCUser> responseData, EventArgs e);
public delegate void GetPersonByIdDataCallBack(Exception ex, ISCUser responseData, EventArgs e);
public delegate void GetRewardsDataCallBack(Exception ex, RewardsHelper responseData, EventArgs e);
public delegate void GroupsDataCallBack(Exception ex, GroupPaginationHelperModel groupsData, EventArgs e);
/// <summary>
/// Only the exception and a string response are passed, with no EventArgs.
/// </summary>
public delegate void HeartBeatDataCallBack(Exception state, string responseData);
/// <summary>
/// Returns the engaged activity ids together with their activity type.
/// </summary>
public delegate void LetMeEngageWithActivityDataCallBack(Exception ex, string[] activityID, string activityType, EventArgs e);
/// <summary>
/// Pairs the raw response with a map from each question to its string array of votes.
/// </summary>
public delegate void LetMeVoteCallBack(Exception ex, string responseData, Dictionary<string, string[]> questionWithVotes, EventArgs e);
public delegate void LoginCallback(Exception ex, ISCUser personData, EventArgs e);
public delegate void MembersDataCallBack(Exception ex, ChatMemberPagination responseData, EventArgs e);
public delegate void MuteOrUnMuteGroupDataCallBack(Exception ex, bool responseData, EventArgs e);
/// <summary>
/// Signals that a connection failed or closed, identified by an ErrorType rather than an exception.
/// </summary>
public delegate void OnErrorOrCloseCallBack(ErrorType type);
public delegate void PushnotificationviasocketCallBack(Exception ex, Activity2PersonClientModel responseData, EventArgs e);
/// <summary>
/// Reports the message ids an acknowledgement covers, together with an int status.
/// </summary>
public delegate void ReceiveAcknowledgementDataCallBack(Exception ex, List<Guid> msgIds, int status, EventArgs e);
public delegate void ReceiveMessageDataCallBack(Exception ex, Chat2Person chat, EventArgs e);
public delegate void SendAcknowledgementDataCallBack(Exception ex, List<Guid> msgIds, int status, EventArgs e);
/// <summary>
/// Returns the client id together with the sent Chat2Person.
/// </summary>
public delegate void SendChatMessageDataCallBack(Exception ex, string clientId, Chat2Person chat2Person, EventArgs e);
/// <summary>
/// Like SendChatMessageDataCallBack, but the payload is a Message.
/// </summary>
public delegate void SendConversationMessageDataCallBack(Exception ex, string clientId, Message responseData, EventArgs e);
