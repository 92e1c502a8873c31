/*
 * Runs a clickable planet whose parent effect plays while charged and whose child effect follows
 * the spin step. Clicking a charged planet reports planetIndex and position to WalkingStarManager
 * and clears the charge. The child effect plays again afterwards only if SkillSystem reports the
 * spin step on.
 */
using UnityEngine;

public class Planet : MonoBehaviour
{
    public int planetIndex;
    public ParticleSystem parentParticle;
    public ParticleSystem childParticle;

    private bool isCharged;

    /// <summary>
    /// Both effects start off each time the planet is enabled; a charged planet shows its charge
    /// again.
    /// </summary>
    void OnEnable()
    {
        childParticle.Stop();
        parentParticle.Stop();
        if (isCharged) parentParticle.Play();
    }

    /// <summary>
    /// The charge stays set across disable and enable, and OnEnable replays its effect.
    /// </summary>
    public void PlanetFullCharged()
    {
        isCharged = true;
        parentParticle.Play();
    }

    public void SpinStepOn()
    {
        childParticle.Play();
    }

    public void SpinStepOff()
    {
        childParticle.Stop();
    }

    void OnMouseDown()
    {
        if (isCharged)
        {
            isCharged = false;

            WalkingStarManager.instance.OnClickFullChargedPlanet(planetIndex, transform.position);
            parentParticle.Stop();

            if (SkillSystem.instance.IsSpinStepOn)
            {
                childParticle.Play();
            }
        }
    }
}
