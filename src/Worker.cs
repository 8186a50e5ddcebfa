/*
 * Runs a loop that creates one instance of each of the four request classes on every pass, starts
 * each fetch, then waits one second before the next pass. Cancelling the host's stopping token
 * ends both the wait and the loop.
 * Before the one-second wait, a pass waits for its fetches and logs any failure; cancelling ends
 * that wait too.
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
        private readonly ILogger<Worker> _logger;

        public Worker(ILogger<Worker> logger)
        {
            _logger = logger;
        }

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

                // Waiting for the fetches keeps them from piling up and reports each one that failed.
                var fetches = Task.WhenAll(get_agents_list, get_agent_sessions_list, get_agent_statuses_list, get_queues_list);
                try
                {
                    await fetches.WaitAsync(stoppingToken);
                }
                catch (Exception ex) when (!stoppingToken.IsCancellationRequested)
                {
                    _logger.LogError(fetches.Exception ?? ex, "Fetching from the Telax server failed");
                }

                // Passing stoppingToken lets shutdown end this wait at once rather than after up
                // to a second.
                await Task.Delay(1000, stoppingToken);
            }
        }
    }
}
