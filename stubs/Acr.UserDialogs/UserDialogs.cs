// Stand-in for Acr.UserDialogs (IUserDialogs, UserDialogs.Instance, AlertConfig, ConfirmConfig):
// nothing is shown; each alert and confirm is recorded, and a confirm answers yes unless a test queued another answer.
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Acr.UserDialogs
{
    public class AlertConfig
    {
        public string Title { get; set; }
        public string Message { get; set; }
        public string OkText { get; set; }
        public int? AndroidStyleId { get; set; }
    }

    public class ConfirmConfig
    {
        public string Title { get; set; }
        public string Message { get; set; }
        public string OkText { get; set; }
        public string CancelText { get; set; }
        public int? AndroidStyleId { get; set; }
    }

    public interface IUserDialogs
    {
        Task AlertAsync(AlertConfig config);

        Task<bool> ConfirmAsync(ConfirmConfig config);
    }

    public class UserDialogs : IUserDialogs
    {
        private readonly ConcurrentQueue<AlertConfig> _alerts = new ConcurrentQueue<AlertConfig>();
        private readonly ConcurrentQueue<ConfirmConfig> _confirms = new ConcurrentQueue<ConfirmConfig>();
        private readonly ConcurrentQueue<bool> _confirmAnswers = new ConcurrentQueue<bool>();

        public static IUserDialogs Instance { get; set; } = new UserDialogs();

        /// <summary>Alerts shown, oldest first.</summary>
        public IReadOnlyList<AlertConfig> Alerts => _alerts.ToArray();

        /// <summary>Confirms asked, oldest first.</summary>
        public IReadOnlyList<ConfirmConfig> Confirms => _confirms.ToArray();

        /// <summary>The answer the next confirm gets (yes when nothing is queued).</summary>
        public void QueueConfirmAnswer(bool answer) => _confirmAnswers.Enqueue(answer);

        public Task AlertAsync(AlertConfig config)
        {
            _alerts.Enqueue(config);
            return Task.CompletedTask;
        }

        public Task<bool> ConfirmAsync(ConfirmConfig config)
        {
            _confirms.Enqueue(config);
            // Unlike Acr.UserDialogs, no dialog is shown; the answer is the next queued one, or
            // true when none is queued.
            return Task.FromResult(!_confirmAnswers.TryDequeue(out var answer) || answer);
        }
    }
}
