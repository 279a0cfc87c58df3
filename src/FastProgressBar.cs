/*
 * Animates an image fill bar, an optional marker and a percent label toward a target progress.
 * SetProgress records the target. Update then eases the fill from its shown value to the target
 * over progressDuration seconds of unscaled time. It restarts the ease only when the last segment
 * is at least half done.
 */
using UnityEngine;
using UnityEngine.UI;

public class FastProgressBar : MonoBehaviour
{
    [Header("UI")]
    [SerializeField] Text label;

    [SerializeField] Image bar;

    [Header("Effect indicator")]
    [SerializeField]
    Transform progressPointObject;

    [SerializeField] Transform progressPointStart;

    [SerializeField] Transform progressPointEnd;

    float prevProgress;

    float prevProgressTime;

    /// <summary>
    /// Length, in unscaled seconds, of one ease from the shown fill to the target.
    /// </summary>
    float progressDuration = 0.6f;

    public float currentProgress;

    float barFillAmount;

    bool currentProgressChanged;

    bool labelLocked;

    public void InitProgress(float progress)
    {
        prevProgress        = progress;
        prevProgressTime    = Time.unscaledTime;
        currentProgress     = progress;
        currentProgressChanged = false;
    }

    public void SetLabelLocked(bool value)
    {
        labelLocked = value;
    }

    public void SetProgress(float progress)
    {
        currentProgressChanged = true;
        currentProgress        = progress;

        // Values at or past either end are applied to the fill at once instead of eased.
        if (progress <= 0f || progress >= 1f)
        {
            barFillAmount = progress;
            UpdateProgressBarAndPoint();
        }

        UpdateLabelText();
    }

    void UpdateLabelText()
    {
        if (label != null && !labelLocked)
        {
            // The label uses the target rather than the eased fill, and it floors: 0.456 shows as
            // "45%".
            label.text = Mathf.FloorToInt(currentProgress * 100f).ToString("D") + "%";
        }
    }

    void Update()
    {
        var progressTime = Time.unscaledTime - prevProgressTime;

        // Example: the target moves to 0.5 while the bar shows 0.2 and the last segment began 0.4
        // s ago. Since 0.4 > 0.3, a new segment starts from 0.2 at time zero. A change within 0.3
        // s keeps the old start and only retargets.
        if (currentProgressChanged && progressTime > (progressDuration * 0.5f))
        {
            prevProgress     = barFillAmount;
            prevProgressTime = Time.unscaledTime;

            progressTime = 0f;
        }

        currentProgressChanged = false;

        if (progressTime < 0f)
        {
            return;
        }

        // Snaps without easing when the segment is over, the target is unchanged or lower, the
        // target is full, or the duration is not positive.
        if (progressTime >= progressDuration || prevProgress == currentProgress
                                             || currentProgress < prevProgress || currentProgress >= 1f
                                             || progressDuration <= 0f)
        {
            barFillAmount = currentProgress;
        }
        else
        {
            var percent = progressTime / progressDuration;

            barFillAmount = Mathf.Lerp(prevProgress, currentProgress, percent);
        }

        UpdateLabelText();

        UpdateProgressBarAndPoint();
    }

    void UpdateProgressBarAndPoint()
    {
        if (bar != null)
        {
            bar.fillAmount = barFillAmount;
        }

        if (progressPointObject != null && progressPointStart != null && progressPointEnd != null)
        {
            // The marker slides along the straight line from start to end by the same fraction as
            // the fill.
            var pos = Vector3.Lerp(progressPointStart.position, progressPointEnd.position, barFillAmount);

            progressPointObject.position = pos;
        }
    }

    [ContextMenu("Test Progress")]
    void TestProgress()
    {
        SetProgress(currentProgress + 0.1f);
    }
}
