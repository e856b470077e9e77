// Stand-in for Particle Playground's PlaygroundEventParticle: the particle an event hands its listeners; no particles are simulated here.
namespace ParticlePlayground
{
    public class PlaygroundEventParticle
    {
    }
}
