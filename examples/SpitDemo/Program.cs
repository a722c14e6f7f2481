// The start: plays the hosts' part around the plug-in and no more.
// Usage: SpitDemo [breed] [spit type] [Delay] [Force] [Linger] [Capacity]; each left out keeps its default.
using System;
using System.Collections.Generic;
using System.Linq;
using LizardCustomizer;
using Menu.Remix.MixedUI;
using Menu.Remix.MixedUI.ValueTypes;
using UnityEngine;

public static class SpitDemo
{
    public static void Main(string[] args)
    {
        string breed = args.Length > 0 ? args[0] : "RedLizard";
        Load();
        Console.WriteLine("Spit types: " + string.Join(", ", MoreSpitTypes.MoreSpitTypes.spitTypeList.Select(item => item.name)));

        // Lizard Customizer opens its options; the player selects the breed and sets its spit page.
        var options = new LizardCustomizerOI();
        options.Initialize();
        options.SelectLizard(breed);
        var page = LizardCustomizer.LizardCustomizer.addOns.OfType<MoreSpitTypes.SpitTypesAddOn>().Single();
        if (args.Length > 1) page.spitType.value = args[1];
        OpHackedDragger[] draggers = { page.spitSpeed, page.spitForce, page.spitLifeTime, page.spitCapacity };
        for (int i = 2; i < args.Length && i < 6; i++) draggers[i - 2].SetValueInt(int.Parse(args[i]));
        options.Update();
        // Another breed and back: Lizard Customizer saves the page, then loads it.
        options.SelectLizard(DataManager.configged.First(liz => liz.name != breed).name);
        options.SelectLizard(breed);

        Console.WriteLine("Abilities tab:");
        foreach (UIelement item in options.Tabs[options.AbilitiesTab].items)
            Console.WriteLine($"  {(item as OpLabel)?.text ?? item.GetType().Name}{(item is UIconfig config ? " = " + config.value : "")} at {item.pos}");
        LizardData data = DataManager.configged[DataManager.IndexOfString(breed)];
        Console.WriteLine($"{breed}: spit {(data.spit ? "on" : "off")}, " + string.Join(", ", DataManager.extraKeys.Zip(data.extraData, (key, value) => $"{key} {value}")));

        Lizard lizard = PutLizard(breed, 100f);
        Console.WriteLine($"A {breed} at {lizard.firstChunk.pos} aims at {lizard.AI.redSpitAI.aim}.");
        var inRoom = new HashSet<UpdatableAndDeletable> { lizard };
        var died = new HashSet<Creature>();
        int spits = 0;
        for (int update = 1; update <= 100; update++)
        {
            lizard.room.Update();
            foreach (UpdatableAndDeletable thing in lizard.room.updateList.Where(inRoom.Add))
            {
                spits++;
                Console.WriteLine($"{update,3}: " + (thing is PhysicalObject obj
                    ? $"{obj.GetType().Name} {(obj is Creature creature ? creature.Template.type : obj.abstractPhysicalObject.type)} at {obj.firstChunk.pos} moving {obj.firstChunk.vel}"
                    : $"{thing.GetType().Name} at {(thing as LizardSpit)?.pos} moving {(thing as LizardSpit)?.vel}"));
            }
            foreach (Creature creature in lizard.room.updateList.OfType<Creature>().Where(creature => creature.dead && died.Add(creature)))
                Console.WriteLine($"{update,3}: {creature.Template.type} dies");
            foreach (UpdatableAndDeletable thing in inRoom.Where(thing => thing.slatedForDeletetion).ToList())
            {
                inRoom.Remove(thing);
                Console.WriteLine($"{update,3}: {thing.GetType().Name} leaves the room");
            }
        }
        Console.WriteLine($"{spits} spits in 100 updates");
    }

    // BepInEx creates the plug-in and Unity calls its Awake; the game, with More Slugcats on, starts its world.
    public static void Load()
    {
        ModManager.MSC = true;
        new MoreSpitTypes.MoreSpitTypes().Awake();
        StaticWorld.InitStaticWorld();
    }

    // The game puts a lizard of the breed in a new room, facing right and aiming aimX ahead of its head.
    public static Lizard PutLizard(string breed, float aimX)
    {
        var world = new World(new RainWorldGame());
        var room = new Room(world, new AbstractRoom());
        var abstractLizard = new AbstractCreature(world, StaticWorld.GetCreatureTemplate(new CreatureTemplate.Type(breed)), null, new WorldCoordinate(0, 5, 5, -1), world.game.GetNewID());
        room.abstractRoom.AddEntity(abstractLizard);
        abstractLizard.RealizeInRoom();
        var lizard = (Lizard)abstractLizard.realizedObject;
        lizard.AI.redSpitAI.aim = lizard.firstChunk.pos + new Vector2(aimX, 0f);
        return lizard;
    }
}
