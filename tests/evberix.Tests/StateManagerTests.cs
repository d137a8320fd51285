/*
 * Checks that StartTransition sets NextState and IsTransitioning while CurrentState stays the
 * same, that CompleteTransition moves to the next state and clears the flag, and that
 * CancelTransition keeps the old state. Each event's handler receives the manager together with
 * the previous and attempted states.
 */
using System.Collections.Generic;
using Xunit;

namespace evberix.Tests
{
    public class StateManagerTests
    {
        [Fact]
        public void CompleteMovesToNextStateAndRaisesCompletedWithPreviousAndNext()
        {
            var sm = new StateManager();
            var seen = new List<string>();
            // Recording CurrentState inside each handler shows that Started fires before the state
            // changes and Completed after.
            sm.TransitionStarted += (s, p, n) => seen.Add($"started {p}->{n} current={s.CurrentState}");
            sm.TransitionCompleted += (s, p, n) => seen.Add($"completed {p}->{n} current={s.CurrentState}");

            sm.StartTransition(AppState.Connected);
            Assert.True(sm.IsTransitioning);
            // A new manager starts in Disconnected.
            Assert.Equal(AppState.Disconnected, sm.CurrentState);
            Assert.Equal(AppState.Connected, sm.NextState);
            sm.CompleteTransition();

            Assert.False(sm.IsTransitioning);
            Assert.Equal(AppState.Connected, sm.CurrentState);
            Assert.Equal(new[] { "started Disconnected->Connected current=Disconnected", "completed Disconnected->Connected current=Connected" }, seen);
        }

        [Fact]
        public void CancelKeepsCurrentStateAndRaisesCanceledWithAttemptedState()
        {
            var sm = new StateManager();
            sm.StartTransition(AppState.Connected);
            sm.CompleteTransition();
            AppState? canceledTo = null;
            // Attached after the first transition, so only the cancel is recorded; null would mean
            // the event never fired.
            sm.TransitionCanceled += (s, p, n) => canceledTo = n;

            sm.StartTransition(AppState.Calibrating);
            sm.CancelTransition();

            Assert.Equal(AppState.Calibrating, canceledTo);
            Assert.Equal(AppState.Connected, sm.CurrentState);
            Assert.False(sm.IsTransitioning);
        }
    }
}
