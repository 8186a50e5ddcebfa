/*
 * Prints a label, downloads the JSON text at the server's status data path and echoes it to the
 * console; the task's result is a fixed label rather than the downloaded text.
 */
using System;
using System.Net.Http;
using System.Threading.Tasks;

namespace PullTelax.Services
{
    public class GetAgentStatuses
    {
        public async Task<string> GetAgentStatusesAsync()
        {
            Console.WriteLine("AgentStatus");

            using var client = new HttpClient();

            client.BaseAddress = new Uri(Environment.GetEnvironmentVariable("TELAX_URL") ?? "http://10.100.101.161:7777/");
            // The first await hands control back to the caller, so the label above is already
            // printed before this request completes.
            var responseString = await client.GetStringAsync("Administrator/data/AgentStatus?format=json");

            Console.WriteLine(responseString);

            return "AgentStatus";
        }
    }

    public record StatusRec(int Id, string UserName, string FirstName, string LastName, string EmailAddress);
}
