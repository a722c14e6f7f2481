using System.Linq;
using LizardCustomizer;
using Xunit;

// The plug-in's hooks are static: it is loaded once per run, and tests don't run in parallel.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace MoreSpitTypes.Tests;

// Plays the hosts' part through the example: BepInEx loads the plug-in, the game starts its world.
public static class Host
{
    /// <summary>
    /// The static constructor loads the plug-in once per run, the first time a test touches Host.
    /// </summary>
    static Host() => SpitDemo.Load();

    /// <summary>
    /// Empty on purpose: calling it is enough to run the static constructor before the test body.
    /// </summary>
    public static void Start() { }

    // The breed's spit data as the options page saves it.
    public static void Configure(string breed, string spitType, int delay = 12, int force = 40, int linger = 0, int capacity = 0)
    {
        int liz = DataManager.IndexOfString(breed);
        string[] keys = { "SpitType", "SpitSpeed", "SpitForce", "SpitLifeTime", "SpitCapacity" };
        string[] values = { spitType, delay.ToString(), force.ToString(), linger.ToString(), capacity.ToString() };
        // IndexOfExtra registers a key it has not seen and fills its default for every breed, so
        // the index is valid before the write.
        for (int i = 0; i < keys.Length; i++) DataManager.configged[liz].extraData[DataManager.IndexOfExtra(liz, keys[i])] = values[i];
    }

    // Runs the lizard's room and gives what else is in it.
    public static UpdatableAndDeletable[] Run(Lizard lizard, int updates)
    {
        for (int i = 0; i < updates; i++) lizard.room.Update();
        // The lizard itself is left out, so the result is only what it spat.
        return lizard.room.updateList.Where(thing => thing != lizard).ToArray();
    }
}
