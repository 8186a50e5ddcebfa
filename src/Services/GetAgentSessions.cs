/*
 * Prints a label, fetches JSON text from the server's session data path and writes the raw reply to
 * the console; the returned string is a fixed label, not the reply.
 */
using System;
using System.Net.Http;
using System.Threading.Tasks;

namespace PullTelax.Services
{
    public class GetAgentSessions
    {
        public async Task<string> GetAgentSessionsAsync()
        {
            Console.WriteLine("AgentSession");

            using var client = new HttpClient();

            // The base address must be set before the call below, because GetStringAsync with a
            // relative path fails when no base address exists.
            client.BaseAddress = new Uri(Environment.GetEnvironmentVariable("TELAX_URL") ?? "http://10.100.101.161:7777/");
            var responseString = await client.GetStringAsync("Administrator/data/AgentSession?format=json");

            Console.WriteLine(responseString);

            return "AgentSession";
        }
    }

    public record SessionRec(int Id, string UserName, string FirstName, string LastName, string EmailAddress);
}
