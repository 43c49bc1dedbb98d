namespace ParticlePlayground
{
    /// <summary>
    /// The particle handed to an OnPlaygroundParticle event listener.
    /// </summary>
    public class PlaygroundEventParticle
    {
    }
}
