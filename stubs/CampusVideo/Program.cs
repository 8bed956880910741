// Stand-in for the school's CampusVideo server: the two ASMX services (service.asmx, classes.asmx)
// that Models/Global.cs names, which can't be had here. Every answer is computed from the query and
// the data file campus.json; pins and watch history are kept while it runs.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.Json;
using System.Text.Json.Nodes;
using System.Xml.Linq;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Hosting;
using Microsoft.AspNetCore.Http;

namespace CampusVideo
{
    public static class Server
    {
        static void Main(string[] args)
        {
            Build(args).Run();
        }

        public static WebApplication Build(string[] args)
        {
            var builder = WebApplication.CreateBuilder(args);
            if (string.IsNullOrEmpty(builder.Configuration["urls"]))
                builder.WebHost.UseUrls("http://127.0.0.1:5080");
            var app = builder.Build();
            var campus = new Campus(JsonNode.Parse(File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "campus.json"))));
            app.MapGet("/CampusVideo/{service}.asmx/{method}", (string service, string method, HttpRequest request) =>
            {
                if (service != "service" && service != "classes")
                    return Results.NotFound();
                var json = campus.Answer(method, request.Query, request.Scheme + "://" + request.Host + "/CampusVideo/Attachments/");
                if (json == null)
                    return Results.NotFound();
                XNamespace tempuri = "http://tempuri.org/";
                return Results.Text("<?xml version=\"1.0\" encoding=\"utf-8\"?>" + new XElement(tempuri + "string", json).ToString(SaveOptions.DisableFormatting), "text/xml; charset=utf-8");
            });
            return app;
        }
    }

    class Campus
    {
        readonly JsonNode data;
        readonly Dictionary<int, List<string>> pins = new Dictionary<int, List<string>>();
        readonly Dictionary<int, List<string>> history = new Dictionary<int, List<string>>();

        public Campus(JsonNode data)
        {
            this.data = data;
        }

        IEnumerable<JsonNode> All(string name) => data[name].AsArray();

        static string Text(JsonNode node, string name) => node[name]?.ToString() ?? "";

        /// <summary>The JSON text of the answer, or null for a method the services don't have.</summary>
        public string Answer(string method, IQueryCollection query, string attachments)
        {
            lock (this)
            {
                var result = Call(method, query, attachments);
                return result?.ToJsonString();
            }
        }

        JsonNode Call(string method, IQueryCollection query, string attachments)
        {
            string Q(string name) => query[name].ToString();
            if (method == "Login")
            {
                return new JsonArray(All("users")
                    .Where(u => Text(u, "username") == Q("username") && Text(u, "password") == Q("password"))
                    .Select(u => (JsonNode)new JsonObject
                    {
                        ["Name"] = Text(u, "Name"), ["id"] = (int)u["id"], ["role"] = Text(u, "role"),
                        ["session"] = Text(u, "session"), ["class"] = Text(u, "class"), ["Image"] = Text(u, "Image")
                    }).ToArray());
            }
            if (method == "GetVideoDetails")
                return Videos(All("videos").Where(v => Text(v, "id") == Q("id")), attachments, true);
            if (method == "GetRelatedVideos")
            {
                // The videos of the student's class that share the video's subject, other than itself.
                var video = All("videos").FirstOrDefault(v => Text(v, "id") == Q("id"));
                var pupil = All("students").FirstOrDefault(s => Text(s, "id") == Q("studentid"));
                return Videos(All("videos").Where(v => video != null && pupil != null && v != video && Text(v, "subject_id") == Text(video, "subject_id")
                    && Text(v, "class_id") == Text(pupil, "class_id")), attachments);
            }

            var student = All("students").FirstOrDefault(s => Text(s, "id") == Q("id"));
            var known = Known();
            switch (method)
            {
                case "GetStudentDetails":
                    return student == null ? new JsonArray() : new JsonArray(student.DeepClone());
                case "GetAllVideos":
                    return Page(Videos(Matching(), attachments));
                case "GetDashboardVideos":
                    return Total("DashboardVideos", Matching().Count());
                case "GetVideosSuggestion":
                    return new JsonArray(Matching().Select(v => (JsonNode)new JsonObject { ["topic"] = Text(v, "topic") }).ToArray());
                case "GetAllSubjectForVideos":
                    var taught = Known().Select(v => Text(v, "subject_id")).ToList();
                    return new JsonArray(All("subjects").Where(s => taught.Contains(Text(s, "subject_id")))
                        .Select(s => (JsonNode)new JsonObject { ["subject_name"] = Text(s, "subject_name"), ["subject_id"] = Text(s, "subject_id") }).ToArray());
                case "GetAllVideosBySubject":
                    return Page(Videos(Known().Where(v => Text(v, "subject_id") == Q("subjectid")), attachments));
                case "GetTotalNumberVideosbySubject":
                    return Total("DashboardVideos", Known().Count(v => Text(v, "subject_id") == Q("subjectid")));
                case "BindPinVideo":
                    return Page(Videos(Listed(pins), attachments));
                case "BindTotalPinVideo":
                    return Total("TOtal", Listed(pins).Count());
                case "BindWatchHistory":
                    return Page(Videos(Listed(history), attachments));
                case "BindTotalHistoryVideo":
                    return Total("TOtal", Listed(history).Count());
                case "GetAllDocumentsLibrary":
                    return Page(new JsonArray(Documents().Select((d, i) => (JsonNode)new JsonObject
                    {
                        ["id"] = (int)d["id"], ["topic"] = Text(d, "topic"), ["Description"] = Text(d, "Description"), ["videourl"] = "",
                        ["Senton"] = Text(d, "Senton"), ["subject_name"] = Text(d, "subject_name"), ["RowNumber"] = i + 1,
                        ["Date"] = Text(d, "Date"), ["Attachment"] = attachments + Text(d, "Attachment")
                    }).ToArray()));
                case "GetTotalNumberDocuments":
                    return Total("DashboardVideos", Documents().Count());
                case "AddToWatchHistory":
                    return Record(history, true);
                case "AddtoPin":
                    return Record(pins, Q("status") == "1");
                default:
                    return null;
            }

            // The student's videos: those of the student's class, latest first.
            IEnumerable<JsonNode> Known() => student == null ? Enumerable.Empty<JsonNode>() : All("videos")
                .Where(v => Text(v, "class_id") == Text(student, "class_id")).OrderByDescending(v => Text(v, "Senton"));

            IEnumerable<JsonNode> Matching() => Known().Where(v => Text(v, "topic").Contains(Q("keyword"), StringComparison.OrdinalIgnoreCase));

            IEnumerable<JsonNode> Documents() => student == null ? Enumerable.Empty<JsonNode>() : All("documents")
                .Where(d => Text(d, "class_id") == Text(student, "class_id")).OrderByDescending(d => Text(d, "Senton"));

            // A student's pins or history, latest first, each video once.
            IEnumerable<JsonNode> Listed(Dictionary<int, List<string>> lists) =>
                student != null && lists.TryGetValue((int)student["id"], out var ids)
                    ? ids.Select(id => All("videos").First(v => Text(v, "id") == id)) : Enumerable.Empty<JsonNode>();

            JsonNode Record(Dictionary<int, List<string>> lists, bool add)
            {
                var video = All("videos").FirstOrDefault(v => Text(v, "id") == Q("videoid"));
                if (student == null || video == null)
                    return new JsonArray();
                var id = (int)student["id"];
                if (!lists.TryGetValue(id, out var ids))
                    lists[id] = ids = new List<string>();
                ids.Remove(Text(video, "id"));
                if (add)
                    ids.Insert(0, Text(video, "id"));
                return new JsonArray(new JsonObject { ["result"] = "1" });
            }

            JsonArray Page(JsonArray rows)
            {
                var number = int.TryParse(Q("pagenumber"), out var n) && n > 0 ? n : 1;
                var size = int.TryParse(Q("pagesize"), out var s) && s > 0 ? s : 10;
                return new JsonArray(rows.Skip((number - 1) * size).Take(size).Select(r => r.DeepClone()).ToArray());
            }
        }

        static JsonArray Total(string name, int count) => new JsonArray(new JsonObject { [name] = count.ToString() });

        JsonArray Videos(IEnumerable<JsonNode> videos, string attachments, bool withPin = false)
        {
            return new JsonArray(videos.Select((v, i) =>
            {
                var attachment = Text(v, "Attachment") == "" ? "" : attachments + Text(v, "Attachment");
                var row = new JsonObject
                {
                    ["id"] = Text(v, "id"), ["topic"] = Text(v, "topic"), ["videourl"] = Text(v, "videourl"), ["Senton"] = Text(v, "Senton"),
                    ["subject_name"] = Text(All("subjects").First(s => Text(s, "subject_id") == Text(v, "subject_id")), "subject_name"),
                    ["RowNumber"] = i + 1, ["Date"] = Text(v, "Date"), ["Attachment"] = attachment,
                    ["Description"] = Text(v, "Description"), ["AttachmentUrl"] = attachment
                };
                if (withPin)
                    row["pin_status"] = pins.Values.Any(p => p.Contains(Text(v, "id"))) ? "1" : "0";
                return (JsonNode)row;
            }).ToArray());
        }
    }
}
