/*
 * Prints a label, requests the server's queue data path as JSON text and writes whatever comes
 * back to the console, then returns a constant label string.
 */
using System;
using System.Net.Http;
using System.Threading.Tasks;

namespace PullTelax.Services
{
    public class GetQueues
    {
        public async Task<string> GetQueuesAsync()
        {
            Console.WriteLine("Queue");

            using var client = new HttpClient();

            client.BaseAddress = new Uri(Environment.GetEnvironmentVariable("TELAX_URL") ?? "http://10.100.101.161:7777/");
            var responseString = await client.GetStringAsync("Administrator/data/Queue?format=json");

            // Reached only when the request succeeds; any failure ends the method with a faulted
            // task before this line runs.
            Console.WriteLine(responseString);

            return "Queue";
        }
    }

    public record QueueRec(int Id, string UserName, string FirstName, string LastName, string EmailAddress);
}
