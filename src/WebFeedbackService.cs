/*
 * Runs feedback service jobs one at a time on the thread pool: an availability check that fetches
 * the service URL, and a report submission. RunInBackground claims the busy flag under busyLock,
 * stores the caller's callback and queues the worker. The worker's response handler calls
 * Complete, which clears the flag and posts the callback plus a state-change notice to the update
 * loop. Availability and busy state sit behind separate locks, so either property can be read
 * while a worker holds the other. Initialize must set the URL before a check is started.
 */
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Threading;

internal class WebFeedbackService : FeedbackServiceBase
{
    private string serviceUrl;
    private System.Action stateChanged;
    private object availabilityLock;
    private object busyLock;
    private bool isAvailable;
    private bool isBusy;
    private System.Action<bool> pendingCallback;


    public WebFeedbackService()
    {
        availabilityLock = new object();
        busyLock = new object();
    }


    public void Startup()
    {
        throw new System.Exception("Stop threads...");
    }

    public void CheckServiceAvailable(System.Action<bool> callback)
    {
        RunInBackground(CheckAvailabilityWorker, null, callback);
    }


    public void SignIn(FeedbackReport report, System.Action<bool> callback)
    {
        RunInBackground(SendRequestWorker, report, callback);
    }


    public bool IsServiceAvailable
    {
        get 
        { 
            lock (availabilityLock) 
            { 
                return isAvailable; 
            } 
        }
    }


    public bool IsBusy
    {
        get 
        { 
            lock (busyLock) 
            { 
                return isBusy; 
            } 
        }
    }


    public void Initialize(string url, System.Action onStateChanged)
    {
        serviceUrl = url;
        stateChanged += onStateChanged;
    }


    /// <summary>
    /// If a job is already running, this logs a warning and returns without queuing the work or
    /// calling the callback, so callers check IsBusy first, as the sender's drain loop does.
    /// </summary>
    private void RunInBackground(WaitCallback work, object state, System.Action<bool> callback)
    {
        lock (busyLock)
        {
            if (isBusy)
            {
                GameLog.LogWarning(("Cannot run " + work.GetType().Name + " because service is busy!"));
                return;
            }

            isBusy = true;
        }

        // The start notice runs on the caller's thread, unlike the completion notice, which goes
        // through the dispatcher.
        if (stateChanged != null)
        {
            stateChanged();
        }

        // One callback slot is shared, which holds only because the busy check admits a single
        // job; Complete takes the callback out of it.
        pendingCallback = callback;
        ThreadPool.QueueUserWorkItem(work, state);
    }


    private void Complete(bool success)
    {
        lock (busyLock)
        {
            isBusy = false;

            // The callback and state notice are posted to the update loop, so game code never runs
            // on a pool thread. The job's callback is taken now, before a new job can replace it.
            System.Action<bool> callback = pendingCallback;
            MainThreadDispatcher.RunOnUpdate(() => 
            { 
                callback(success);

                if (stateChanged != null)
                {
                    stateChanged.Invoke();
                }
            });
        }
    }


    private void CheckAvailabilityWorker(object state)
    {
        PageDownloader.FetchPage(serviceUrl, OnAvailabilityResponse);
    }


    private void OnAvailabilityResponse(string response)
    {
        // Only an exact match to the expected text counts as available; any other response sets or
        // keeps the state as unavailable.
        bool available = response.Equals("service available");
        bool changed = false;

        lock (availabilityLock)
        {
            if (isAvailable != available)
            {
                isAvailable = available;

                changed = true;
            }
        }

        // The callback receives whether availability flipped, not whether the service is
        // available: starting from unavailable, two available replies in a row give true, then
        // false.
        Complete(changed);
    }


    private void SendRequestWorker(object state)
    {
        FeedbackReport report = (FeedbackReport)state;

        List<byte[]> attachments = new List<byte[]>();

        if (report.Screenshot != null)
        {
            attachments.Add(report.Screenshot);
        }

        NameValueCollection headers = new NameValueCollection();

        throw new System.NotImplementedException("Thread based WWW communication requires update - skipping!");
    }


    private void OnSendResponse(string response)
    {
        // The callback's bool is true only when the service replies with exactly the accepted
        // text.
        bool accepted = response.Equals("accepted");

        Complete(accepted);
    }
}
