/*
 * Prints a label, fetches the agent data path from the server as JSON text and writes the raw
 * reply to the console, then returns a fixed label instead of the reply.
 */
using System;
using System.Net.Http;
using System.Threading.Tasks;

namespace PullTelax.Services
{
    public class GetAgents
    {
        public async Task<string> GetAgentAsync()
        {
            Console.WriteLine("Agent");
            
            using var client = new HttpClient();

            client.BaseAddress = new Uri(Environment.GetEnvironmentVariable("TELAX_URL") ?? "http://10.100.101.161:7777/");
            // GetStringAsync throws on a non-success status, so a failed request skips the print
            // and faults the returned task.
            var responseString = await client.GetStringAsync("Administrator/data/Agent?format=json");

            Console.WriteLine(responseString);

            return "GetAgent";
        }
    }

    public record Agent(int Id, string UserName, string FirstName, string LastName, string EmailAddress);
}
