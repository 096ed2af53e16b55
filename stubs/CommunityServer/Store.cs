// Replacement of the app's back-end server: the in-memory state, loaded from seed.json, and its queries.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Project9Entities.Entities;

namespace CommunityServer
{
    public class Upload { public Guid PersonId; public string Path, FileName, ContentType; public long Size; public DateTime Time; public bool Used; }

    public class Store
    {
        public readonly object Lock = new object();
        public readonly string DataDir;
        public readonly Seed S;
        long seq;
        public long Seq => seq;
        public long Next() => ++seq;

        public List<Person> People = new List<Person>();
        public List<Activity> Activities = new List<Activity>();
        public List<Question> Questions = new List<Question>();
        public List<OptionModel> Options = new List<OptionModel>();
        public List<Message> Messages = new List<Message>();
        public List<Analytic> Analytics = new List<Analytic>();
        public List<Article> Articles = new List<Article>();
        public List<Chat> Chats = new List<Chat>();
        public List<Reward> Rewards = new List<Reward>();
        public List<Upload> Uploads = new List<Upload>();
        public List<JObject> Devices = new List<JObject>();
        public List<JObject> Logs = new List<JObject>();
        public HashSet<string> Mutes = new HashSet<string>();
        public Dictionary<string, (string Code, DateTime Expires)> Otps = new Dictionary<string, (string, DateTime)>();
        public Dictionary<string, (Guid PersonId, DateTime Expires)> Tokens = new Dictionary<string, (Guid, DateTime)>();
        public static readonly TimeSpan OtpLife = TimeSpan.FromMinutes(5), TokenLife = TimeSpan.FromDays(30);
        long articleNo;

        public static readonly JsonSerializer Json = JsonSerializer.Create(new JsonSerializerSettings { NullValueHandling = NullValueHandling.Ignore });
        public static JObject J(object o) => JObject.FromObject(o, Json);
        public static string Stamp(DateTime d) => d.ToString("MM/dd/yyyy HH:mm:ss", CultureInfo.InvariantCulture);

        public Store(string seedPath, string dataDir)
        {
            DataDir = dataDir;
            Directory.CreateDirectory(dataDir);
            S = JsonConvert.DeserializeObject<Seed>(File.ReadAllText(seedPath));
            // the files the seed's posts name ship in seed/ beside seed.json
            var files = Path.Combine(Path.GetDirectoryName(seedPath), "seed");
            foreach (var f in Directory.Exists(files) ? Directory.GetFiles(files, "*", SearchOption.AllDirectories) : new string[0])
                SaveFile(Path.GetDirectoryName(Path.GetRelativePath(files, f)), Path.GetFileName(f), File.ReadAllBytes(f));
            var now = DateTime.Now;
            foreach (var g in S.Groups)
            {
                g.CreatedDateTime = now; g.OrganizationId = S.Organization.Id; g.Seq = Next();
                g.ForeParentIds = string.Join("{#}", Ancestors(g.Id));
                g.IsParentGroup = S.Groups.Any(c => c.ParentId == g.Id);
            }
            foreach (var l in S.Levels) { l.CreatedDateTime = now; l.OrganizationId = S.Organization.Id; }
            foreach (var p in S.People) { AddPerson(p); p.IsAppInstalled = true; }
            foreach (var sp in S.Posts) SeedPost(sp);
        }

        public Person AddPerson(Person p)
        {
            if (p.Id == Guid.Empty) p.Id = Guid.NewGuid();
            p.CreatedDateTime = DateTime.Now; p.Seq = Next();
            if (S.Admins.TryGetValue(p.MobileNumber, out var adm)) p.AdminGroups = p.AdminGroups.Union(adm).ToList();
            if (p.MemberGroups.Count == 0 && p.AdminGroups.Count == 0) p.MemberGroups = S.DefaultGroups.ToList();
            People.Add(p);
            return p;
        }

        void SeedPost(SeedPost sp)
        {
            var by = People.First(p => p.Id == sp.CreatedByPersonId);
            var a = JObject.FromObject(sp).ToObject<Activity>();
            a.CreatedDateTime = a.AnalyticUpdatedDateTime = DateTime.Now.AddHours(-sp.HoursAgo);
            a.CreatedByPersonName = by.Name;
            if (sp.StartsInHours.HasValue) { a.FromDateTime = DateTime.Now.Date.AddHours(sp.StartsInHours.Value); a.ToDateTime = a.FromDateTime.Value.AddHours(2); }
            a.Targets = sp.Groups.Select(g => new Target { GroupId = g.ToString(), GroupName = Group(g).Name, IsHierarchy = true }).ToList();
            var qs = (sp.Questions ?? new List<SeedQuestion>()).Select(q => new Question { Title = q.Title, AnswerType = q.AnswerType, NumberOfOptions = q.Options.Count }).ToList();
            var os = (sp.Questions ?? new List<SeedQuestion>()).SelectMany(q => q.Options.Select(o => { o.F1 = q.Title; return o; })).ToList();
            if (sp.AudioSeconds.HasValue) SaveFile(Path.GetDirectoryName(a.URL), Path.GetFileName(a.URL), Wav(sp.AudioSeconds.Value));
            Save(a, by, qs, os, sp.Article);
            foreach (var c in sp.Comments ?? new List<string>())
                Engage(People.First(p => p.Id != by.Id), a, "Comment", c);
            foreach (var m in sp.Messages ?? new List<Message>())
            {
                m.Id = Guid.NewGuid(); m.ActivityId = a.Id; m.CreatedByPersonName = People.First(p => p.Id == m.CreatedByPersonId).Name;
                m.CreatedDateTime = a.CreatedDateTime.AddMinutes(Messages.Count(x => x.ActivityId == a.Id)); m.Seq = Next();
                Messages.Add(m);
            }
        }

        // ---------- groups and visibility ----------
        public Group Group(Guid id) => S.Groups.FirstOrDefault(g => g.Id == id);
        public IEnumerable<Guid> Ancestors(Guid id)
        {
            for (var g = Group(id); g != null && g.ParentId.HasValue; g = Group(g.ParentId.Value)) yield return g.ParentId.Value;
        }
        public bool IsUnder(Guid g, Guid anc) => g == anc || Ancestors(g).Contains(anc);
        public IEnumerable<Guid> Descendants(Guid id) => S.Groups.Where(g => g.Id != id && IsUnder(g.Id, id)).Select(g => g.Id);
        public HashSet<Guid> Own(Person p) => new HashSet<Guid>(p.AdminGroups.Concat(p.MemberGroups));
        /// <summary>Groups whose posts reach p: own groups, and everything below the groups p administers.</summary>
        public HashSet<Guid> Reach(Person p) => new HashSet<Guid>(Own(p).Concat(p.AdminGroups.SelectMany(Descendants)));

        static Guid G(string s) => Guid.TryParse(s, out var g) ? g : Guid.Empty;
        /// <summary>Queries and feedback are seen by their author and the admins of their groups only.</summary>
        public static bool IsConversation(Activity a) => a.ActionType == "Question" || a.ActionType == "Feedback";

        public bool Sees(Person p, Activity a)
        {
            if (a.RecordState == "Delete") return false;
            if (a.CreatedByPersonId == p.Id) return true;
            if (IsConversation(a)) return a.Targets.Any(t => p.AdminGroups.Any(g => IsUnder(G(t.GroupId), g)));
            var reach = Reach(p);
            return a.Targets.Any(t => reach.Any(g => g == G(t.GroupId) || (t.IsHierarchy && IsUnder(g, G(t.GroupId)))));
        }
        public bool IsAdminOf(Person p, Activity a) => a.Targets.Any(t => p.AdminGroups.Any(g => IsUnder(G(t.GroupId), g)));
        public List<Person> Audience(Activity a) => People.Where(p => p.Id != a.CreatedByPersonId && Sees(p, a)).ToList();

        // ---------- views (the JSON the app reads) ----------
        public JObject User(Person p) => J(new
        {
            p.Id, p.Name, p.Salutation, p.Email, p.MobileNumber, DOB = Stamp(p.DOB), p.Gender, p.ImageURL, p.Address, p.City, p.State,
            p.Country, p.PinCode, p.PeopleCategoryIds, AdminGroupIds = string.Join("{#}", p.AdminGroups), MemberGroupIds = string.Join("{#}", p.MemberGroups),
            TotalRewardPoints = (long?)p.Points, p.IsAppInstalled, OrganizationId = S.Organization.Id, IsAdmin = p.AdminGroups.Count > 0,
            p.CreatedDateTime, p.RecordState, Designation = p.Designation
        });

        public JObject Member(Person p) => J(new
        {
            p.Id, p.CreatedDateTime, p.CreatedByPersonId, p.RecordState, p.Name, p.MobileNumber, p.Email, MemberGroupIds = string.Join("{#}", Own(p)),
            p.City, p.State, p.Country, p.Address, TotalRewardPoints = (long?)p.Points, p.IsAppInstalled, F4 = p.ImageURL, F9 = p.Designation
        });

        public JObject GroupView(Group g)
        {
            var j = J(g);
            j["GroupMembersCount"] = People.Count(p => Own(p).Contains(g.Id));
            j["HierarchyMembersCount"] = People.Count(p => Own(p).Any(x => IsUnder(x, g.Id)));
            j["F9"] = S.Levels.FirstOrDefault(l => l.Id == g.LevelId)?.Name;
            return j;
        }

        public bool Likes(Person p, Activity a)
        {
            var last = Analytics.LastOrDefault(x => x.ActivityId == a.Id && x.PersonId == p.Id && (x.AnalyticType == "Like" || x.AnalyticType == "UnLike"));
            return last != null && last.AnalyticType == "Like";
        }

        public JObject View(Activity a, Person p)
        {
            var j = J(a);
            j["PotentialReachCount"] = Audience(a).Count;
            if (p != null && Likes(p, a)) j["F4"] = "Like";
            return j;
        }

        public JObject OptionView(OptionModel o, Person p)
        {
            var j = J(o);
            var vote = p == null ? null : Analytics.LastOrDefault(x => x.ActivityId == o.ActivityId && x.PersonId == p.Id && x.AnalyticType == "Vote");
            if (vote != null && vote.Data1.Contains(o.Id.ToString())) { j["F5"] = "voted"; j["F8"] = vote.CreatedDateTime.ToString(CultureInfo.InvariantCulture); }
            return j;
        }

        public AggAnalytic2Activity AggOf(Activity a) => new AggAnalytic2Activity
        {
            ActivityId = a.Id, LikesCount = a.LikesCount, CommentsCount = a.CommentsCount, SharesCount = a.SharesCount, VotesCount = a.VotesCount,
            ActualReachedCount = a.ActualReachCount, PotentialReachedCount = Audience(a).Count, ActualEngagedCount = a.ActualEngagedCount
        };

        // ---------- changes ----------
        /// <summary>Stores a new or edited activity with its questions, options and article; returns the article.</summary>
        public Article Save(Activity a, Person by, List<Question> qs, List<OptionModel> os, string articleText)
        {
            bool isNew = a.Id == Guid.Empty || !Activities.Any(x => x.Id == a.Id);
            if (a.Id == Guid.Empty) a.Id = Guid.NewGuid();
            if (a.CreatedDateTime == default) a.CreatedDateTime = DateTime.Now;
            a.AnalyticUpdatedDateTime = DateTime.Now;
            a.CreatedByPersonId = by.Id; a.CreatedByPersonName = by.Name; a.OrganizationId = S.Organization.Id;
            a.RecordState = "Active"; a.RelevantDataId = a.Id;
            a.GroupInfo = JsonConvert.SerializeObject(a.Targets);
            if (a.ActionType == "ScheduleCreated" && a.FromDateTime.HasValue)
            {
                a.F1 = Stamp(a.FromDateTime.Value);
                a.F2 = a.ToDateTime.HasValue ? Stamp(a.ToDateTime.Value) : null;
            }
            if (isNew) Activities.Add(a);
            a.Seq = a.AggSeq = Next();
            foreach (var q in qs ?? new List<Question>())
            {
                var old = Questions.FirstOrDefault(x => x.Id == q.Id && q.Id != Guid.Empty);
                if (q.RecordState == "Delete") { if (old != null) { Questions.Remove(old); Options.RemoveAll(o => o.QuestionId == old.Id); } continue; }
                if (old != null) Questions.Remove(old);
                if (q.Id == Guid.Empty) q.Id = Guid.NewGuid();
                q.ActivityId = a.Id; q.RecordState = "Active"; q.CreatedDateTime = old?.CreatedDateTime ?? DateTime.Now; q.CreatedByPersonId = by.Id; q.Seq = Next();
                Questions.Add(q);
            }
            foreach (var o in os ?? new List<OptionModel>())
            {
                var old = Options.FirstOrDefault(x => x.Id == o.Id && o.Id != Guid.Empty);
                if (o.RecordState == "Delete") { if (old != null) Options.Remove(old); continue; }
                if (old != null) { Options.Remove(old); o.TotalVotesCount = old.TotalVotesCount; }
                if (o.Id == Guid.Empty) o.Id = Guid.NewGuid();
                var q = Questions.FirstOrDefault(x => x.ActivityId == a.Id && (x.Id == o.QuestionId || x.Title == o.F1))
                        ?? Questions.FirstOrDefault(x => x.ActivityId == a.Id);
                o.ActivityId = a.Id; o.QuestionId = q?.Id ?? Guid.Empty; o.F1 = q?.Title ?? o.F1;
                o.RecordState = "Active"; o.CreatedDateTime = old?.CreatedDateTime ?? DateTime.Now; o.CreatedByPersonId = by.Id; o.Seq = Next();
                Options.Add(o);
            }
            foreach (var q in Questions.Where(x => x.ActivityId == a.Id)) q.NumberOfOptions = Options.Count(o => o.QuestionId == q.Id);
            Article art = Articles.FirstOrDefault(x => x.ActivityId == a.Id);
            if (articleText != null)
            {
                if (art == null) Articles.Add(art = new Article { Id = Guid.NewGuid(), ArticleId = ++articleNo, ActivityId = a.Id, CreatedDateTime = DateTime.Now, CreatedByPersonId = by.Id, CreatedByPersonName = by.Name });
                art.DetailedData = articleText; art.Seq = a.Seq; art.UpdatedDateTime = DateTime.Now;
                a.F10 = articleText;
            }
            a.PotentialReachCount = Audience(a).Count;
            if (isNew) Award(by, "Post");
            return art;
        }

        public void Touch(Activity a) => a.AggSeq = Next();

        /// <summary>Records one engagement of p with a and updates its counters.</summary>
        public void Engage(Person p, Activity a, string type, string data)
        {
            bool liked = Likes(p, a);
            Analytics.Add(new Analytic { Id = Guid.NewGuid(), ActivityId = a.Id, AnalyticType = type, PersonId = p.Id, PersonName = p.Name, CreatedByPersonId = p.Id, CreatedDateTime = DateTime.Now, Data1 = data });
            switch (type)
            {
                case "Like": if (!liked) { a.LikesCount++; Award(p, "Like"); } break;
                case "UnLike": if (liked) a.LikesCount--; break;
                case "Comment": a.CommentsCount++; Award(p, "Comment"); break;
                case "Share": a.SharesCount++; Award(p, "Share"); break;
                case "Vote": Award(p, "Vote"); break;
            }
            a.ActualEngagedCount = Engaged(a).Count;
            a.ActualReachCount = Analytics.Where(x => x.ActivityId == a.Id && x.AnalyticType == "Reached").Select(x => x.PersonId).Distinct().Count();
            a.AnalyticUpdatedDateTime = DateTime.Now; a.AnalyticUpdatedByPersonId = p.Id; a.AnalyticUpdatedByPersonName = p.Name;
            Touch(a);
        }

        static readonly string[] EngagedTypes = { "Like", "Comment", "Share", "Vote", "Play", "Read", "Engaged" };
        /// <summary>One row per person who engaged with a, typed "Engaged", at their first engagement.</summary>
        public List<Analytic> Engaged(Activity a) => Analytics.Where(x => x.ActivityId == a.Id && EngagedTypes.Contains(x.AnalyticType))
            .GroupBy(x => x.PersonId).Select(g => new Analytic { Id = g.First().Id, ActivityId = a.Id, AnalyticType = "Engaged", PersonId = g.Key, PersonName = g.First().PersonName, CreatedByPersonId = g.Key, CreatedDateTime = g.First().CreatedDateTime }).ToList();

        /// <summary>Gives p the points of the reward master named action, once per its IntervalHours.</summary>
        public void Award(Person p, string action)
        {
            var m = S.ActionTypes.FirstOrDefault(x => x.Name == action);
            if (m == null || m.RewardPoints == 0) return;
            if (m.IntervalHours > 0 && Rewards.Any(r => r.PersonId == p.Id && r.RewardId == m.Id && r.CreatedDateTime > DateTime.Now.AddHours(-m.IntervalHours))) return;
            Rewards.Add(new Reward { Id = Guid.NewGuid(), PersonId = p.Id, RewardId = m.Id, RewardName = m.CustomName ?? m.Name, RewardPoint = m.RewardPoints, CreatedDateTime = DateTime.Now, CreatedByPersonId = p.Id, Seq = Next() });
            p.Points = Rewards.Where(r => r.PersonId == p.Id).Sum(r => r.RewardPoint);
            p.Seq = Next();
        }

        // silence: 8 kHz, 16 bit, mono
        static byte[] Wav(int seconds)
        {
            int n = seconds * 16000;
            var ms = new MemoryStream();
            var w = new BinaryWriter(ms);
            w.Write("RIFF".ToCharArray()); w.Write(36 + n); w.Write("WAVEfmt ".ToCharArray()); w.Write(16); w.Write((short)1); w.Write((short)1);
            w.Write(8000); w.Write(16000); w.Write((short)2); w.Write((short)16); w.Write("data".ToCharArray()); w.Write(n); w.Write(new byte[n]);
            return ms.ToArray();
        }

        public string SaveFile(string folder, string name, byte[] data)
        {
            var rel = folder + "/" + name;
            var full = Path.Combine(DataDir, rel);
            Directory.CreateDirectory(Path.GetDirectoryName(full));
            File.WriteAllBytes(full, data);
            return rel;
        }

        public static long ParseSeq(string cursor, long max)
        {
            if (cursor != null && cursor.StartsWith("seq:") && long.TryParse(cursor.Substring(4), out var n) && n <= max) return n;
            return 0;
        }
    }
}
