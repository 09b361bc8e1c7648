// Stand-in for the Facebook SDK for Unity (FB): the account that logs in comes from the JSON file named by OG_FB_ACCOUNT.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.Json;

namespace Facebook.Unity
{
    public delegate void InitDelegate();

    public static class FB
    {
        /// <summary>
        /// The account file: {"id", "name", "pictureUrl", "score", "publishPermission", "friends": [{"id",
        /// "name", "pictureUrl", "score", "playsGame"}]}.
        /// </summary>
        private class Account
        {
            public string id;
            public string name;
            public string pictureUrl;
            public long score;
            public bool playsGame;
            public bool publishPermission;
            public List<Account> friends = new List<Account>();
        }

        private static Account account;
        private static AccessToken token;
        private static int requestCount;

        private static string TokenPath
        {
            get { return Path.Combine(UnityEngine.Application.persistentDataPath, "FacebookToken.txt"); }
        }

        public static bool IsInitialized { get; private set; }

        /// <summary>
        /// Restores the login kept on the device, as the SDK does, while the account file still names that user.
        /// </summary>
        public static void Init(InitDelegate onInitComplete)
        {
            IsInitialized = true;
            Console.WriteLine("[Facebook] init");
            string path = Environment.GetEnvironmentVariable("OG_FB_ACCOUNT");
            if (File.Exists(TokenPath) && !string.IsNullOrEmpty(path) && File.Exists(path))
            {
                string[] kept = File.ReadAllLines(TokenPath);
                account = JsonSerializer.Deserialize<Account>(File.ReadAllText(path), new JsonSerializerOptions { IncludeFields = true });
                if (kept.Length == 2 && kept[0] == account.id)
                {
                    token = new AccessToken(account.id, kept[1].Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries).ToList());
                }
            }
            if (onInitComplete != null)
            {
                onInitComplete();
            }
        }

        public static void LogInWithReadPermissions(IEnumerable<string> permissions, FacebookDelegate<ILoginResult> callback)
        {
            // In this stub the callback runs before the call returns; the real SDK calls it later,
            // after its login dialog closes.
            Result result = LogIn(permissions, false);
            if (callback != null)
            {
                callback(result);
            }
        }

        public static void LogInWithPublishPermissions(IEnumerable<string> permissions, FacebookDelegate<ILoginResult> callback)
        {
            Result result = LogIn(permissions, true);
            if (callback != null)
            {
                callback(result);
            }
        }

        /// <summary>
        /// Reads the account file anew; no file is a cancelled login. Publish permissions are granted
        /// only when the account says so; what the same user granted before is kept while it still holds.
        /// </summary>
        private static Result LogIn(IEnumerable<string> permissions, bool publish)
        {
            string path = Environment.GetEnvironmentVariable("OG_FB_ACCOUNT");
            if (!IsInitialized)
            {
                Console.WriteLine("[Facebook] login failed: FB.Init() has not been called");
                return Result.Failed("FB.Init() has not been called");
            }
            if (string.IsNullOrEmpty(path) || !File.Exists(path))
            {
                Console.WriteLine("[Facebook] login cancelled");
                return Result.Cancel();
            }
            try
            {
                account = JsonSerializer.Deserialize<Account>(File.ReadAllText(path), new JsonSerializerOptions { IncludeFields = true });
            }
            catch (Exception e)
            {
                Console.WriteLine("[Facebook] login failed: " + e.Message);
                return Result.Failed(e.Message);
            }
            List<string> granted = new List<string>();
            if (token != null && token.UserId == account.id)
            {
                granted.AddRange(token.Permissions.Where(p => account.publishPermission || !p.StartsWith("publish_")));
            }
            if (!publish || account.publishPermission)
            {
                granted.AddRange(permissions.Except(granted));
            }
            token = new AccessToken(account.id, granted);
            File.WriteAllLines(TokenPath, new string[] { account.id, string.Join(",", granted) });
            Console.WriteLine("[Facebook] login " + account.name + " (" + account.id + "): " + string.Join(",", granted));

            Dictionary<string, object> answer = new Dictionary<string, object>();
            answer["user_id"] = account.id;
            answer["granted_permissions"] = string.Join(",", granted);
            Result result = new Result(answer);
            result.AccessToken = token;
            return result;
        }

        public static void LogOut()
        {
            token = null;
            account = null;
            File.Delete(TokenPath);
            Console.WriteLine("[Facebook] logout");
        }

        public static void API(string query, HttpMethod method, FacebookDelegate<IGraphResult> callback)
        {
            Result result = Graph(query, method);
            Console.WriteLine("[Facebook] " + method + " " + query + (result.Error == null ? "" : ": " + result.Error));
            if (callback != null)
            {
                callback(result);
            }
        }

        /// <summary>
        /// "/me", "/me/friends" (the friends who play) and "/app/scores" (me and those friends, best
        /// first); the query's limit=N caps the list.
        /// </summary>
        private static Result Graph(string query, HttpMethod method)
        {
            if (token == null)
            {
                return Result.Failed("An active access token must be used to query information about the current user.");
            }
            string[] parts = query.Split('?');
            string path = parts[0].TrimEnd('/');
            int limit = int.MaxValue;
            if (parts.Length > 1)
            {
                foreach (string parameter in parts[1].Split('&'))
                {
                    if (parameter.StartsWith("limit="))
                    {
                        limit = int.Parse(parameter.Substring(6));
                    }
                }
            }
            List<Account> players = account.friends.Where(f => f.playsGame).ToList();
            List<object> data = new List<object>();
            // Only these three GET paths are answered here and any other query fails, while the
            // real FB.API passes any query to the Graph API.
            if (method == HttpMethod.GET && path == "/me")
            {
                // "/me" gives id, name and picture whatever fields the query names, where the
                // Graph API returns only the fields asked for, id and name by default.
                return new Result(User(account, true));
            }
            else if (method == HttpMethod.GET && path == "/me/friends")
            {
                foreach (Account friend in players.Take(limit))
                {
                    data.Add(User(friend, true));
                }
            }
            else if (method == HttpMethod.GET && path == "/app/scores")
            {
                players.Insert(0, account);
                foreach (Account player in players.OrderByDescending(p => p.score).Take(limit))
                {
                    Dictionary<string, object> score = new Dictionary<string, object>();
                    score["user"] = User(player, false);
                    score["score"] = player.score;
                    data.Add(score);
                }
            }
            else
            {
                return Result.Failed("Unknown path components: " + method + " " + path);
            }
            Dictionary<string, object> answer = new Dictionary<string, object>();
            answer["data"] = data;
            return new Result(answer);
        }

        private static Dictionary<string, object> User(Account user, bool withPicture)
        {
            Dictionary<string, object> fields = new Dictionary<string, object>();
            fields["id"] = user.id;
            fields["name"] = user.name;
            if (withPicture)
            {
                Dictionary<string, object> picture = new Dictionary<string, object>();
                picture["url"] = user.pictureUrl;
                fields["picture"] = new Dictionary<string, object> { { "data", picture } };
            }
            return fields;
        }

        /// <summary>
        /// The player sends the request to every friend that the filters ("app_users",
        /// "app_non_users"; all when null) pick, or to the given ids; none to send to is a cancel.
        /// </summary>
        public static void AppRequest(string message, IEnumerable<string> to, IEnumerable<object> filters, IEnumerable<string> excludeIds, int? maxRecipients, string data, string title, FacebookDelegate<IAppRequestResult> callback)
        {
            Result result = Request(title + ": " + message, to, filters, excludeIds, maxRecipients);
            if (callback != null)
            {
                callback(result);
            }
        }

        private static Result Request(string text, IEnumerable<string> to, IEnumerable<object> filters, IEnumerable<string> excludeIds, int? maxRecipients)
        {
            if (token == null)
            {
                Console.WriteLine("[Facebook] app request failed: not logged in");
                return Result.Failed("not logged in");
            }
            List<string> ids = new List<string>();
            if (to != null)
            {
                ids.AddRange(to);
            }
            else
            {
                // Recipients are chosen here without a dialog, unlike the real SDK, where the
                // player picks them.
                foreach (Account friend in account.friends)
                {
                    if (Picked(friend, filters) && (excludeIds == null || !excludeIds.Contains(friend.id)))
                    {
                        ids.Add(friend.id);
                    }
                }
            }
            if (maxRecipients.HasValue && ids.Count > maxRecipients.Value)
            {
                ids = ids.GetRange(0, maxRecipients.Value);
            }
            if (ids.Count == 0)
            {
                Console.WriteLine("[Facebook] app request \"" + text + "\" cancelled: no one to send it to");
                return Result.Cancel();
            }
            Console.WriteLine("[Facebook] app request \"" + text + "\" to " + string.Join(",", ids));

            // Request ids here count up from 1 within the process, unlike the ids Facebook
            // assigns.
            requestCount++;
            Dictionary<string, object> answer = new Dictionary<string, object>();
            answer["request"] = requestCount.ToString();
            answer["to"] = ids.Cast<object>().ToList();
            Result result = new Result(answer);
            result.RequestID = requestCount.ToString();
            result.To = ids;
            return result;
        }

        private static bool Picked(Account friend, IEnumerable<object> filters)
        {
            if (filters != null && filters.Contains("app_users"))
            {
                return friend.playsGame;
            }
            if (filters != null && filters.Contains("app_non_users"))
            {
                return !friend.playsGame;
            }
            return true;
        }
    }
}
