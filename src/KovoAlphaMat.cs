/*
 * Swaps one of the renderer's material slots to an alpha material while the player's rush
 * component reports alpha time left, and blinks between the two materials during the last second.
 * Awake finds the rush component on the object tagged Player and turns the component off if that
 * lookup or the slot index fails. Update reads alphaTime each frame, and SetAlpha writes the slot
 * only when the state changes.
 */
using UnityEngine;

/// <summary>
/// Handles blinking between regular and alpha textures on Kovo
/// </summary>
[AddComponentMenu("JALDANIX/Kovo/AlphaMat")]
public class KovoAlphaMat : KovoBehaviour
{
    const float BLINK_DURATION = 1f;

    public int materialIndex = 1;

    public Material alphaMat;
    public Material regularMat;

    float currentBlinkDuration = 0;

    KovoRush kovoRush;

    bool isAlpha = false;

    void Awake()
    {
        kovoRush = GameObject.FindWithTag("Player").GetComponent<KovoRush>();
        if (kovoRush == null)
        {
            Debug.LogWarning("KovoAlphaMat component lookup failed; aborting");
            enabled = false;
        }
        else if (materialIndex < 0 || materialIndex >= renderer.materials.Length)
        {
            Debug.LogWarning("KovoAlphaMat invalid material index; aborting");
            enabled = false;
        }
    }

    void Update()
    {
        if (kovoRush.alphaTime > 0)
        {
            if (kovoRush.alphaTime > BLINK_DURATION)
            {
                SetAlpha(true);
            }
            else
            {
                if (currentBlinkDuration <= 0)
                {
                    // Each blink lasts a third of the remaining alpha time, so blinks speed up as
                    // time runs out. At 0.9 seconds left the next toggle waits 0.3 seconds, and at
                    // 0.3 seconds left it waits 0.1.
                    currentBlinkDuration = kovoRush.alphaTime / 3f;
                    SetAlpha(!isAlpha);
                }

                currentBlinkDuration -= Time.deltaTime;
            }
        }
        else
        {
            SetAlpha(false);
        }
    }

    /// <summary>
    /// Swaps Kovo's material between the alpha and regular one.
    /// </summary>
    /// <param name="inAlpha">Whether the alpha material should be used.</param>
    void SetAlpha(bool inAlpha)
    {
        // The guard keeps the materials array from being reassigned every frame while the state
        // holds.
        if (isAlpha != inAlpha)
        {
            isAlpha = inAlpha;

            // Material changes take effect only through the materials setter, so the slot is
            // edited in a local array and the whole array is assigned back.
            Material[] mats = renderer.materials;
            mats[materialIndex] = inAlpha ? alphaMat : regularMat;
            renderer.materials = mats;
        }
    }
}
