/*
 * Swaps a blocking object's material for a see-through one while a timer stays up, then restores
 * the original material and removes itself.
 */
using UnityEngine;

public class Transparent : MonoBehaviour
{
    MeshRenderer m_meshRenderer;
    public Material originalMaterial;
    Material transparentMaterial;
    float timer;
    bool transparent;
    float timerMinTransparent = 0.3f;
    float timerMaxTransparent = 0.4f;

    /// <summary>
    /// Without a MeshRenderer, the component removes itself at once.
    /// </summary>
    public void Setup(float t, Material m)
    {
        m_meshRenderer = GetComponent<MeshRenderer>();
        if (m_meshRenderer == null)
        {
            Destroy(this);
            return;
        }
        timer = t;
        originalMaterial = m_meshRenderer.material;
        transparentMaterial = m;
    }

    public void IncreaseTimer(float t)
    {
        // Increases stop once the timer reaches 0.4, so the fade lasts at most about 0.4 s after
        // blocking ends.
        if (timer < timerMaxTransparent)
        {
            timer += t;
        }
    }

    void Update()
    {
        timer -= Time.deltaTime;

        if (timer <= 0)
        {
            Remove();
        }
        else if (timer >= timerMinTransparent && !transparent)
        {
            m_meshRenderer.material = transparentMaterial;
            transparent = true;
        }
    }

    void Remove()
    {
        m_meshRenderer.material = originalMaterial;
        Destroy(this);
    }
}
