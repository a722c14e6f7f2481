/*
 * Checks the plug-in's start-up. Starting the world a second time neither adds the spit page again
 * nor prints its message. SetTypes lists the fixed choices, more of them with More Slugcats, then
 * the registered types.
 */
using System;
using System.IO;
using System.Linq;
using Xunit;

namespace MoreSpitTypes.Tests;

public class PluginTests
{
    public PluginTests() => Host.Start();

    [Fact]
    public void AddOnIsRegisteredOnceWhenTheWorldStartsTwice()
    {
        var output = new StringWriter();
        TextWriter console = Console.Out;
        // Output is captured to look for the message; finally restores the console even if the
        // call throws.
        Console.SetOut(output);
        try { StaticWorld.InitStaticWorld(); }
        finally { Console.SetOut(console); }

        Assert.Single(LizardCustomizer.LizardCustomizer.addOns.OfType<SpitTypesAddOn>());
        Assert.DoesNotContain("More Spit is active", output.ToString());
    }

    [Theory]
    [InlineData(true, "None Spit Spear ExplosiveSpear ElectricSpear FireSpear DartMaggot Needle LightBullet AshBullet VoidBullet")]
    [InlineData(false, "None Spit Spear ExplosiveSpear DartMaggot")]
    public void SpitTypeListHoldsTheChoicesThenTheRegisteredTypesButTheExcluded(bool msc, string choices)
    {
        // The flag is static, so it goes back to true, as Load set it.
        ModManager.MSC = msc;
        try { MoreSpitTypes.SetTypes(); }
        finally { ModManager.MSC = true; }

        // The leading space makes Split give no empty entry. With MSC, 11 choices plus these 20
        // names make 31 items, valued 0 to 30.
        string registered = " Rock VultureMask DataPearl PebblesPearl SeedCob WaterNut JellyFish SporePlant EggBugEgg BubbleGrass OverseerCarcass VultureGrub"
            + " FireEgg JokeRifle LillyPuck GreenLizard BlueLizard RedLizard WhiteLizard Fly";
        Assert.Equal((choices + registered).Split(' '), MoreSpitTypes.spitTypeList.Select(item => item.name));
        Assert.Equal(Enumerable.Range(0, MoreSpitTypes.spitTypeList.Count), MoreSpitTypes.spitTypeList.Select(item => item.value));
    }
}
