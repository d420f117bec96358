/*
 * Drives the notification use cases against queued JSON answers. Each test checks the unread count
 * kept on the stored user's NotificationBell, the value sent to the bell, and the route called.
 * Each test that uses the stored user sets Account.ActualUser first, because the use cases read
 * and write that user.
 */
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using RennoVik.App.Data.Account.Interfaces;
using RennoVik.App.Domain.Account;
using RennoVik.App.Domain.Common;
using RennoVik.App.UseCases.Notification;
using Xamarin.Forms;
using Xunit;

namespace App.Core.Tests
{
    /// <summary>The bell count lands on the stored user (not on a throw-away copy) and reaches the bell.</summary>
    public class NotificationBellTests : Core
    {
        /// <summary>
        /// Ids 2 and 3 are unread, so the expected count is 2. The ids are not in date order, which
        /// lets the sort test show reordering.
        /// </summary>
        private const string ThreeMessagesTwoUnread =
            "{\"isSuccess\":true,\"data\":[" +
            "{\"mensajeId\":1,\"fecha\":\"2024-01-01T10:00:00\",\"leido\":true}," +
            "{\"mensajeId\":2,\"fecha\":\"2024-03-01T10:00:00\",\"leido\":false}," +
            "{\"mensajeId\":3,\"fecha\":\"2024-02-01T10:00:00\",\"leido\":false}]}";

        /// <summary>
        /// A new repository is resolved on each access, so the asserts see what the use case left
        /// in the repository's store, not a field of one instance.
        /// </summary>
        private IAccountRepository Account => Get<IAccountRepository>();

        [Fact]
        public async Task GetNotifications_stores_the_unread_count_on_the_actual_user()
        {
            Account.ActualUser = new User { UserId = 7 };
            Api.Answer(ThreeMessagesTwoUnread);

            var count = await Get<GetNotifications>().Invoke(CancellationToken.None, Account.ActualUser);

            Assert.Equal(2, count);
            Assert.Equal(2, Account.ActualUser.NotificationBell);
            Assert.Equal("POST /api/notification/search", Api.Requests.Single().Request);
        }

        [Fact]
        public async Task MarkNotificationsAsRead_clears_the_stored_bell_and_tells_the_bell()
        {
            Account.ActualUser = new User { UserId = 7, NotificationBell = 5 };
            Api.Answer("{\"isSuccess\":true,\"data\":true}");
            int? bell = null;
            var subscriber = new object();
            // bell stays null unless a message arrives on "UpdateNotificationCountBell", so the
            // assert of 0 proves a message was sent.
            MessagingCenter.Subscribe<GenericMessage, int>(subscriber, "UpdateNotificationCountBell", (_, n) => bell = n);

            await Get<MarkNotificationsAsRead>().Invoke(CancellationToken.None, 7);
            // Unsubscribed straight after the call, so the handler cannot fire during later tests.
            MessagingCenter.Unsubscribe<GenericMessage, int>(subscriber, "UpdateNotificationCountBell");

            Assert.Equal(0, Account.ActualUser.NotificationBell);
            Assert.Equal(0, bell);
            Assert.Equal("POST /api/notification/7/markallasread", Api.Requests.Single().Request);
        }

        [Fact]
        public async Task SearchNotifications_marks_them_notified_clears_a_read_bell_and_sorts_newest_first()
        {
            Account.ActualUser = new User { UserId = 7, NotificationBell = 4 };
            // Two answers are queued, in request order: the search, then the state update. Both
            // messages are read, so the bell of 4 drops to 0.
            Api.Answer("{\"isSuccess\":true,\"data\":[" +
                       "{\"mensajeId\":1,\"fecha\":\"2024-01-01T10:00:00\",\"leido\":true}," +
                       "{\"mensajeId\":2,\"fecha\":\"2024-03-01T10:00:00\",\"leido\":true}]}");
            Api.Answer("{\"isSuccess\":true,\"data\":true}");

            var result = await Get<SearchNotifications>().Invoke(CancellationToken.None, Account.ActualUser);

            // Id 2 has the later fecha, so newest first gives 2 then 1.
            Assert.Equal(new int?[] { 2, 1 }, result.Data.Select(m => m.MensajeId));
            Assert.Equal(0, Account.ActualUser.NotificationBell);
            // The state update is the last request, sent after the search.
            Assert.Equal("POST /api/notification/state/update", Api.Requests.Last().Request);
        }

        [Fact]
        public async Task SearchNotifications_hands_back_an_empty_answer_without_an_error_dialog()
        {
            // A JSON null body is read as no result, which must not raise an alert.
            Api.Answer("null");

            var result = await Get<SearchNotifications>().Invoke(CancellationToken.None);

            Assert.Null(result);
            Assert.Empty(Dialogs.Alerts);
        }
    }
}
