using Xunit;

// The plug-in's hooks are static: it is loaded once per run, and tests don't run in parallel.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace MoreSpitTypes.Tests;

// Plays the hosts' part as the example does: BepInEx loads the plug-in, the game starts its world.
public static class Host
{
    static Host()
    {
        ModManager.MSC = true;
        new MoreSpitTypes().Awake();
        StaticWorld.InitStaticWorld();
    }

    public static void Start() { }
}
