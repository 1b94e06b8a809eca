// Stand-in for the Sakasho SDK (game-server client): login setting, errors, player, ranking and support-site calls.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.Json;
using UnityEngine;

namespace SakashoAPI
{
    public static class SakashoManager
    {
        public static void CreateInstance()
        {
            SakashoServer.EnsureRunner();
        }
    }
}

/// <summary>The device's saved login.</summary>
public static class SakashoLoginSetting
{
    /// <summary>The device's player id, 0 before the first login.</summary>
    public static int PlayerId
    {
        get { return PlayerPrefs.GetInt("SakashoPlayerId", 0); }
        set { PlayerPrefs.SetInt("SakashoPlayerId", value); }
    }
}

public class SakashoError
{
    /// <summary>The HTTP response code; 0 when the server could not be reached.</summary>
    public int ResponseCode { get; private set; }
    public string Message { get; private set; }

    public SakashoError(int responseCode, string message)
    {
        ResponseCode = responseCode;
        Message = message;
    }

    public override string ToString()
    {
        return "SakashoError(" + ResponseCode + "): " + Message;
    }
}

public static class SakashoPlayer
{
    /// <summary>Replies {"player_id":id}, with 0 when the device has no player on the server yet.</summary>
    public static void GetPlayerStatus(Action<string> onSuccess, Action<SakashoError> onError)
    {
        int playerId = SakashoLoginSetting.PlayerId;
        SakashoServer.Call(() => "{\"player_id\":" + (SakashoServer.PlayerExists(playerId) ? playerId : 0) + "}", onSuccess, onError);
    }

    /// <summary>Replies {"player_id":id} of the new player.</summary>
    public static void CreatePlayer(Action<string> onSuccess, Action<SakashoError> onError)
    {
        SakashoServer.Call(() => "{\"player_id\":" + SakashoServer.CreatePlayer() + "}", onSuccess, onError);
    }
}

public static class SakashoRegularRanking
{
    /// <summary>The players' best scores (UserInfoData.BestScore), best first; one request a minute per player.</summary>
    public static void GetRegularRankingTopRanks(string rankingName, string rankingKey, int page, int limit, Action<string> onSuccess, Action<SakashoError> onError)
    {
        string playerId = SakashoLoginSetting.PlayerId.ToString();
        SakashoServer.Call(() =>
        {
            var store = SakashoServer.LoadStore();
            DateTime now = DateTime.UtcNow;
            DateTime last;
            if (store.RankingTimes.TryGetValue(playerId, out last) && now - last < TimeSpan.FromMinutes(1))
            {
                throw new SakashoServer.Failure(409, "one ranking request a minute");
            }
            store.RankingTimes[playerId] = now;
            SakashoServer.SaveStore(store);

            var scores = new List<(int id, long score)>();
            for (int i = 0; i < store.Players.Count; i++)
            {
                string json;
                if (!store.Players[i].TryGetValue("UserInfoData", out json)) continue;
                long best = 0;
                foreach (JsonElement entry in JsonDocument.Parse(json).RootElement.EnumerateArray())
                {
                    JsonElement score;
                    if (entry.TryGetProperty("BestScore", out score)) best = Math.Max(best, long.Parse(score.ToString()));
                }
                if (best > 0) scores.Add((i + 1, best));
            }
            var sorted = scores.OrderByDescending(s => s.score).ThenBy(s => s.id).ToList();
            var ranks = new List<object>();
            int rank = 0;
            for (int i = 0; i < sorted.Count; i++)
            {
                if (i == 0 || sorted[i].score != sorted[i - 1].score) rank = i + 1;
                ranks.Add(new { player_id = sorted[i].id, rank = rank, score = sorted[i].score });
            }
            return JsonSerializer.Serialize(new { regular_ranking_ranks = ranks.Skip((page - 1) * limit).Take(limit) });
        }, onSuccess, onError);
    }
}

public static class SakashoSupportSite
{
    public static void GetOriginalTemplateURL(string templateName, Action<string> onSuccess, Action<SakashoError> onError)
    {
        TemplateURL("original", templateName, onSuccess, onError);
    }

    public static void GetCommonTemplateURL(string templateName, Action<string> onSuccess, Action<SakashoError> onError)
    {
        TemplateURL("common", templateName, onSuccess, onError);
    }

    /// <summary>Replies url_with_token and sss_temporary_token for a page of the support site (env SAKASHO_SITE, default local).</summary>
    private static void TemplateURL(string kind, string templateName, Action<string> onSuccess, Action<SakashoError> onError)
    {
        string site = Environment.GetEnvironmentVariable("SAKASHO_SITE");
        if (string.IsNullOrEmpty(site)) site = "http://127.0.0.1:8080";
        string token = "player" + SakashoLoginSetting.PlayerId;
        string url = site.TrimEnd('/') + "/" + kind + "/" + templateName + "?sss_temporary_token=" + token;
        SakashoServer.Call(() => JsonSerializer.Serialize(new Dictionary<string, string> { { "url_with_token", url }, { "sss_temporary_token", token } }), onSuccess, onError);
    }
}
