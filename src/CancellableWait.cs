/// <summary>
/// Serves as an IEnumerator that a coroutine yields to wait a set number of seconds of Time.time,
/// ending early once Cancel is called. MoveNext returns true while the end time lies ahead and no
/// cancel is pending; when it returns false it flags a restart, so yielding the same instance again
/// clears the cancel and starts a fresh wait.
/// </summary>
public class CancellableWait : System.Collections.IEnumerator {
    private bool cancelled;
    private bool needsRestart;
    private float duration;
    private float endTime;
    public CancellableWait(float seconds) {
        cancelled = false;
        needsRestart = true;
        duration = seconds;
        // needsRestart is true, so the first MoveNext overwrites this end time: the wait counts
        // from the first MoveNext, not from construction.
        endTime = seconds + UnityEngine.Time.time;
    }
    public void Cancel() {
        cancelled = true;
    }
    public object Current {
        get => null;
    }
    public void Reset() {
        cancelled = false;
        endTime = duration + UnityEngine.Time.time;
    }
    public bool MoveNext() {
        bool waiting = KeepWaiting();
        if (!waiting) {
            needsRestart = true;
        }
        return waiting;
    }
    bool KeepWaiting() {
        if (needsRestart) {
            cancelled = false;
            endTime = UnityEngine.Time.time + duration;
            needsRestart = false;
        }
        return endTime > UnityEngine.Time.time && !cancelled;
    }
}
