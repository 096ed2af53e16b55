// Replacement of the app's back-end server: what each hub method of VALSAVANCommEngine does and answers.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using Newtonsoft.Json.Linq;

namespace CommunityServer
{
    public static partial class Hub
    {
        static readonly string[] EngageTypes = { "Like", "UnLike", "Vote", "Share", "Comment", "Play", "Read", "Reached", "Hide", "Delete", "Edit", "Close", "Favourites", "RemoveFavourite", "Engaged" };

        /// <summary>Runs hub method m for u; returns the response's A array (error slot first), or null for no reply.</summary>
        static object[] Call(Person u, string m, JArray a, List<(Guid, string, object[])> pushes)
        {
            var st = Store;
            switch (m)
            {
                case "HeartBeatAsync":
                    return new object[] { null, $"Hello {u.Name}, server time {Store.Stamp(DateTime.Now)}, you said: {S(a, 0)}" };

                case "RegisterOrUpdateDeviceTokenAsync":
                {
                    string type = S(a, 0), uid = S(a, 1), token = S(a, 2);
                    if (string.IsNullOrEmpty(token)) throw new HubError("DeviceRegistrationException", "Device token is empty.");
                    var d = st.Devices.FirstOrDefault(x => (Guid)x["PersonId"] == u.Id && (string)x["DeviceUniqueId"] == uid);
                    if (d == null) st.Devices.Add(d = new JObject { ["Id"] = Guid.NewGuid(), ["PersonId"] = u.Id, ["DeviceUniqueId"] = uid, ["CreatedDateTime"] = DateTime.Now });
                    d["DeviceType"] = type; d["DeviceToken"] = token; d["UpdatedDateTime"] = DateTime.Now;
                    return new object[] { null, true };
                }

                case "GetWallDataAsync":
                    return new object[] { null, Wall(u, S(a, 0)) };

                case "DeleteDataByActivityAsync":
                {
                    var act = Visible(u, S(a, 0));
                    if (act.CreatedByPersonId != u.Id && !st.IsAdminOf(u, act)) throw new HubError("ForbiddenException", "You are not authorized to delete this item.");
                    act.RecordState = "Delete"; act.Seq = st.Next();
                    foreach (var q in st.Questions.Where(x => x.ActivityId == act.Id)) q.RecordState = "Delete";
                    foreach (var o in st.Options.Where(x => x.ActivityId == act.Id)) o.RecordState = "Delete";
                    return new object[] { null, act.Id.ToString() };
                }

                case "CreateOrUpdateAnnouncementAsync":
                case "CreateOrUpdateVideoAsync":
                case "CreateOrUpdateGalleryAsync":
                case "CreateOrUpdateNewsAsync":
                case "CreateOrUpdateBenefitAsync":
                case "CreateOrUpdatePulseAsync":
                    return new object[] { null, Publish(u, m, Obj(a, 0), pushes) };

                case "LetMeEngageWithActivityAsync":
                {
                    var ids = (a.Count > 0 && a[0] is JArray arr) ? arr.Select(x => x.ToString()).ToArray() : new string[0];
                    string type = EngageTypes.FirstOrDefault(t => string.Equals(t, S(a, 1), StringComparison.OrdinalIgnoreCase));
                    if (ids.Length == 0 || type == null) throw new HubError("BadRequestException", "Activity ids and a known analytic type are required.");
                    if (type == "Comment" && string.IsNullOrWhiteSpace(S(a, 2))) throw new HubError("BadRequestException", "Comment text is empty.");
                    var acts = ids.Select(id => Visible(u, id)).ToList();
                    foreach (var act in acts) st.Engage(u, act, type, S(a, 2) ?? "");
                    return new object[] { null, ids, type };
                }

                case "GetEngagedDataByActivityAsync":
                {
                    var act = Visible(u, S(a, 0));
                    string type = S(a, 1) ?? "", question = S(a, 2), opt = S(a, 3);
                    var ofQuestion = st.Options.Where(o => o.QuestionId.ToString() == question).Select(o => o.Id.ToString()).ToList();
                    var rows = st.Analytics.Where(x => x.ActivityId == act.Id).ToList();
                    List<Analytic> list;
                    if (type.Equals("Engaged", StringComparison.OrdinalIgnoreCase)) list = st.Engaged(act);
                    else if (type.Equals("Like", StringComparison.OrdinalIgnoreCase)) list = rows.Where(x => x.AnalyticType == "Like" || x.AnalyticType == "UnLike").ToList();
                    else list = rows.Where(x => x.AnalyticType.Equals(type, StringComparison.OrdinalIgnoreCase)
                                           && (string.IsNullOrEmpty(opt) || (x.Data1 ?? "").Contains(opt))
                                           && (string.IsNullOrEmpty(question) || ofQuestion.Any((x.Data1 ?? "").Contains))).ToList();
                    return new object[] { null, new { analytics = list, TotalResultsCount = list.Count } };
                }

                case "LetMeVoteAsync":
                    return Vote(u, S(a, 0), Obj(a, 1));

                case "GetMyGroupsHierarchyAsync":
                {
                    long since = Store.ParseSeq(S(a, 0), st.Seq);
                    var mine = st.Own(u);
                    var firstLevels = st.S.Levels.Take(3).Select(l => l.Id).ToList();
                    var all = st.S.Groups.Where(g => g.Seq > since && (firstLevels.Contains(g.LevelId)
                        || mine.Any(x => st.IsUnder(x, g.Id) || st.IsUnder(g.Id, x)))).OrderBy(g => g.Seq).ToList();
                    if (all.Count == 0) throw new HubError("NoDataFoundException", "Groups data up to date.");
                    var (page, total, details) = Paged(all, S(a, 1));
                    return new object[] { null, new { Groups = page.Select(st.GroupView).ToList(), TotalResultsCount = total, LastSyncDateTime = "seq:" + st.Seq, CurrentPageDetails = details } };
                }

                case "GetPeopleByGroupAsync":
                {
                    var g = st.Group(Id(S(a, 0), "Group id")) ?? throw new HubError("NoDataFoundException", "No such group.");
                    return new object[] { null, st.People.Where(p => st.Own(p).Contains(g.Id)).Select(st.User).ToList() };
                }

                case "MuteOrUnMuteGroupByIdAsync":
                {
                    var g = st.Group(Id(S(a, 0), "Group id")) ?? throw new HubError("NoDataFoundException", "No such group.");
                    var key = u.Id + "|" + g.Id;
                    bool muted = !st.Mutes.Remove(key);
                    if (muted) st.Mutes.Add(key);
                    return new object[] { null, muted };
                }

                case "GetAllChatMembersDataAsync":
                {
                    long since = Store.ParseSeq(S(a, 0), st.Seq);
                    var all = st.People.Where(p => p.Seq > since).OrderBy(p => p.Seq).ToList();
                    var (page, total, details) = Paged(all, S(a, 1));
                    return new object[] { null, new { Members = page.Select(st.Member).ToList(), TotalResultsCount = total, LastSyncDateTime = "seq:" + st.Seq, CurrentPageDetails = details } };
                }

                case "GetPersonByIdAsync":
                {
                    var g = Id(S(a, 0), "Person id");
                    var p = st.People.FirstOrDefault(x => x.Id == g) ?? throw new HubError("NoDataFoundException", "No such person.");
                    return new object[] { null, st.User(p) };
                }

                case "CreateOrUpdatePersonAsync":
                    return new object[] { null, UpdatePerson(u, Obj(a, 0)) };

                case "SyncContactsAsync":
                {
                    var known = new JObject();
                    foreach (var ct in (a.Count > 0 ? a[0] as JArray : null) ?? new JArray())
                        foreach (var num in ct.Children<JProperty>().Where(p => p.Name.IndexOf("number", StringComparison.OrdinalIgnoreCase) >= 0 || p.Name.IndexOf("phone", StringComparison.OrdinalIgnoreCase) >= 0).Select(p => p.Value.ToString()))
                        {
                            var digits = new string(num.Where(char.IsDigit).ToArray());
                            if (digits.Length >= 10) known[num] = st.People.Any(p => p.MobileNumber == digits.Substring(digits.Length - 10) && p.IsAppInstalled);
                        }
                    return new object[] { null, known };
                }

                case "GetAllChatsSyncdataAsync":
                {
                    long since = Store.ParseSeq(S(a, 0), st.Seq);
                    var own = st.Own(u);
                    var chats = st.Chats.Where(x => x.Seq > since && (x.CreatedByPersonId == u.Id || (x.IsGroupMessage ? own.Contains(x.ToPersonId) : x.ToPersonId == u.Id))).OrderBy(x => x.CreatedDateTime).ToList();
                    return new object[] { null, new { chatData = chats, LastSyncDateTime = "seq:" + st.Seq } };
                }

                case "SendMessageAsync":
                {
                    var chat = Obj(a, 0)?.ToObject<Chat>() ?? throw new HubError("BadRequestException", "Chat message is missing.");
                    var tempId = chat.Id.ToString();
                    if (chat.ToPersonId == Guid.Empty) throw new HubError("BadRequestException", "Recipient is missing.");
                    List<Person> to;
                    if (chat.IsGroupMessage)
                    {
                        if (st.Group(chat.ToPersonId) == null) throw new HubError("NoDataFoundException", "No such group.");
                        to = st.People.Where(p => p.Id != u.Id && st.Own(p).Contains(chat.ToPersonId)).ToList();
                    }
                    else
                    {
                        to = st.People.Where(p => p.Id == chat.ToPersonId).ToList();
                        if (to.Count == 0) throw new HubError("NoDataFoundException", "No such person.");
                        chat.P2PPersonId = chat.ToPersonId;
                    }
                    if (chat.Id == Guid.Empty || st.Chats.Any(x => x.Id == chat.Id)) chat.Id = Guid.NewGuid();
                    chat.CreatedByPersonId = u.Id; chat.CreatedByPersonName = u.Name; chat.CreatedDateTime = DateTime.Now;
                    chat.Status = 1; chat.FileStatus = 0; chat.RecordState = "Active"; chat.F6 = null; chat.Seq = st.Next();
                    st.Chats.Add(chat);
                    Push(pushes, to, p => chat, "ReceiveMessage");
                    return new object[] { null, tempId, chat };
                }

                case "SendAcknowledgementOfChatAsync":
                {
                    var ids = ((a.Count > 0 ? a[0] as JArray : null) ?? new JArray()).Select(x => Id(x.ToString(), "Message id")).ToList();
                    int status = int.TryParse(S(a, 1), out var sv) ? sv : 0;
                    if (status < 1 || status > 6) throw new HubError("BadRequestException", "Unknown message status.");
                    var own = st.Own(u);
                    var mine = st.Chats.Where(x => ids.Contains(x.Id) && x.CreatedByPersonId != u.Id && (x.IsGroupMessage ? own.Contains(x.ToPersonId) : x.ToPersonId == u.Id)).ToList();
                    foreach (var x in mine.Where(x => status <= 3 && status > x.Status)) { x.Status = status; x.Seq = st.Next(); }
                    foreach (var g in mine.GroupBy(x => x.CreatedByPersonId))
                        pushes.Add((g.Key, "ReceiveAcknowledgement", new object[] { g.Select(x => x.Id).ToList(), status }));
                    return new object[] { null, ids, status };
                }

                case "CreateOrUpdateQueryAsync":
                {
                    var (act, msg) = Conversation(u, Obj(a, 1), "Question", "WaitingOnLeader", pushes);
                    return new object[] { null, S(a, 0), new { Activity = st.View(act, u), Message = msg, Questions = new object[0], Options = new object[0] } };
                }

                case "CreateOrUpdateFeedbackAsync":
                case "CreateOrUpdateMessageAsync":
                {
                    var (act, msg) = Conversation(u, Obj(a, 0), m == "CreateOrUpdateFeedbackAsync" ? "Feedback" : "InboxMessage", "Pending", pushes);
                    return new object[] { null, new { Activity = st.View(act, u), Message = msg, Questions = new object[0], Options = new object[0] } };
                }

                case "SendConversationMessageAsync":
                {
                    var act = Visible(u, S(a, 1));
                    if (act.Status == "Closed") throw new HubError("BadRequestException", "This conversation is closed.");
                    var msg = Obj(a, 2)?.ToObject<Message>() ?? throw new HubError("BadRequestException", "Message is missing.");
                    AddMessage(u, act, msg);
                    bool leader = act.CreatedByPersonId != u.Id && st.IsAdminOf(u, act);
                    act.Status = leader ? "WaitingOnMember" : "WaitingOnLeader";
                    act.AnalyticUpdatedDateTime = DateTime.Now; act.Seq = st.Next();
                    var others = st.People.Where(p => p.Id != u.Id && (p.Id == act.CreatedByPersonId || st.IsAdminOf(p, act)));
                    Push(pushes, others, p => st.View(act, p));
                    return new object[] { null, S(a, 0), msg };
                }

                case "UpdateConversationStatusAsync":
                {
                    var act = Visible(u, S(a, 0));
                    var known = new[] { "Pending", "Closed", "WaitingOnMember", "WaitingOnLeader", "MarkedItHasAnswer" };
                    var status = known.FirstOrDefault(k => string.Equals(k, S(a, 1), StringComparison.OrdinalIgnoreCase)) ?? throw new HubError("BadRequestException", "Unknown conversation status.");
                    if (act.CreatedByPersonId != u.Id && !st.IsAdminOf(u, act)) throw new HubError("ForbiddenException", "You are not authorized to change this conversation.");
                    act.Status = status; act.Seq = st.Next();
                    return new object[] { null, act.Id.ToString() };
                }

                case "GetRewardsDataAsync":
                {
                    var since = ParseClientTime(S(a, 0));
                    var rows = st.Rewards.Where(r => r.PersonId == u.Id && (since == null || Trunc(r.CreatedDateTime) > since.Value)).OrderBy(r => r.CreatedDateTime).ToList();
                    return new object[] { null, new { Rewards = rows } };
                }

                case "GetGroupLeaderBoardAsync":
                {
                    var scope = st.Own(u).Select(g => st.Group(g)?.ParentId ?? g).ToList();
                    var ranked = st.People.Where(p => p.Id == u.Id || st.Own(p).Any(g => scope.Any(s => st.IsUnder(g, s)))).OrderByDescending(p => p.Points).ThenBy(p => p.Name).Select(st.User).ToList();
                    return new object[] { null, ranked };
                }

                case "StoreExceptionAsync":
                {
                    var logs = (a.Count > 0 ? a[0] as JArray : null) ?? new JArray();
                    foreach (var l in logs.OfType<JObject>()) { l["PersonId"] = u.Id; l["ReceivedDateTime"] = DateTime.Now; st.Logs.Add(l); }
                    Console.WriteLine($"stored {logs.Count} client log rows of {u.MobileNumber} ({logs.OfType<JObject>().Count(l => (string)l["LogType"] == "ERROR")} errors)");
                    return new object[] { null, true };
                }

                case "TestDataAsync":
                    return new object[] { null, st.People.Select(p => new { p.Id, p.Name, p.Gender, DOB = Store.Stamp(p.DOB), Age = p.DOB == default ? 0 : (int)((DateTime.Now - p.DOB).TotalDays / 365.25) }).ToList() };
            }
            Console.WriteLine("unknown hub method " + m);
            return null;
        }

        static DateTime Trunc(DateTime d) => new DateTime(d.Year, d.Month, d.Day, d.Hour, d.Minute, d.Second);
        static DateTime? ParseClientTime(string s)
        {
            if (string.IsNullOrWhiteSpace(s)) return null;
            foreach (var c in new[] { CultureInfo.CurrentCulture, CultureInfo.InvariantCulture, new CultureInfo("en-US"), new CultureInfo("en-GB"), new CultureInfo("en-IN") })
                if (DateTime.TryParse(s, c, DateTimeStyles.None, out var d)) return d;
            return null;
        }

        // ---------- wall ----------
        static object Wall(Person u, string cursor)
        {
            var st = Store;
            long since = Store.ParseSeq(cursor, st.Seq);
            var visible = st.Activities.Where(x => st.Sees(u, x)).ToList();
            // a post comes again when its counts or votes changed: the app reloads its options only with the posts
            var acts = visible.Where(x => x.Seq > since || x.AggSeq > since).OrderByDescending(x => x.CreatedDateTime).ToList();
            var ids = acts.Select(x => x.Id).ToHashSet();
            foreach (var act in acts.Where(x => x.CreatedByPersonId != u.Id && !st.Analytics.Any(r => r.ActivityId == x.Id && r.PersonId == u.Id && r.AnalyticType == "Reached")))
                st.Engage(u, act, "Reached", null);
            var convIds = visible.Select(x => x.Id).ToHashSet();
            return new
            {
                Activity2Person = acts.Select(x => st.View(x, u)).ToList(),
                LevelsData = st.S.Levels,
                GroupsData = st.S.Groups.Where(g => st.Own(u).Contains(g.Id)).Select(st.GroupView).ToList(),
                PeopleCategory = st.S.PeopleCategory,
                BlogCategories = st.S.BlogCategories,
                Questions = st.Questions.Where(q => ids.Contains(q.ActivityId)).ToList(),
                Options = st.Options.Where(o => ids.Contains(o.ActivityId) && o.RecordState == "Active").Select(o => st.OptionView(o, u)).ToList(),
                Messages = st.Messages.Where(x => convIds.Contains(x.ActivityId) && x.Seq > since).ToList(),
                Analytics = acts.Where(x => st.Likes(u, x)).Select(x => st.Analytics.Last(r => r.ActivityId == x.Id && r.PersonId == u.Id && r.AnalyticType == "Like")).ToList(),
                Articles = st.Articles.Where(x => ids.Contains(x.ActivityId)).ToList(),
                IsAdmin = u.AdminGroups.Count > 0,
                TotalResultsCount = acts.Count,
                CurrentPageDetails = acts.Count == 0 ? "0" : "1-" + acts.Count,
                AggAnalytic2Activity = acts.Select(st.AggOf).ToList(),
                LastSyncDateTime = "seq:" + st.Seq,
            };
        }

        // ---------- votes ----------
        static object[] Vote(Person u, string activityId, JObject answers)
        {
            var st = Store;
            var act = Visible(u, activityId);
            if (answers == null || !answers.Properties().Any()) throw new HubError("BadRequestException", "No answer was given.");
            var chosen = new List<OptionModel>();
            foreach (var p in answers.Properties())
            {
                var q = st.Questions.FirstOrDefault(x => x.Id == Id(p.Name, "Question id") && x.ActivityId == act.Id && x.RecordState == "Active")
                        ?? throw new HubError("InvalidAnswer", "The question does not belong to this item.");
                var opts = ((p.Value as JArray) ?? new JArray(p.Value)).Select(v => st.Options.FirstOrDefault(o => o.Id == Id(v.ToString(), "Option id") && o.QuestionId == q.Id && o.RecordState == "Active")).ToList();
                if (opts.Count == 0 || opts.Any(o => o == null)) throw new HubError("InvalidAnswer", "The answer does not belong to this question.");
                if (opts.Count > 1 && !string.Equals(q.AnswerType, "multiple", StringComparison.OrdinalIgnoreCase)) throw new HubError("InvalidAnswer", "Only one answer may be chosen.");
                chosen.AddRange(opts);
            }
            st.Engage(u, act, "Vote", string.Join(",", chosen.Select(o => o.Id)));
            // one vote per person and question: an option counts the people whose latest vote on its question chose it
            var votes = st.Analytics.Where(x => x.ActivityId == act.Id && x.AnalyticType == "Vote").ToList();
            foreach (var o in st.Options.Where(o => o.ActivityId == act.Id).ToList())
            {
                var ofQuestion = st.Options.Where(x => x.QuestionId == o.QuestionId).Select(x => x.Id.ToString()).ToList();
                long n = votes.GroupBy(x => x.PersonId).Count(g => g.LastOrDefault(x => ofQuestion.Any(x.Data1.Contains))?.Data1.Contains(o.Id.ToString()) == true);
                if (n != o.TotalVotesCount) { o.TotalVotesCount = n; o.Seq = st.Next(); }
            }
            act.VotesCount = votes.Select(x => x.PersonId).Distinct().Count();
            return new object[] { null, act.Id.ToString(), answers };
        }

        // ---------- posts ----------
        static Activity Incoming(Person u, JObject helper, out List<Target> targets)
        {
            var st = Store;
            var raw = helper?["Activity"] as JObject ?? throw new HubError("BadRequestException", "Activity is missing.");
            targets = (raw["GroupInfo"] as JArray)?.ToObject<List<Target>>();
            if (targets == null && raw["GroupInfo"]?.Type == JTokenType.String && raw["GroupInfo"].ToString().TrimStart().StartsWith("["))
                targets = Newtonsoft.Json.JsonConvert.DeserializeObject<List<Target>>(raw["GroupInfo"].ToString());
            raw = (JObject)raw.DeepClone();
            raw.Remove("GroupInfo");
            var act = raw.ToObject<Activity>();
            foreach (var t in targets ?? new List<Target>())
            {
                var g = st.Group(Id(t.GroupId, "Group id")) ?? throw new HubError("BadRequestException", "Unknown group " + t.GroupId);
                t.GroupId = g.Id.ToString(); t.GroupName = g.Name;
            }
            if (act.Id != Guid.Empty)
            {
                var old = st.Activities.FirstOrDefault(x => x.Id == act.Id);
                if (old != null)
                {
                    if (old.RecordState == "Delete") throw new HubError("NoDataFoundException", "This item has been deleted.");
                    if (old.CreatedByPersonId != u.Id && !st.IsAdminOf(u, old)) throw new HubError("ForbiddenException", "You are not authorized to edit this item.");
                    act.CreatedDateTime = old.CreatedDateTime; act.LikesCount = old.LikesCount; act.CommentsCount = old.CommentsCount; act.SharesCount = old.SharesCount;
                    act.VotesCount = old.VotesCount; act.ActualReachCount = old.ActualReachCount; act.ActualEngagedCount = old.ActualEngagedCount;
                    act.Status = act.Status ?? old.Status;
                    act.Targets = targets == null || targets.Count == 0 ? old.Targets : targets;
                    st.Activities[st.Activities.IndexOf(old)] = act;
                    return act;
                }
            }
            if (targets == null || targets.Count == 0) throw new HubError("BadRequestException", "Please select at least one group.");
            act.Targets = targets;
            act.CreatedDateTime = default;
            return act;
        }

        static string SaveImage(string folder, string name, byte[] data) =>
            data == null || data.Length == 0 ? null : Store.SaveFile(folder, name + (data.Length > 3 && data[0] == 0xFF && data[1] == 0xD8 ? ".jpg" : ".png"), data);

        static object Publish(Person u, string m, JObject helper, List<(Guid, string, object[])> pushes)
        {
            var st = Store;
            var act = Incoming(u, helper, out _);
            bool isNew = !st.Activities.Contains(act);
            if (act.Id == Guid.Empty) act.Id = Guid.NewGuid();
            string article = null;
            string ArticleText() => (helper["Article"] as JObject)?["DetailedData"]?.ToString() ?? "";
            byte[] image = helper["ImageBinaries"]?.Type == JTokenType.String ? Convert.FromBase64String(helper["ImageBinaries"].ToString()) : null;
            switch (m)
            {
                case "CreateOrUpdateAnnouncementAsync":
                    act.ActionType = "AnnouncementPublished";
                    act.Type = string.IsNullOrEmpty(act.Type) ? "text" : act.Type.ToLowerInvariant();
                    if (act.Type != "text")
                        foreach (var up in st.Uploads.Where(x => x.PersonId == u.Id && !x.Used && x.Time > DateTime.Now.AddHours(-1)).GroupBy(x => x.Time).OrderBy(g => g.Key).LastOrDefault() ?? Enumerable.Empty<Upload>())
                        {
                            if (up.ContentType.StartsWith("image")) act.ImageURL = up.Path; else act.URL = up.Path;
                            up.Used = true;
                        }
                    break;
                case "CreateOrUpdateVideoAsync":
                    act.ActionType = "AnnouncementPublished"; act.Type = "video";
                    if (!(act.URL ?? "").Contains("http") && Program.MimeOf(act.URL).StartsWith("image") && !Program.MimeOf(act.ImageURL).StartsWith("image"))
                        (act.URL, act.ImageURL) = (act.ImageURL, act.URL);
                    foreach (var up in st.Uploads.Where(x => x.PersonId == u.Id && (x.Path == act.URL || x.Path == act.ImageURL))) up.Used = true;
                    break;
                case "CreateOrUpdateGalleryAsync":
                {
                    act.ActionType = "ImageGallery";
                    var imgs = (helper["Base64ImageStrings"] as JArray)?.Select(x => x.ToString()).Where(x => x.Length > 0).ToList() ?? new List<string>();
                    if (imgs.Count == 0 && isNew) throw new HubError("BadRequestException", "Please select at least one image.");
                    if (imgs.Count > 0) act.URL = string.Join("~::~", imgs.Select((b, i) => SaveImage("Images/Gallery", act.Id.ToString("N") + "_" + i, Convert.FromBase64String(b))));
                    break;
                }
                case "CreateOrUpdateNewsAsync":
                    act.ActionType = "BlogPost"; act.F2 = act.F2 ?? "news";
                    act.ImageURL = SaveImage("Images/News", act.Id.ToString("N"), image) ?? act.ImageURL;
                    article = ArticleText();
                    break;
                case "CreateOrUpdateBenefitAsync":
                    act.ActionType = "BenefitPost";
                    act.ImageURL = SaveImage("Images/Benefits", act.Id.ToString("N"), image) ?? act.ImageURL;
                    article = ArticleText();
                    break;
                case "CreateOrUpdatePulseAsync":
                    if (act.ActionType != "ScheduleCreated" && act.ActionType != "ScheduleUpdated" && act.ActionType != "SurveyCreated" && act.ActionType != "KnowledgeGameCreated")
                        throw new HubError("BadRequestException", "Unknown pulse type " + act.ActionType);
                    if (isNew && !(helper["Options"] as JArray ?? new JArray()).Any()) throw new HubError("BadRequestException", "Please add the options.");
                    break;
            }
            var qs = (helper["Questions"] as JArray)?.ToObject<List<Question>>();
            var os = (helper["Options"] as JArray)?.ToObject<List<OptionModel>>();
            var art = st.Save(act, u, qs, os, article);
            if (art != null && (helper["Article"] as JObject)?["Category"] != null) art.Category = helper["Article"]["Category"].ToString();
            if (isNew) Push(pushes, st.Audience(act), p => st.View(act, p), muteCheck: act);
            return new
            {
                Activity = st.View(act, u),
                Questions = st.Questions.Where(q => q.ActivityId == act.Id).ToList(),
                Options = st.Options.Where(o => o.ActivityId == act.Id).Select(o => st.OptionView(o, u)).ToList(),
                Article = art,
            };
        }

        // ---------- conversations ----------
        static Message AddMessage(Person u, Activity act, Message msg)
        {
            if (string.IsNullOrWhiteSpace(msg.DetailedData) && string.IsNullOrEmpty(msg.ThumbnailUrl) && string.IsNullOrEmpty(msg.Url))
                throw new HubError("BadRequestException", "The message is empty.");
            if (msg.Id == Guid.Empty || Store.Messages.Any(x => x.Id == msg.Id)) msg.Id = Guid.NewGuid();
            msg.ActivityId = act.Id; msg.CreatedByPersonId = u.Id; msg.CreatedByPersonName = u.Name; msg.CreatedDateTime = DateTime.Now;
            msg.RecordState = "Active"; msg.FileStatus = 0; msg.F5 = null; msg.F6 = null; msg.Seq = Store.Next();
            if (msg.ContentTypeId == 0) msg.ContentTypeId = 1;
            Store.Messages.Add(msg);
            return msg;
        }

        static (Activity, Message) Conversation(Person u, JObject helper, string type, string status, List<(Guid, string, object[])> pushes)
        {
            var st = Store;
            if (helper?["Activity"] is JObject raw && (raw["GroupInfo"] == null || !raw["GroupInfo"].HasValues))
                raw["GroupInfo"] = JArray.FromObject(st.Own(u).Select(g => new Target { GroupId = g.ToString(), IsHierarchy = false }));
            var act = Incoming(u, helper, out _);
            bool isNew = !st.Activities.Contains(act);
            act.ActionType = string.IsNullOrEmpty(act.ActionType) ? type : act.ActionType;
            act.Status = isNew ? status : act.Status;
            var msg = (helper["Message"] as JObject)?.ToObject<Message>();
            if (msg == null && isNew) msg = new Message { DetailedData = act.RelevantDataDescription ?? act.RelevantDataTitle };
            st.Save(act, u, null, null, null);
            if (msg != null) AddMessage(u, act, msg);
            if (isNew) Push(pushes, st.Audience(act), p => st.View(act, p), muteCheck: act);
            return (act, msg);
        }

        // ---------- profile ----------
        static object UpdatePerson(Person u, JObject helper)
        {
            var st = Store;
            var d = helper?["PeopleData"] as JObject ?? throw new HubError("BadRequestException", "PeopleData is missing.");
            if (Id((string)d["Id"], "Person id") != u.Id) throw new HubError("ForbiddenException", "You can only update your own profile.");
            string Str(string k) => d[k]?.Type == JTokenType.Null ? null : d[k]?.ToString();
            if (!string.IsNullOrWhiteSpace(Str("Name"))) u.Name = Str("Name").Trim();
            foreach (var k in new[] { "Email", "Gender", "Salutation", "Address", "City", "State", "Country", "PinCode" })
                if (d[k] != null) typeof(Person).GetProperty(k).SetValue(u, Str(k));
            var mobile = Str("MobileNumber");
            if (!string.IsNullOrEmpty(mobile) && mobile != u.MobileNumber)
            {
                if (mobile.Length < 10 || !mobile.All(char.IsDigit) || st.People.Any(p => p.MobileNumber == mobile)) throw new HubError("BadRequestException", "This mobile number is invalid or already registered.");
                u.MobileNumber = mobile;
            }
            if (!string.IsNullOrWhiteSpace(Str("DOB")))
            {
                var dob = ParseClientTime(Str("DOB"));
                if (dob == null) foreach (var f in new[] { "MM/dd/yyyy hh:mm:ss tt", "MM/dd/yyyy HH:mm:ss", "dd-MM-yyyy HH:mm:ss", "dd-MM-yyyy", "dd/MM/yyyy" })
                    if (DateTime.TryParseExact(Str("DOB"), f, CultureInfo.InvariantCulture, DateTimeStyles.None, out var x)) { dob = x; break; }
                u.DOB = (dob ?? throw new HubError("BadRequestException", "Date of birth is not a date.")).Date;
            }
            if (d["PeopleCategoryIds"] is JArray cats) u.PeopleCategoryIds = cats.Select(x => Id(x.ToString(), "Category id")).ToList();
            if (helper["ImageBinaries"]?.Type == JTokenType.String && helper["ImageBinaries"].ToString().Length > 0)
                u.ImageURL = st.SaveFile("Images/ProfileImages", u.Id + "_BigImage.jpg", Convert.FromBase64String(helper["ImageBinaries"].ToString()));
            u.UpdatedDateTime = DateTime.Now; u.Seq = st.Next();
            return st.User(u);
        }
    }
}
