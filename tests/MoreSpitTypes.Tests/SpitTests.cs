/*
 * Checks what a lizard puts in its room for each spit type: spit, spears, creatures, dart maggots,
 * pearls or nothing. It also checks how the spit tracker's delay and the lizard's animation
 * follow. Each test configures a breed, places a fresh lizard facing right that aims 100 ahead
 * (or, in the last test, 100 behind), and reads its room after some updates.
 */
using System.Linq;
using LizardCustomizer;
using UnityEngine;
using Xunit;

namespace MoreSpitTypes.Tests;

public class SpitTests
{
    public SpitTests() => Host.Start();

    [Fact]
    public void SpitGivesLizardSpitAtForceAndSetsTheDelay()
    {
        Host.Configure("RedLizard", "Spit", delay: 7, force: 30);
        Lizard lizard = SpitDemo.PutLizard("RedLizard", 100f);

        var spit = Assert.IsType<LizardSpit>(Assert.Single(Host.Run(lizard, 1)));
        // The aim lies straight ahead, so force 30 becomes a velocity of (30, 0). The configured
        // delay is expected on the tracker.
        Assert.Equal(new Vector2(30f, 0f), spit.vel);
        Assert.Equal(7, lizard.AI.redSpitAI.delay);
        Assert.Equal(1f, lizard.JawOpen);
    }

    [Theory]
    [InlineData("Spear", false, false)]
    [InlineData("ExplosiveSpear", true, false)]
    [InlineData("Needle", false, true)]
    public void SpearsAreThrownAtForce(string spitType, bool explosive, bool needle)
    {
        Host.Configure("WhiteLizard", spitType, force: 30);
        Lizard lizard = SpitDemo.PutLizard("WhiteLizard", 100f);

        var spear = Assert.IsType<Spear>(Assert.Single(Host.Run(lizard, 1)));
        // Each spear is expected to be thrown by the lizard; only ExplosiveSpear sets explosive,
        // and only Needle sets the needle flag.
        Assert.Equal((Weapon.Mode.Thrown, lizard), (spear.mode, spear.thrownBy));
        Assert.Equal(new Vector2(30f, 0f), spear.firstChunk.vel);
        Assert.Equal(explosive, ((AbstractSpear)spear.abstractPhysicalObject).explosive);
        Assert.Equal(needle, spear.spearmasterNeedle);
    }

    [Fact]
    public void CreatureTypeGivesACreatureAheadOfTheMouthMovingAtForce()
    {
        Host.Configure("GreenLizard", "BlueLizard", force: 30);
        Lizard lizard = SpitDemo.PutLizard("GreenLizard", 100f);

        var spat = Assert.IsType<Lizard>(Assert.Single(Host.Run(lizard, 1)));
        Assert.Equal("BlueLizard", spat.Template.type.value);
        // The spat lizard's three chunks are expected 20 apart along x, from 120 down to 80,
        // rising by 1 in y per chunk, and all moving at the force.
        Assert.Equal(new[] { new Vector2(120f, 110f), new Vector2(100f, 111f), new Vector2(80f, 112f) }, spat.bodyChunks.Select(chunk => chunk.pos));
        Assert.All(spat.bodyChunks, chunk => Assert.Equal(new Vector2(30f, 0f), chunk.vel));
    }

    [Fact]
    public void DartMaggotIsShotByTheLizard()
    {
        Host.Configure("GreenLizard", "DartMaggot");
        Lizard lizard = SpitDemo.PutLizard("GreenLizard", 100f);

        // Same checks that this very lizard is recorded as the shooter.
        Assert.Same(lizard, Assert.IsType<DartMaggot>(Assert.Single(Host.Run(lizard, 1))).shotBy);
    }

    [Fact]
    public void DataPearlGivesADataPearl()
    {
        Host.Configure("RedLizard", "DataPearl");
        var spat = Assert.Single(Host.Run(SpitDemo.PutLizard("RedLizard", 100f), 1));

        // IsType wants the exact type, so a plain abstract object would fail.
        Assert.IsType<DataPearl.AbstractDataPearl>(((PhysicalObject)spat).abstractPhysicalObject);
    }

    [Fact]
    public void NoneOrDontOverrideSpitsNothingThroughTheMod()
    {
        Host.Configure("RedLizard", "None");
        Assert.Empty(Host.Run(SpitDemo.PutLizard("RedLizard", 100f), 3));

        Host.Configure("RedLizard", "Spear");
        // dontOverride is expected to leave even a configured Spear unspat. The flag lives in
        // static data, so finally clears it.
        DataManager.configged[DataManager.IndexOfString("RedLizard")].dontOverride = true;
        try { Assert.Empty(Host.Run(SpitDemo.PutLizard("RedLizard", 100f), 3)); }
        finally { DataManager.configged[DataManager.IndexOfString("RedLizard")].dontOverride = false; }
    }

    [Fact]
    public void LizardGoesBackToStandardWhenItsTrackerStopsSpitting()
    {
        Host.Configure("RedLizard", "Spit");
        Lizard lizard = SpitDemo.PutLizard("RedLizard", 100f);
        Host.Run(lizard, 1);
        Assert.Equal(Lizard.Animation.Spit, lizard.animation);

        // With no aim the tracker stops spitting, and the lizard is expected back in Standard.
        lizard.AI.redSpitAI.aim = null;
        Host.Run(lizard, 1);
        Assert.Equal(Lizard.Animation.Standard, lizard.animation);
    }

    [Fact]
    public void LizardFacingAwayFromItsAimDoesNotSpit()
    {
        Host.Configure("RedLizard", "Spit");
        Lizard lizard = SpitDemo.PutLizard("RedLizard", -100f);

        Assert.Empty(Host.Run(lizard, 3));
        // Nothing is spat while facing away, and the delay stays 0 instead of taking the
        // configured 12.
        Assert.Equal(0, lizard.AI.redSpitAI.delay);
    }
}
