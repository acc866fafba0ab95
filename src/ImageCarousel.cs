/// <summary>
/// Cycles m_images on m_targetImage1 by cross-fading in m_targetImage2, which lies over it. The
/// Start coroutine shows the first sprite and, with two or more, waits m_startDelay and then loops:
/// it waits m_displayTime, puts the next sprite (wrapping to index 0) on the overlay, tweens the
/// overlay's alpha from 0 to 1 with SmoothStep over m_blendTime, then copies that sprite to the
/// base image and hides the overlay again. A single sprite stays shown; an empty array leaves both
/// images unchanged.
/// </summary>
public class ImageCarousel : UnityEngine.MonoBehaviour {
    [
        UnityEngine.SerializeField
    ]
    private UnityEngine.UI.Image m_targetImage1;
    [
        UnityEngine.SerializeField
    ]
    private UnityEngine.UI.Image m_targetImage2;
    [
        UnityEngine.SerializeField
    ]
    private float m_startDelay = 2f;
    [
        UnityEngine.SerializeField
    ]
    private float m_displayTime = 3f;
    [
        UnityEngine.SerializeField
    ]
    private float m_blendTime = 1f;
    [
        UnityEngine.SerializeField
    ]
    private bool m_blendOverlay = true;
    [
        UnityEngine.SerializeField
    ]
    private UnityEngine.Sprite[] m_images;
    private int currentIndex;
    public ImageCarousel() {}
    private System.Collections.IEnumerator Start() {
        if (m_images.Length > 0) {
            currentIndex = 0;
            m_targetImage1.sprite = m_images[currentIndex];
            if (m_images.Length > 1) {
                // Both waits are made once and yielded again on every pass.
                UnityEngine.WaitForSeconds displayWait = new UnityEngine.WaitForSeconds(m_displayTime);
                UnityEngine.WaitForSeconds blendWait = new UnityEngine.WaitForSeconds(m_blendTime);
                UnityEngine.Events.UnityAction<float> setOverlayAlpha;
                m_targetImage1.color = new UnityEngine.Color(1f, 1f, 1f, 1f);
                m_targetImage2.color = new UnityEngine.Color(1f, 1f, 1f, 0f);
                // The first change begins after m_startDelay plus m_displayTime, 2 + 3 = 5 s with
                // the defaults, and then every 3 + 1 = 4 s.
                yield return new UnityEngine.WaitForSeconds(m_startDelay);
                while (true) {
                    yield return displayWait;
                    currentIndex++;
                    if (currentIndex >= m_images.Length) {
                        currentIndex = 0;
                    }
                    m_targetImage2.sprite = m_images[currentIndex];
                    setOverlayAlpha = delegate (float alpha) {
                        m_targetImage2.color = new UnityEngine.Color(1f, 1f, 1f, alpha);
                    };
                    TweenController.StartTween(0f, 1f, m_blendTime, setOverlayAlpha, new Easing.EaseFunction(Easing.SmoothStep));
                    yield return blendWait;
                    // The base image takes the new sprite once the blend time has passed, while
                    // the overlay shows the same sprite, so hiding the overlay on the next line
                    // does not change the picture.
                    m_targetImage1.sprite = m_images[currentIndex];
                    m_targetImage2.color = new UnityEngine.Color(1f, 1f, 1f, 0f);
                }
            }
        }
    }
}
