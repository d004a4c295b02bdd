/*
 * Shows the bust combo count with a rated feedback line beneath it. Each new value goes through
 * Activate: a large enough value, outside the format throttle, is rated by GetDegree, drawn by
 * DisplayCombo and held on screen for two seconds. A drop below the previous value replays the
 * last, higher value through Explosion, which then spawns a particle. Update counts the hold time
 * down and clears all three labels' colours once it runs out.
 */
using UnityEngine;
using System.Collections;

public class HUDBustCombo : HUDLabelAnimated<HUDBustCombo>
{
    const float DISPLAY_HANG_TIME = 2f;

    [SerializeField]
    UILabel DDRFeedback;
    [SerializeField]
    UILabel bustComboLabel;
    [SerializeField]
    Color[] textColors;

    float hangTime;
    /// <summary>
    /// Rating from 0 to 15 set by GetDegree; it picks both the localized text key and the index
    /// into textColors, so textColors needs sixteen entries.
    /// </summary>
    int degreeOfAwesome;
    float lastComboValue;
	
    protected override void Awake()
    {
        formatter = Localizer.FormatBustCombo;
        base.Awake();
    }

    void Start()
    {
        LocalizedFontSet.Process(DDRFeedback);
    }

    protected void Update()
    {
        // Once hangTime is used up, BeInvisible runs every frame until a new display resets it.
        if (hangTime > 0f) hangTime -= Time.deltaTime;
        else BeInvisible();
    }

    protected override void Activate(float pValue, bool pForce = false)
    {
        // Values of 2 or less are never drawn here; real time keeps the throttle running while
        // timeScale is 0.
        if (Time.realtimeSinceStartup - MIN_FORMAT_DELAY > lastFormatTime && pValue > DISPLAY_HANG_TIME)
        {
            lastFormatTime = Time.realtimeSinceStartup;
            // Must be set before DisplayCombo, which reads it for the text key and colour.
            degreeOfAwesome = GetDegree(pValue);
            DisplayCombo(pValue);
            hangTime = DISPLAY_HANG_TIME;
        }
        // Runs whether or not the value was drawn above, so the throttle never hides a drop.
        if (pValue < lastComboValue) StartCoroutine(Explosion());
        lastComboValue = pValue;
    }

    void DisplayCombo(float comboValue)
    {
        label.text = formatter(comboValue);
        // Builds keys such as BUST_COMBO_FEEDBACK_4 for a degree of 4.
        DDRFeedback.text = Localizer.GiveText("BUST_COMBO_FEEDBACK_" + System.Convert.ToString(degreeOfAwesome));
        bustComboLabel.color = Color.white;
        DDRFeedback.color = textColors[degreeOfAwesome];
        timeTrigger.OnStart();
    }

    IEnumerator Explosion()
    {
        degreeOfAwesome = GetDegree(lastComboValue);
        DisplayCombo(lastComboValue);
        // The display is held only for the bounce time, and the particle plays after that same
        // delay at the feedback label's position.
        hangTime = BOUNCETIME;
        yield return new WaitForSeconds(BOUNCETIME);
        KovoFinder.instance.particleRoot.PlayParticle(5050, DDRFeedback.transform.position, Vector3.zero, Quaternion.identity);
    }

    void BeInvisible()
    {
        label.color = Color.clear;
        bustComboLabel.color = Color.clear;
        DDRFeedback.color = Color.clear;
    }

    static int GetDegree(float pValue)
    {
        int degree = 0;
        // Below 90 the integer part is divided by ten, e.g. 45 gives 4 and 89.9 gives 8; above
        // that fixed bands apply, with 666 up to 667 giving 13 and 667 up to 800 giving 12.
        if (pValue < 90f) degree = (int)pValue / 10;
        else if (pValue >= 90f && pValue < 150f) degree = 9;
        else if (pValue >= 150f && pValue < 250f) degree = 10;
        else if (pValue >= 250f && pValue < 600f) degree = 11;
        else if (pValue >= 600f && pValue < 666f) degree = 12;
        else if (pValue >= 666f && pValue < 667f) degree = 13;
        else if (pValue >= 667f && pValue < 800) degree = 12;
        else if (pValue >= 800 && pValue < 850) degree = 14;
        else if (pValue >= 850) degree = 15;
        else degree = 8;
        return degree;
    }
}
