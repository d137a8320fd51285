using System;

/// <summary>
/// Holds the application state. A transition is started, then completed or canceled: the current
/// state keeps its old value until CompleteTransition, and CancelTransition leaves it as it was.
/// Handlers are raised on the caller's thread, which may be a worker thread.
/// </summary>
public class StateManager
{
    private readonly object _lock = new object();

    public AppState CurrentState { get; private set; } = AppState.Disconnected;
    public AppState NextState { get; private set; } = AppState.Disconnected;
    public bool IsTransitioning { get; private set; }

    public event Action<StateManager, AppState, AppState> TransitionStarted;
    public event Action<StateManager, AppState, AppState> TransitionCompleted;
    public event Action<StateManager, AppState, AppState> TransitionCanceled;

    public void StartTransition(AppState next)
    {
        AppState prev;
        lock (_lock)
        {
            prev = CurrentState;
            NextState = next;
            IsTransitioning = true;
        }
        TransitionStarted?.Invoke(this, prev, next);
    }

    public void CompleteTransition()
    {
        AppState prev, next;
        lock (_lock)
        {
            if (!IsTransitioning) return;
            prev = CurrentState;
            next = NextState;
            CurrentState = next;
            IsTransitioning = false;
        }
        TransitionCompleted?.Invoke(this, prev, next);
    }

    public void CancelTransition()
    {
        AppState prev, next;
        lock (_lock)
        {
            if (!IsTransitioning) return;
            prev = CurrentState;
            next = NextState;
            NextState = CurrentState;
            IsTransitioning = false;
        }
        TransitionCanceled?.Invoke(this, prev, next);
    }
}
