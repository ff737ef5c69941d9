using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using Fenralor.Utils;
using Fenralor.Utils.Data;
using Fenralor.Utils.Downloads;
using Fenralor.Utils.ErrorHandling;
using Fenralor.Utils.Events;
using Fenralor.Utils.Flow;
using Fenralor.Utils.NodeRuntime;
using Fenralor.Utils.Server;
using Fenralor.Utils.Services;
using Fenralor.Utils.Social;
using Fenralor.Utils.Users;
using Steamworks;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Game.Tests
{
    /// <summary>
    /// An HTTP server on 127.0.0.1 that answers every request with the given status and body, or
    /// never answers when the status is 0; it counts the requests.
    /// </summary>
    public sealed class LocalHttpServer : IDisposable
    {
        /// <summary>
        /// The listener is shared by the constructor, the serving thread and Dispose.
        /// </summary>
        private readonly HttpListener listener = new HttpListener();
        /// <summary>
        /// A public field so the serving thread can increment it with Interlocked while the test
        /// thread reads it.
        /// </summary>
        public int Requests;
        public string Url { get; }

        /// <summary>
        /// With status 0 requests are counted but never answered. Any other status is answered with
        /// that status and, if given, the body.
        /// </summary>
        public LocalHttpServer(int status, byte[] body = null)
        {
            // Binding port 0 lets the OS pick a free port. The probe is stopped right after so the
            // HttpListener can take that port.
            var probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            Url = "http://127.0.0.1:" + ((IPEndPoint)probe.LocalEndpoint).Port + "/";
            probe.Stop();
            listener.Prefixes.Add(Url);
            listener.Start();
            // A background thread does not keep the test process alive if Dispose is never
            // reached.
            new Thread(() =>
            {
                try
                {
                    while (true)
                    {
                        // Blocks until a request arrives. This is where Abort interrupts the loop.
                        HttpListenerContext context = listener.GetContext();
                        Interlocked.Increment(ref Requests);
                        // The response is left open, so the client waits until its own timeout
                        // gives up.
                        if (status == 0) continue;
                        context.Response.StatusCode = status;
                        if (body != null) context.Response.OutputStream.Write(body, 0, body.Length);
                        context.Response.Close();
                    }
                }
                catch (Exception) { }
            }) { IsBackground = true }.Start();
        }

        public void Dispose() { listener.Abort(); }
    }

    [Collection("Engine")]
    public class PlatformServiceTests : IDisposable
    {
        /// <summary>
        /// One folder per test instance holds both the "data" and the "cloud" subfolders, so a
        /// single delete removes everything.
        /// </summary>
        private readonly string folder = Path.Combine(Path.GetTempPath(), "platform-tests-" + Guid.NewGuid().ToString("N"));
        private readonly List<LocalHttpServer> servers = new List<LocalHttpServer>();

        public PlatformServiceTests()
        {
            Restart();
        }

        public void Dispose()
        {
            // Stopping every listener frees its port and ends its serving thread.
            servers.ForEach(s => s.Dispose());
            // Cleared so the cloud folder of a deleted temp directory stays unset after the test.
            SteamAPI.CloudFolder = null;
            Application.persistentDataPath = null;
            if (Directory.Exists(folder)) Directory.Delete(folder, true);
        }

        private void Restart()
        {
            Engine.Clean();
            Application.persistentDataPath = Path.Combine(folder, "data");
        }

        private static T Get<T>() where T : IService
        {
            return GlobalServiceLocator.Instance.Get<T>();
        }

        private LocalHttpServer Server(int status, byte[] body = null)
        {
            var server = new LocalHttpServer(status, body);
            servers.Add(server);
            return server;
        }

        /// <summary>
        /// Steps frames at the wall clock's pace until done (at most ten seconds).
        /// </summary>
        private static void StepRealtime(Func<bool> done)
        {
            // 600 passes of about 16 ms each give roughly ten seconds of wall time, and the loop
            // stops as soon as done returns true.
            for (int i = 0; i < 600 && !done(); i++)
            {
                EngineLoop.Step();
                Thread.Sleep(16);
            }
        }

        private static PingServer Ping(string url, float timeout = 10f)
        {
            // The ping accepts only a "204" answer. APingIsRepeatedAtItsInterval relies on the 120
            // passed here, since it steps 119 × 60 frames and expects no request yet.
            return new PingServer(url + "generate_204", Get<CurrentTimeService>(), Get<CoroutineService>(), timeout, 120, Get<UnityCallbackService>(), false, "204");
        }

        private static Error Check(PingServer ping, bool requiresLogin)
        {
            Error answer = null;
            bool answered = false;
            // The error passed to the callback is null on success. Check returns that error, and
            // the assert fails if no answer comes within StepRealtime's limit.
            new ConnectionChecker(Get<CoroutineService>(), ping, Get<SocialLoginService>(), 5f)
                .CheckConnection((success, error) => { answered = true; answer = error; }, requiresLogin);
            StepRealtime(() => answered);
            Assert.True(answered);
            return answer;
        }

        [Fact]
        public void ConnectionCheckPingsTheServerAndThenAsksForALogin()
        {
            LocalHttpServer server = Server(204);
            // The variable is set only while the locator creates the PingServer and is cleared in
            // finally, so no later test sees it.
            Environment.SetEnvironmentVariable("PING_SERVER_URL", server.Url + "generate_204");
            PingServer ping;
            try { ping = Get<PingServer>(); }
            finally { Environment.SetEnvironmentVariable("PING_SERVER_URL", null); }

            // The ping succeeds, but a check that requires login still fails until the user is
            // signed in.
            Assert.Equal(ConnectionChecker.ERROR_NOT_LOGGED_IN, Check(ping, true).ErrorCode);
            Assert.True(ping.HasConnection);
            Get<SocialLoginService>().Login(null);
            Assert.Null(Check(ping, true));
            // Both checks together made a single request, so the second check reuses the first
            // ping's result.
            Assert.Equal(1, server.Requests);
        }

        [Fact]
        public void APingThatTimesOutOrAnswersWithAnotherStatusIsNoConnection()
        {
            PingServer silent = Ping(Server(0).Url, 1f);
            silent.Ping();
            // There is no sleeping here. Stepping 61 frames is enough for the 1-second timeout to
            // end the ping.
            EngineLoop.Step(61);
            Assert.False(silent.IsBusy);
            Assert.False(silent.HasConnection);

            // 200 is not the expected "204", so the server answering still counts as no
            // connection.
            PingServer wrongStatus = Ping(Server(200).Url);
            Assert.Equal(ConnectionChecker.ERROR_NO_INTERNET_CONNECTION, Check(wrongStatus, false).ErrorCode);
            Assert.False(wrongStatus.HasConnection);
        }

        [Fact]
        public void APingIsRepeatedAtItsInterval()
        {
            LocalHttpServer server = Server(204);
            PingServer ping = Ping(server.Url);
            EngineLoop.Step(60 * 119);
            Assert.Equal(0, server.Requests);
            StepRealtime(() => ping.HasConnection);
            Assert.Equal(1, server.Requests);
            // A successful ping also gives the service the server's time.
            Assert.True(ping.HasRetrievedServerTime);
        }

        [Fact]
        public void AMessagesCustomButtonActionIsOpenedByTheListenerOfTheMainScene()
        {
            var logs = new List<string>();
            Action<LogType, string> log = (type, message) => logs.Add(message);
            // Collects every log message so the call opened by the listener can be checked.
            Debug.LogReceived += log;
            Scenes.BuildMain();
            // Exactly one object in the built main scene carries the Swrve custom button listener.
            // Single fails if there are none or several.
            EngineLoop.FindAll().Select(g => g.GetComponent<SwrveUnity.Messaging.ISwrveCustomButtonListener>()).Single(l => l != null).OnAction("https://example.com/offer");
            // The handler is removed before the assert, so a failure does not leave it attached
            // for other tests.
            Debug.LogReceived -= log;
            Assert.Contains("OpenURL: https://example.com/offer", logs);
        }

        [Fact]
        public void SocialSignInUnlocksAchievementsAndPostsScoresOnlyWhenSignedIn()
        {
            SocialService social = Get<SocialService>();
            var answers = new List<bool>();
            social.ReportScore(10, "Moves", answers.Add);
            Get<SocialLoginService>().Login((success, silent, error, data) => answers.Add(success));
            social.ReportProgress("FirstWin", 100, answers.Add);
            social.ReportScore(42, "Moves", answers.Add);
            // The score before sign-in is refused (false), while the sign-in, the achievement and
            // the later score all succeed.
            Assert.Equal(new[] { false, true, true, true }, answers);

            long[] scores = null;
            // Only the accepted score of 42 is stored, and the refused 10 never appears.
            social.LoadScores("Moves", s => scores = s.Select(x => x.value).ToArray());
            Assert.Equal(new long[] { 42 }, scores);
        }

        [Fact]
        public void AnAvatarIsDownloadedOnceAndShownAgainFromTheCache()
        {
            byte[] png = new byte[] { 0x89, (byte)'P', (byte)'N', (byte)'G', 13, 10, 26, 10, 0, 0, 0, 13, (byte)'I', (byte)'H', (byte)'D', (byte)'R', 0, 0, 0, 64, 0, 0, 0, 32 };
            LocalHttpServer server = Server(200, png);
            AvatarImageDownloadService avatars = Get<AvatarImageDownloadService>();
            Image first = new GameObject("First").AddComponent<Image>();
            Image second = new GameObject("Second").AddComponent<Image>();

            avatars.LoadAvatar(first, server.Url + "avatar.png");
            StepRealtime(() => first.sprite != null);
            // the second image shows the failed placeholder first, then the cached avatar untinted
            avatars.LoadAvatar(second, "");
            avatars.LoadAvatar(second, server.Url + "avatar.png");

            // The second image gets the cached sprite without a new request, because Requests
            // stays at one.
            Assert.Equal(new Rect(0, 0, 64, 32), second.sprite.rect);
            // The white color shows the tint of the failed placeholder was removed.
            Assert.Equal(Color.white, second.color);
            Assert.Equal(1, server.Requests);
        }

        private static DataContainer[] Rewards(params bool[] completed)
        {
            // Builds one container per flag, each holding a "completed" bool, in the shape the
            // save packets use.
            return completed.Select(c => { var r = new DataContainer(); r.Set("completed", c); return r; }).ToArray();
        }

        private static bool[] Completed(string identifier)
        {
            return Get<LocalDataManager>().GetDataPacket(identifier).GetDataContainerArray("data").Select(r => r.GetBool("completed")).ToArray();
        }

        private void WriteCloud(string identifier, params bool[] completed)
        {
            // Writes a packet straight into the cloud folder as "identifier.dat", as if another
            // copy of the game had saved it.
            var packet = new DataPacket(identifier, null);
            packet.Set("data", Rewards(completed));
            File.WriteAllText(Path.Combine(folder, "cloud", identifier + ".dat"), DataContainerJSONSerializer.Serialize(packet));
        }

        [Fact]
        public void SteamCloudGetsEachSaveAndANewerCloudCopyIsMergedOnTheNextStart()
        {
            SteamAPI.CloudFolder = Path.Combine(folder, "cloud");
            // Obtained before the save so that save is mirrored to the cloud folder, which the
            // next assert reads.
            Get<GameRemoteStorageService>();
            DataPacket won = Get<LocalDataManager>().GetDataPacket("Dubai_01");
            won.Set("data", Rewards(true, false));
            Get<LocalDataManager>().Save(won);
            Assert.Contains("\"completed\":true", File.ReadAllText(Path.Combine(folder, "cloud", "Dubai_01.dat")));

            // The cloud copy is written after the local save, and on the next start its extra
            // completed reward shows up locally.
            WriteCloud("Dubai_01", true, true);
            Restart();
            Get<GameRemoteStorageService>();
            Assert.Equal(new[] { true, true }, Completed("Dubai_01"));

            Get<SteamAchievementsService>().SetAchievement("FIRST_WIN");
            // Achievements are written one per line to stats/achievements.txt under the cloud
            // folder.
            Assert.Equal(new[] { "FIRST_WIN" }, File.ReadAllLines(Path.Combine(folder, "cloud", "stats", "achievements.txt")));
        }

        [Fact]
        public void ACloudCopyOlderThanTheLocalSaveKeepsTheLocalProgress()
        {
            SteamAPI.CloudFolder = Path.Combine(folder, "cloud");
            DataPacket local = Get<LocalDataManager>().GetDataPacket("Dubai_01");
            local.Set("data", Rewards(true, true, false));
            Get<LocalDataManager>().Save(local);
            // The storage service has not been obtained in this test, so the local save did not
            // create the cloud folder and it is made here.
            Directory.CreateDirectory(SteamAPI.CloudFolder);
            WriteCloud("Dubai_01", false, false, true);

            Restart();
            Get<GameRemoteStorageService>();
            // The result has a reward marked completed wherever either copy has it: local (true,
            // true, false) and cloud (false, false, true) give (true, true, true).
            Assert.Equal(new[] { true, true, true }, Completed("Dubai_01"));
        }

        [Fact]
        public void TheSettingsRateButtonAsksForTheReviewOnceUntilItClosesAndYesIsRecorded()
        {
            var entered = new List<string>();
            // Records the name of every flow state entered, in order, for the final assert.
            Get<GlobalEvents>().Subscribe<OnStateEnteredEvent>(e => entered.Add(e.State.Name));
            FlowLayerStack stack = Engine.AppFlow();
            EngineLoop.Step();
            // The event is sent on the channel of the activator's top layer, which is where the
            // settings transition is handled.
            Engine.Channel((LayerActivator)stack.Activator.TopLayer).Invoke(new GoToSettingsEvent());
            EngineLoop.Step(2);

            Button rate = EngineLoop.Find("RateAppButton").GetComponent<Button>();
            // Two clicks before any frame is stepped open the review popup only once, as the
            // expected list shows.
            rate.onClick.Invoke();
            rate.onClick.Invoke();
            EngineLoop.Step();
            EngineLoop.Find("YesButton").GetComponent<Button>().onClick.Invoke();
            EngineLoop.Step();
            Assert.True(Get<RateAppService>().HasAppBeenRated);
            // After Yes has been recorded, another click still enters ReviewPopup and
            // RequestReview again.
            rate.onClick.Invoke();
            Assert.Equal(new[] { "ChapterSelect", "Settings", "ReviewPopup", "RequestReview", "ReviewPopup", "RequestReview" }, entered);
        }
    }
}
