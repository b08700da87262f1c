/*
 * Controls two particle systems, both stopped at start. Each play method starts its side with a 40
 * percent chance, since Range(0, 100) yields 0 to 99, and each stop method always stops it.
 */
using UnityEngine;

public class SandstromController : MonoBehaviour
{
    [SerializeField] private ParticleSystem sandstormLeft;
    [SerializeField] private ParticleSystem sandstormRigth;

    private void Start()
    {
        sandstormLeft.Stop();
        sandstormRigth.Stop();
    }
    public void ParticleOnLeft()
    {
        if (Random.Range(0, 100) < 40) sandstormLeft.Play();
    }
    public void ParticleOnRigth()
    {
        if (Random.Range(0, 100) < 40) sandstormRigth.Play();
    }
    public void ParticleStopLeft()
    {
        sandstormLeft.Stop();
    }
    public void ParticleStopRigth()
    {
        sandstormRigth.Stop();
    }
}
