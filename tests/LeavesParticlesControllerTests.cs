/*
 * Checks when LeavesParticlesController plays its ParticleSystem, one-off and continuous, with
 * firstSpawn 1, secondSpawn 2 and intervals 1.
 */
using UnityEngine;
using Xunit;

public class LeavesParticlesControllerTests
{
    static ParticleSystem Leaves(bool continuous)
    {
        Play.Open("Level 1");
        LeavesParticlesController leaves = Play.Add<LeavesParticlesController>("Leaves");
        ParticleSystem particles = leaves.gameObject.AddComponent<ParticleSystem>();
        leaves.continuous = continuous;
        leaves.firstSpawn = 1f;
        leaves.secondSpawn = 2f;
        leaves.intervals = 1f;
        leaves.gameObject.SetActive(true);
        return particles;
    }

    [Fact]
    public void LeavesPlayAtFirstSpawnAndRestartSecondSpawnLater()
    {
        ParticleSystem particles = Leaves(false);

        // Elapsed time adds up: idle at 0.8 s, playing at 1.3 s, particle time over 1 at 2.8 s and
        // under 0.5 at 3.3 s, so it restarted in between.
        Play.Seconds(0.8f);
        Assert.False(particles.isPlaying);
        Play.Seconds(0.5f);
        Assert.True(particles.isPlaying);
        Play.Seconds(1.5f);
        Assert.True(particles.time > 1f);
        Play.Seconds(0.5f);
        Assert.True(particles.time < 0.5f);
    }

    [Fact]
    public void ContinuousLeavesPlayEveryInterval()
    {
        ParticleSystem particles = Leaves(true);

        Play.Seconds(1.3f);
        Assert.True(particles.isPlaying);
        particles.Stop();
        // Stopped at 1.3 s, it is playing again by 2.5 s.
        Play.Seconds(1.2f);
        Assert.True(particles.isPlaying);
    }
}
