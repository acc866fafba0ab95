/*
 * Queues feedback reports from game code and hands them one at a time to a feedback service,
 * polling it once a second from a coroutine. Submit stamps each report with the running platform
 * and build version, enqueues it and restarts DrainQueue. The loop sends the head of the queue
 * only while the service reports available and not busy; otherwise it asks the service to recheck
 * availability. SendNext removes the item, attaches a freshly captured or caller-supplied
 * screenshot, and passes it on with the caller's callback, while availability and state changes
 * are rebroadcast on EventBus. Initialize must run before Submit or the properties.
 */
using Pelnevia.CommonInterfaces;
public class FeedbackSender2 : UnityEngine.MonoBehaviour
{
    private const bool IsEnabled = true;

    private FeedbackServiceBase service;
    private System.Collections.Generic.Queue<PendingFeedback> queue;

    private UnityEngine.WaitForSeconds waitOneSecond = new UnityEngine.WaitForSeconds(1.0f);
    private UnityEngine.WaitForSeconds waitShort = new UnityEngine.WaitForSeconds(0.1f);


    /// <summary>
    /// Asks for a screenshot to be captured at send time rather than supplied; no texture is stored
    /// with the report.
    /// </summary>
    public void Submit(Pelnevia.Framework.Feedback.FeedbackCategory category, string email, string title, string description, string reproductionSteps, string expectedResults, bool attachScreenshot, System.Action<bool> callback)
    {
        Submit(category, email, title, description, reproductionSteps, expectedResults, null, attachScreenshot, callback);
    }


    /// <summary>
    /// Sends the given texture as is; passing null sends the report without a screenshot.
    /// </summary>
    public void Submit(Pelnevia.Framework.Feedback.FeedbackCategory category, string email, string title, string description, string reproductionSteps, string expectedResults, UnityEngine.Texture2D screenshot, System.Action<bool> callback)
    {
        Submit(category, email, title, description, reproductionSteps, expectedResults, screenshot, false, callback);
    }


    private void Submit(Pelnevia.Framework.Feedback.FeedbackCategory category, string email, string title, string description, string reproductionSteps, string expectedResults, UnityEngine.Texture2D screenshot, bool attachScreenshot, System.Action<bool> callback)
    {
        string platform = UnityEngine.Application.platform.ToString();
        string buildVersion = BuildInfo.Version;

        PendingFeedback pending = new PendingFeedback();
        pending.Request = new FeedbackReport(category, platform, buildVersion, description, title, reproductionSteps, email, expectedResults);
        pending.Screenshot = screenshot;
        pending.AttachScreenshot = attachScreenshot;
        pending.Callback = callback;

        queue.Enqueue(pending);

        // Coroutines started by name can be stopped by name, so stopping first leaves a single
        // drain loop running, and the restarted loop checks the queue at once instead of finishing
        // its current one-second wait.
        StopCoroutine(nameof(DrainQueue));
        StartCoroutine(nameof(DrainQueue));
    }


    public bool IsServiceAvailable
    {
        get { return service.IsServiceAvailable; }
    }


    public bool IsBusy
    {
        get { return service.IsBusy; }
    }


    public void Initialize(string url)
    {
        queue = new System.Collections.Generic.Queue<PendingFeedback>(1);

        service = gameObject.AddComponent<ServerConnector>();
        service.Initialize(url, OnServiceStateChanged);
        service.CheckServiceAvailable(OnAvailabilityChecked);
    }


    private System.Collections.IEnumerator DrainQueue()
    {
        while (queue.Count > 0)
        {
            if (service.IsServiceAvailable)
            {
                if (!service.IsBusy)
                {
                    if (queue.Peek().AttachScreenshot)
                    {
                        ScreenshotCapture.Capture(SendNext, true);
                    }
                    else
                    {
                        SendNext(null);
                    }
                }
            }
            else
            {
                if (!service.IsBusy)
                {
                    service.CheckServiceAvailable(OnAvailabilityChecked);
                }
            }

            // The one-second pause also spaces out availability rechecks while the service is
            // down.
            yield return waitOneSecond;
        }
    }


    private void OnApplicationQuit()
    {
        service.Startup();
    }


    private void OnAvailabilityChecked(bool changed)
    {
        if (changed)
        {
            EventBus.Trigger(FeedbackStatus.AvailabilityChanged);
        }
    }


    private void OnServiceStateChanged()
    {
        EventBus.Trigger(FeedbackStatus.StateChanged);
    }


    private void SendNext(UnityEngine.Texture2D capturedScreenshot)
    {
        // Items are removed only here, so a report stays at the head of the queue until the
        // service is free and any capture has delivered its result.
        PendingFeedback pending = queue.Dequeue();

        // The flag picks the source: true uses only the capture, false only the texture given to
        // Submit; a null from either sends the report without an image.
        if (pending.AttachScreenshot && capturedScreenshot != null)
        {
            pending.Request.AttachScreenshot(capturedScreenshot);
        }
        else if (!pending.AttachScreenshot && pending.Screenshot != null)
        {
            pending.Request.AttachScreenshot(pending.Screenshot);
        }

        service.SignIn(pending.Request, pending.Callback);
    }


    private struct PendingFeedback
    {
        public FeedbackReport Request;
        public System.Action<bool> Callback;
        public UnityEngine.Texture2D Screenshot;
        public bool AttachScreenshot;
    }
}
