/*
 * Colours the backpack's health meter and its outline from Kovo's health percentage each frame.
 * Awake searches the renderer's materials for the one with the meter colour property and the one
 * with the outline property; for each, the last match wins. It turns the component off if health
 * or either material is missing. Update passes the percentage to PickColor and sets both colours.
 */
using UnityEngine;

[AddComponentMenu("JALDANIX/Kovo/Backpack")]
public class KovoBackpack : KovoBehaviour
{
    private static readonly Color outlinerColor = Color.black;
    private static readonly Color outlinerAlpha = Color.red;
    private static readonly Color colorAlpha = new Color(0.65f, 0.69f, 1f, 1f);
    /// <summary>
    /// Unlike the other meter colours, colorHigh has zero alpha.
    /// </summary>
    private static readonly Color colorHigh = new Color(0.059f, 0.337f, 0.082f, 0f);
    private static readonly Color colorMedium = new Color(0.3f, 0.3f, 0f, 1f);
    private static readonly Color colorLow = new Color(1f, 0f, 0f, 1f);
    private const string PARAM_NAME = "_MeterColor";
    private const string OUTLINE_NAME = "_OutlineColor";

    private KovoHealth kovoHealth;
    private Material material;
    private Material outliner;

    /// <summary>
    /// Alpha time overrides health. Otherwise a value under 0.5 gives low, 0.5 up to but not
    /// including 1 gives medium, and 1 or more gives high. For example, 0.75 gives the medium
    /// colour.
    /// </summary>
    public static Color PickColor(float inPercent)
    {
        if (KovoFinder.instance.kovoRush.alphaTime > 0)
        {
            return colorAlpha;
        }
        if (inPercent < 0.5f)
        {
            return colorLow;
        }
        if (inPercent < 1f)
        {
            return colorMedium;
        }
        return colorHigh;
    }

    void Awake()
    {
        kovoHealth = KovoFinder.instance.kovoHealth;

        if (kovoHealth == null)
        {
            Debug.LogWarning("KovoBackpack component lookup failed; aborting");
            enabled = false;
        }

        else
        {
            for (int i = 0; i < renderer.materials.Length; i++)
            {
                if (renderer.materials[i].HasProperty(PARAM_NAME))
                {
                    material = renderer.materials[i];
                }
                if (renderer.materials[i].HasProperty(OUTLINE_NAME))
                {
                    outliner = renderer.materials[i];
                }
            }

            if (material == null)
            {
                Debug.LogWarning("KovoBackpack material lookup failed; aborting");
                enabled = false;
            }

            if (outliner == null)
            {
                Debug.LogWarning("KovoBackpack outliner lookup failed; aborting");
                enabled = false;
            }
        }
    }

    void Update()
    {
        float percent = kovoHealth.percent;

        Color newColor = PickColor(percent);

        material.SetColor(PARAM_NAME, newColor);
        // The outline turns red only while the alpha colour is shown, which is detected by
        // comparing the picked colour with colorAlpha.
        outliner.SetColor(OUTLINE_NAME, (newColor == colorAlpha ? outlinerAlpha : outlinerColor));
    }
}
