/*
 * Runs a loop that creates one instance of each of the four request classes on every pass, starts
 * each fetch, then waits one second before the next pass. Cancelling the host's stopping token
 * ends both the wait and the loop.
 */
using Microsoft.Extensions.Hosting;
using Microsoft.Extensions.Logging;
using PullTelax.Services;
using System;
using System.Threading;
using System.Threading.Tasks;

namespace PullTelax
{
    public class Worker : BackgroundService
    {
        protected override async Task ExecuteAsync(CancellationToken stoppingToken)
        {
            while (!stoppingToken.IsCancellationRequested)
            {
                var get_agents = new GetAgents();
                var get_agents_list = get_agents.GetAgentAsync();

                var get_agent_sessions = new GetAgentSessions();
                var get_agent_sessions_list = get_agent_sessions.GetAgentSessionsAsync();

                var get_agent_statuses = new GetAgentStatuses();
                var get_agent_statuses_list = get_agent_statuses.GetAgentStatusesAsync();

                var get_queues = new GetQueues();
                var get_queues_list = get_queues.GetQueuesAsync();

                // Passing stoppingToken lets shutdown end this wait at once rather than after up
                // to a second.
                await Task.Delay(1000, stoppingToken);
            }
        }
    }
}
