/*
 * Tests the PullTelax fetch services and the host against a local HttpListener that answers every
 * request with one fixed JSON body and a status code the test can set. The constructor starts the
 * listener on a free loopback port, points TELAX_URL at it and sends console output to a
 * StringWriter, so each test checks the printed text and the last requested path. Dispose restores
 * the console and closes the listener, which ends the serving loop.
 */
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Hosting;
using PullTelax.Services;
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Net.Sockets;
using System.Text;
using System.Threading.Tasks;
using Xunit;

namespace PullTelax.Tests
{
    // Each test points TELAX_URL at an HttpListener on 127.0.0.1 and reads what the code prints.
    public class PullTelaxTests : IDisposable
    {
        /// <summary>
        /// Sent on every reply whatever the status, so the 500 test shows that a failing reply's
        /// body is not printed.
        /// </summary>
        private const string Body = "[{\"Id\":1,\"UserName\":\"jdoe\"}]";
        private readonly HttpListener listener = new HttpListener();
        private readonly StringWriter output = new StringWriter();
        private readonly TextWriter console = Console.Out;
        /// <summary>
        /// Serve reads this on each request, so a test sets it before making its call.
        /// </summary>
        private int status = 200;
        private string path;

        public PullTelaxTests()
        {
            // Binding port 0 lets the OS pick a free port, which is read and then released for
            // HttpListener to take.
            var probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            var url = $"http://127.0.0.1:{((IPEndPoint)probe.LocalEndpoint).Port}/";
            probe.Stop();
            listener.Prefixes.Add(url);
            listener.Start();
            Environment.SetEnvironmentVariable("TELAX_URL", url);
            Console.SetOut(output);
            _ = Serve();
        }

        private async Task Serve()
        {
            while (true)
            {
                HttpListenerContext context;
                // GetContextAsync throws once Dispose closes the listener, and catching that ends
                // the loop.
                try { context = await listener.GetContextAsync(); } catch { return; }
                // Only the latest request's path and query are kept, so checks on it cover the
                // last call.
                path = context.Request.Url.PathAndQuery;
                context.Response.StatusCode = status;
                await context.Response.OutputStream.WriteAsync(Encoding.UTF8.GetBytes(Body));
                context.Response.Close();
            }
        }

        public void Dispose()
        {
            Console.SetOut(console);
            listener.Close();
        }

        /// <summary>
        /// Each row gives the data path segment (also the printed label), the value the call must
        /// return, and the call itself.
        /// </summary>
        public static TheoryData<string, string, Func<Task<string>>> Services => new()
        {
            { "Agent", "GetAgent", () => new GetAgents().GetAgentAsync() },
            { "AgentSession", "AgentSession", () => new GetAgentSessions().GetAgentSessionsAsync() },
            { "AgentStatus", "AgentStatus", () => new GetAgentStatuses().GetAgentStatusesAsync() },
            { "Queue", "Queue", () => new GetQueues().GetQueuesAsync() },
        };

        [Theory]
        [MemberData(nameof(Services))]
        public async Task ServicePrintsLabelThenReplyAndReturnsFixedLabel(string label, string result, Func<Task<string>> fetch)
        {
            Assert.Equal(result, await fetch());
            // Expects exactly two lines: the label, then the body as received.
            Assert.Equal(label + Environment.NewLine + Body + Environment.NewLine, output.ToString());
            Assert.Equal("/Administrator/data/" + label + "?format=json", path);
        }

        [Fact]
        public async Task FailingReplyFaultsTaskAndPrintsNoReply()
        {
            status = 500;
            await Assert.ThrowsAsync<HttpRequestException>(() => new GetAgents().GetAgentAsync());
            Assert.Equal("Agent" + Environment.NewLine, output.ToString());
        }

        [Theory]
        [InlineData(200, Body)]
        [InlineData(500, "Fetching from the Telax server failed")]
        public async Task HostRunsWorkerPassesAndStopsPromptly(int reply, string shown)
        {
            status = reply;
            using var host = Program.CreateHostBuilder(Array.Empty<string>()).Build();
            await host.StartAsync();
            // The last entry is the body on a 200 reply or the failure message on a 500 reply.
            var labels = new[] { "Agent", "AgentSession", "AgentStatus", "Queue", shown };
            var clock = Stopwatch.StartNew();
            // Polls every 10 ms for up to 5 s until every expected text has been printed.
            while (!labels.All(output.ToString().Contains) && clock.ElapsedMilliseconds < 5000)
            {
                await Task.Delay(10);
            }
            Assert.All(labels, text => Assert.Contains(text, output.ToString()));

            clock.Restart();
            await host.StopAsync();
            Assert.True(clock.ElapsedMilliseconds < 500, $"stopping took {clock.ElapsedMilliseconds} ms");
            // A completed ExecuteTask shows that the worker's loop ended within the stop, not just
            // that StopAsync returned.
            Assert.True(host.Services.GetServices<IHostedService>().OfType<Worker>().Single().ExecuteTask.IsCompleted);
        }
    }
}
