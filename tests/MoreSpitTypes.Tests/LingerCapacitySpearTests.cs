/*
 * Checks that Linger and Capacity on the spit page limit what a lizard spits, and how a spear
 * marked as stuck in a creature is rebuilt. Each spit test writes GreenLizard's data with
 * Host.Configure, places a fresh lizard, then advances its room with Host.Run. The update counts
 * add up across calls.
 */
using Xunit;

namespace MoreSpitTypes.Tests;

public class LingerCapacitySpearTests
{
    /// <summary>
    /// Host.Start does nothing itself; calling it runs Host's static constructor, which loads the
    /// plug-in once per run.
    /// </summary>
    public LingerCapacitySpearTests() => Host.Start();

    [Fact]
    public void CreatureSpatWithLingerSixDiesWithFiftyLeftAndLeavesAtZero()
    {
        // Worked count: the fly is alive after 10 updates and dead after 11. It is still there
        // after 60 updates and gone at 61, so linger 6 is expected to last 60 updates.
        Host.Configure("GreenLizard", "Fly", delay: 100, linger: 6);
        Lizard lizard = SpitDemo.PutLizard("GreenLizard", 100f);

        var fly = Assert.IsType<Creature>(Assert.Single(Host.Run(lizard, 10)));
        Assert.False(fly.dead);
        Host.Run(lizard, 1);
        Assert.True(fly.dead);
        Assert.Single(Host.Run(lizard, 49));
        Assert.Empty(Host.Run(lizard, 1));
    }

    [Fact]
    public void ThingSpatWithLingerThreeLeavesAfterThirtyUpdates()
    {
        Host.Configure("GreenLizard", "Rock", delay: 100, linger: 3);
        Lizard lizard = SpitDemo.PutLizard("GreenLizard", 100f);

        // Linger 3 likewise keeps the rock through update 30 and removes it at 31.
        Assert.Single(Host.Run(lizard, 30));
        Assert.Empty(Host.Run(lizard, 1));
    }

    [Theory]
    [InlineData(2, 2)]
    [InlineData(0, 6)]
    public void CapacityLimitsTheSpitsAndZeroSetsNoLimit(int capacity, int spits)
    {
        // With a delay of 1, capacity 2 is expected to stop after two spits in six updates, while
        // capacity 0 spits once per update.
        Host.Configure("GreenLizard", "Rock", delay: 1, capacity: capacity);
        Lizard lizard = SpitDemo.PutLizard("GreenLizard", 100f);

        Assert.Equal(spits, Host.Run(lizard, 6).Length);
        Assert.Equal(capacity == 0, lizard.AI.redSpitAI.wantToSpit);
        Assert.Equal(capacity == 0, lizard.AI.redSpitAI.spitting);
    }

    [Fact]
    public void SpearStuckInACreatureWithNothingToStickInBecomesFree()
    {
        // Only the second spear has something in stuckInObject; the first is expected to fall back
        // to Free.
        var loose = new Spear(new AbstractSpear(null, null, default, default, false));
        var stuck = new Spear(new AbstractSpear(null, null, default, default, false)) { stuckInObject = loose };
        foreach (Spear spear in new[] { loose, stuck })
        {
            spear.ChangeMode(Weapon.Mode.StuckInCreature);
            spear.RecreateSticksFromAbstract();
        }

        Assert.Equal(Weapon.Mode.Free, loose.mode);
        Assert.Equal(Weapon.Mode.StuckInCreature, stuck.mode);
    }
}
