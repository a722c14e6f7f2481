// Stand-in for Rain World itself (its game classes, RWCustom and MoreSlugcats): a plain world of rooms, lizards and the
// things the plug-in makes, with only the members the plug-in calls and those the example needs to play the game.
// Nothing is drawn and there is no physics or terrain; hooked methods run through their On.* hooks.
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using RWCustom;

public class ExtEnumType
{
    public List<string> entries = new();
    public int Count => entries.Count;
}

public class ExtEnum<T> where T : ExtEnum<T>
{
    public static ExtEnumType values = new();
    public readonly string value;
    public ExtEnum(string value, bool register = false)
    {
        this.value = value;
        if (register && !values.entries.Contains(value)) values.entries.Add(value);
    }
    public override string ToString() => value;
    public override bool Equals(object obj) => obj is ExtEnum<T> other && other.value == value;
    public override int GetHashCode() => value.GetHashCode();
    public static bool operator ==(ExtEnum<T> a, ExtEnum<T> b) => a?.value == b?.value;
    public static bool operator !=(ExtEnum<T> a, ExtEnum<T> b) => !(a == b);
}

public static class ModManager
{
    public static bool MSC;
}

public class SoundID : ExtEnum<SoundID>
{
    public SoundID(string value, bool register = false) : base(value, register) { }
    public static readonly SoundID Red_Lizard_Spit = new("Red_Lizard_Spit");
}

public static class StaticWorld
{
    // The game registers its names when it starts.
    public static void InitStaticWorld() => On.StaticWorld.Run(() =>
    {
        // The stub only registers names here and builds no creature template, unlike the game,
        // whose InitStaticWorld also builds the template of each creature type.
        foreach (string name in "Creature Rock Spear VultureMask DataPearl PebblesPearl SeedCob WaterNut JellyFish VoidSpawn SporePlant EggBugEgg BubbleGrass OverseerCarcass DartMaggot VultureGrub AttachedBee CollisionField Oracle".Split(' '))
            new AbstractPhysicalObject.AbstractObjectType(name, true);
        if (ModManager.MSC) MoreSlugcats.MoreSlugcatsEnums.AbstractObjectType.RegisterValues();
        foreach (string name in "Slugcat StandardGroundCreature LizardTemplate GreenLizard BlueLizard RedLizard WhiteLizard Fly StowawayBug".Split(' '))
            new CreatureTemplate.Type(name, true);
    });
    /// <summary>
    /// Any name gives a fresh template holding only its type, with nothing checked, unlike the
    /// game, which returns the template it built at start-up for that type.
    /// </summary>
    public static CreatureTemplate GetCreatureTemplate(CreatureTemplate.Type type) => new(type);
}

public class CreatureTemplate
{
    public class Type : ExtEnum<Type>
    {
        public Type(string value, bool register = false) : base(value, register) { }
        public static readonly Type RedLizard = new("RedLizard"), WhiteLizard = new("WhiteLizard");
    }
    public Type type;
    public CreatureTemplate(Type type) { this.type = type; }
}

public struct EntityID
{
    public int spawner, number;
    public EntityID(int spawner, int number) { this.spawner = spawner; this.number = number; }
}

public struct WorldCoordinate
{
    public int room, x, y, abstractNode;
    public WorldCoordinate(int room, int x, int y, int abstractNode) { this.room = room; this.x = x; this.y = y; this.abstractNode = abstractNode; }
    public IntVector2 Tile => new(x, y);
}

public class RainWorldGame
{
    private int lastID;
    public EntityID GetNewID() => new(-1, ++lastID);
}

public class World
{
    public RainWorldGame game;
    public World(RainWorldGame game) { this.game = game; }
}

public class AbstractRoom
{
    public int index;
    public Room realizedRoom;
    public List<AbstractPhysicalObject> entities = new();
    public void AddEntity(AbstractPhysicalObject entity)
    {
        entities.Add(entity);
        entity.Room = this;
    }
}

public class Room
{
    public World world;
    public RainWorldGame game;
    public AbstractRoom abstractRoom;
    public List<UpdatableAndDeletable> updateList = new();
    public Room(World world, AbstractRoom abstractRoom)
    {
        this.world = world;
        game = world.game;
        this.abstractRoom = abstractRoom;
        abstractRoom.realizedRoom = this;
    }
    public void AddObject(UpdatableAndDeletable obj)
    {
        obj.room = this;
        updateList.Add(obj);
    }
    // One update of the room: everything in it, a thing added during the update included; what was destroyed leaves.
    public void Update()
    {
        for (int i = 0; i < updateList.Count; i++)
            if (!updateList[i].slatedForDeletetion) updateList[i].Update(false);
        updateList.RemoveAll(obj => obj.slatedForDeletetion);
    }
    /// <summary>
    /// Does nothing in this stub; the game plays the sound at pos in the room.
    /// </summary>
    public void PlaySound(SoundID soundId, Vector2 pos) { }
    public Vector2 MiddleOfTile(IntVector2 tile) => new(tile.x * 20f + 10f, tile.y * 20f + 10f);
    public IntVector2 GetTilePosition(Vector2 pos) => new((int)System.Math.Floor(pos.x / 20f), (int)System.Math.Floor(pos.y / 20f));
    public WorldCoordinate GetWorldCoordinate(Vector2 pos)
    {
        IntVector2 tile = GetTilePosition(pos);
        return new(abstractRoom.index, tile.x, tile.y, -1);
    }
}

public class UpdatableAndDeletable
{
    public Room room;
    public bool slatedForDeletetion;
    public virtual void Update(bool eu) { }
    public virtual void Destroy() => slatedForDeletetion = true;
}

public class AbstractPhysicalObject
{
    public class AbstractObjectType : ExtEnum<AbstractObjectType>
    {
        public AbstractObjectType(string value, bool register = false) : base(value, register) { }
        public static readonly AbstractObjectType Creature = new("Creature"), Spear = new("Spear"), DartMaggot = new("DartMaggot"), VoidSpawn = new("VoidSpawn");
    }
    public World world;
    public AbstractObjectType type;
    public PhysicalObject realizedObject;
    public WorldCoordinate pos;
    public EntityID ID;
    public AbstractRoom Room;
    public AbstractPhysicalObject(World world, AbstractObjectType type, PhysicalObject realizedObject, WorldCoordinate pos, EntityID ID)
    {
        this.world = world;
        this.type = type;
        this.realizedObject = realizedObject;
        this.pos = pos;
        this.ID = ID;
    }
    /// <summary>
    /// A type not matched above becomes a bare PhysicalObject in this stub, where the game realizes
    /// each object type as its own class.
    /// </summary>
    public virtual void Realize() => realizedObject = this switch
    {
        AbstractSpear => new Spear(this),
        MoreSlugcats.AbstractBullet => new MoreSlugcats.Bullet(this),
        MoreSlugcats.FireEgg.AbstractBugEgg => new MoreSlugcats.FireEgg(this),
        _ => type.value switch
        {
            "DartMaggot" => new DartMaggot(this),
            "JellyFish" => new JellyFish(this),
            "VultureGrub" => new VultureGrub(this),
            _ => new PhysicalObject(this)
        }
    };
    public void RealizeInRoom()
    {
        if (realizedObject == null) Realize();
        realizedObject.PlaceInRoom(Room.realizedRoom);
    }
}

public class AbstractCreature : AbstractPhysicalObject
{
    public CreatureTemplate creatureTemplate;
    public AbstractCreature(World world, CreatureTemplate creatureTemplate, Creature realizedCreature, WorldCoordinate pos, EntityID ID)
        : base(world, AbstractObjectType.Creature, realizedCreature, pos, ID)
    {
        this.creatureTemplate = creatureTemplate;
    }
    /// <summary>
    /// Only names ending in Lizard become a Lizard; any other breed, Fly included, is a bare
    /// Creature here, whereas the game realizes each creature type as its own class.
    /// </summary>
    public override void Realize() => realizedObject = creatureTemplate.type.value.EndsWith("Lizard") ? new Lizard(this) : new Creature(this);
}

public class AbstractConsumable : AbstractPhysicalObject
{
    /// <summary>
    /// originRoom, placedObjectIndex and consumableData are dropped here, while the game's
    /// consumable keeps them.
    /// </summary>
    public AbstractConsumable(World world, AbstractObjectType type, PhysicalObject realizedObject, WorldCoordinate pos, EntityID ID, int originRoom, int placedObjectIndex, object consumableData)
        : base(world, type, realizedObject, pos, ID) { }
    public static bool IsTypeConsumable(AbstractObjectType type) =>
        "DataPearl PebblesPearl SeedCob WaterNut JellyFish SporePlant BubbleGrass LillyPuck".Split(' ').Contains(type.value);
}

public class AbstractSpear : AbstractPhysicalObject
{
    public bool explosive, electric;
    public float hue;
    public AbstractSpear(World world, Spear realizedObject, WorldCoordinate pos, EntityID ID, bool explosive)
        : base(world, AbstractObjectType.Spear, realizedObject, pos, ID) { this.explosive = explosive; }
    public AbstractSpear(World world, Spear realizedObject, WorldCoordinate pos, EntityID ID, bool explosive, bool electric)
        : this(world, realizedObject, pos, ID, explosive) { this.electric = electric; }
    public AbstractSpear(World world, Spear realizedObject, WorldCoordinate pos, EntityID ID, bool explosive, float hue)
        : this(world, realizedObject, pos, ID, explosive) { this.hue = hue; }
}

public class VultureMask
{
    public class AbstractVultureMask : AbstractPhysicalObject
    {
        /// <summary>
        /// colorSeed and king are dropped in this stub; the game's mask keeps them.
        /// </summary>
        public AbstractVultureMask(World world, PhysicalObject realizedObject, WorldCoordinate pos, EntityID ID, int colorSeed, bool king)
            : base(world, new("VultureMask"), realizedObject, pos, ID) { }
    }
}

public class DataPearl
{
    public class AbstractDataPearl : AbstractConsumable
    {
        public class DataPearlType : ExtEnum<DataPearlType>
        {
            public DataPearlType(string value, bool register = false) : base(value, register) { }
            public static readonly DataPearlType Misc = new("Misc");
        }
        public AbstractDataPearl(World world, AbstractObjectType objType, PhysicalObject realizedObject, WorldCoordinate pos, EntityID ID, int originRoom, int placedObjectIndex, object consumableData, DataPearlType dataPearlType)
            : base(world, objType, realizedObject, pos, ID, originRoom, placedObjectIndex, consumableData) { }
    }
}

public class PebblesPearl
{
    public class AbstractPebblesPearl : DataPearl.AbstractDataPearl
    {
        public AbstractPebblesPearl(World world, PhysicalObject realizedObject, WorldCoordinate pos, EntityID ID, int originRoom, int placedObjectIndex, object consumableData, int color, int number)
            : base(world, new("PebblesPearl"), realizedObject, pos, ID, originRoom, placedObjectIndex, consumableData, DataPearlType.Misc) { }
    }
}

public class SeedCob
{
    public class AbstractSeedCob : AbstractConsumable
    {
        public AbstractSeedCob(World world, PhysicalObject realizedObject, WorldCoordinate pos, EntityID ID, int originRoom, int placedObjectIndex, bool dead, object consumableData)
            : base(world, new("SeedCob"), realizedObject, pos, ID, originRoom, placedObjectIndex, consumableData) { }
    }
}

public class WaterNut
{
    public class AbstractWaterNut : AbstractConsumable
    {
        public AbstractWaterNut(World world, PhysicalObject realizedObject, WorldCoordinate pos, EntityID ID, int originRoom, int placedObjectIndex, object consumableData, bool swollen)
            : base(world, new("WaterNut"), realizedObject, pos, ID, originRoom, placedObjectIndex, consumableData) { }
    }
}

public class SporePlant
{
    public class AbstractSporePlant : AbstractConsumable
    {
        public AbstractSporePlant(World world, PhysicalObject realizedObject, WorldCoordinate pos, EntityID ID, int originRoom, int placedObjectIndex, object consumableData, bool used, bool pacified)
            : base(world, new("SporePlant"), realizedObject, pos, ID, originRoom, placedObjectIndex, consumableData) { }
    }
}

public class EggBugEgg
{
    public class AbstractBugEgg : AbstractPhysicalObject
    {
        public AbstractBugEgg(World world, PhysicalObject realizedObject, WorldCoordinate pos, EntityID ID, float hue)
            : base(world, new("EggBugEgg"), realizedObject, pos, ID) { }
    }
}

public class BubbleGrass
{
    public class AbstractBubbleGrass : AbstractConsumable
    {
        public AbstractBubbleGrass(World world, PhysicalObject realizedObject, WorldCoordinate pos, EntityID ID, float oxygenLeft, int originRoom, int placedObjectIndex, object consumableData)
            : base(world, new("BubbleGrass"), realizedObject, pos, ID, originRoom, placedObjectIndex, consumableData) { }
    }
}

public class OverseerCarcass
{
    public class AbstractOverseerCarcass : AbstractPhysicalObject
    {
        public AbstractOverseerCarcass(World world, PhysicalObject realizedObject, WorldCoordinate pos, EntityID ID, Color color, int ownerIterator)
            : base(world, new("OverseerCarcass"), realizedObject, pos, ID) { }
    }
}

public class JokeRifle
{
    public class AbstractRifle : AbstractPhysicalObject
    {
        public class AmmoType : ExtEnum<AmmoType>
        {
            public AmmoType(string value, bool register = false) : base(value, register) { }
            public static readonly AmmoType Rock = new("Rock"), Light = new("Light"), Ash = new("Ash"), Void = new("Void");
        }
        public AbstractRifle(World world, PhysicalObject realizedObject, WorldCoordinate pos, EntityID ID, AmmoType ammo)
            : base(world, new("JokeRifle"), realizedObject, pos, ID) { }
    }
}

public class BodyChunk
{
    public Vector2 pos, vel;
    public void HardSetPosition(Vector2 newPos) => pos = newPos;
}

public class BodyChunkConnection
{
    public float distance;
}

public class PhysicalObject : UpdatableAndDeletable
{
    public AbstractPhysicalObject abstractPhysicalObject;
    public BodyChunk[] bodyChunks;
    public BodyChunk firstChunk => bodyChunks[0];
    public PhysicalObject(AbstractPhysicalObject abstractPhysicalObject, int chunks = 1)
    {
        this.abstractPhysicalObject = abstractPhysicalObject;
        abstractPhysicalObject.realizedObject = this;
        bodyChunks = Enumerable.Range(0, chunks).Select(_ => new BodyChunk()).ToArray();
    }
    // Enters the room with its body chunks at the middle of its tile.
    public virtual void PlaceInRoom(Room placeRoom)
    {
        foreach (BodyChunk chunk in bodyChunks) chunk.HardSetPosition(placeRoom.MiddleOfTile(abstractPhysicalObject.pos.Tile));
        placeRoom.AddObject(this);
    }
    public override void Update(bool eu) => On.PhysicalObject.Run(this, eu, (self, e) => { });
}

public class Creature : PhysicalObject
{
    public AbstractCreature abstractCreature;
    public bool dead;
    public Creature(AbstractCreature abstractCreature, int chunks = 1) : base(abstractCreature, chunks) { this.abstractCreature = abstractCreature; }
    public CreatureTemplate Template => abstractCreature.creatureTemplate;
    public WorldCoordinate coord => abstractCreature.pos;
    public BodyChunk mainBodyChunk => bodyChunks[0];
    public virtual void Die() => dead = true;
}

public class Weapon : PhysicalObject
{
    public class Mode : ExtEnum<Mode>
    {
        public Mode(string value, bool register = false) : base(value, register) { }
        public static readonly Mode Free = new("Free"), Thrown = new("Thrown"), StuckInCreature = new("StuckInCreature");
    }
    public Mode mode = Mode.Free;
    public Creature thrownBy;
    public Weapon(AbstractPhysicalObject abstractPhysicalObject) : base(abstractPhysicalObject) { }
    public void ChangeMode(Mode newMode) => mode = newMode;
    /// <summary>
    /// Ignores throwDir, frc and firstFrameTraceFromPos and leaves the chunk's velocity unchanged,
    /// unlike the game, where a thrown weapon leaves moving along throwDir.
    /// </summary>
    public void Thrown(Creature thrownBy, Vector2 thrownPos, Vector2? firstFrameTraceFromPos, IntVector2 throwDir, float frc, bool eu)
    {
        this.thrownBy = thrownBy;
        firstChunk.HardSetPosition(thrownPos);
        ChangeMode(Mode.Thrown);
    }
}

public class Spear : Weapon
{
    public PhysicalObject stuckInObject;
    public bool spearmasterNeedle;
    public int spearmasterNeedleType;
    public Spear(AbstractPhysicalObject abstractPhysicalObject) : base(abstractPhysicalObject) { }
    // As the game does when it realizes a spear.
    public override void PlaceInRoom(Room placeRoom)
    {
        base.PlaceInRoom(placeRoom);
        RecreateSticksFromAbstract();
    }
    /// <summary>
    /// With no hook attached this does nothing, whereas the game re-attaches the spear to whatever
    /// its abstract sticks record.
    /// </summary>
    public void RecreateSticksFromAbstract() => On.Spear.Run(this, self => { });
    public void Spear_makeNeedle(int type, bool active)
    {
        spearmasterNeedle = active;
        spearmasterNeedleType = type;
    }
}

public class DartMaggot : PhysicalObject
{
    public Creature shotBy;
    public DartMaggot(AbstractPhysicalObject abstractPhysicalObject) : base(abstractPhysicalObject) { }
    /// <summary>
    /// dir is ignored and no velocity is set, unlike the game, where the dart leaves moving along
    /// dir.
    /// </summary>
    public void Shoot(Vector2 pos, Vector2 dir, Creature shotBy)
    {
        this.shotBy = shotBy;
        firstChunk.HardSetPosition(pos);
    }
}

public class JellyFish : PhysicalObject
{
    public Creature thrownBy;
    public JellyFish(AbstractPhysicalObject abstractPhysicalObject) : base(abstractPhysicalObject) { }
    public void Tossed(Creature tossedBy) => thrownBy = tossedBy;
}

public class VultureGrub : PhysicalObject
{
    public bool signalling;
    public VultureGrub(AbstractPhysicalObject abstractPhysicalObject) : base(abstractPhysicalObject) { }
    public void InitiateSignal() => signalling = true;
}

public class VoidSpawn : PhysicalObject
{
    public VoidSpawn(AbstractPhysicalObject abstractPhysicalObject, float voidMeltInRoom, bool dayLightMode) : base(abstractPhysicalObject) { }
}

public class LizardSpit : UpdatableAndDeletable
{
    public Vector2 pos, vel;
    public Lizard lizard;
    public LizardSpit(Vector2 pos, Vector2 vel, Lizard lizard) { this.pos = pos; this.vel = vel; this.lizard = lizard; }
}

public class LizardTongue
{
    public Vector2 pos;
    public bool StuckToSomething;
}

public class Lizard : Creature
{
    public class Animation : ExtEnum<Animation>
    {
        public Animation(string value, bool register = false) : base(value, register) { }
        public static readonly Animation Standard = new("Standard"), Spit = new("Spit");
    }
    public LizardAI AI;
    public Animation animation = Animation.Standard;
    public float JawOpen;
    public int bodyWiggleCounter, LegsGripping, postLoungeStun;
    public bool applyGravity = true;
    public LizardTongue tongue;
    public Color effectColor;
    public BodyChunkConnection[] bodyChunkConnections = { new() { distance = 20f }, new() { distance = 20f } };
    public Lizard(AbstractCreature abstractCreature) : base(abstractCreature, 3) { AI = new LizardAI(this); }
    // Head first, the body behind it to the left: the lizard faces right.
    public override void PlaceInRoom(Room placeRoom)
    {
        base.PlaceInRoom(placeRoom);
        for (int i = 1; i < bodyChunks.Length; i++) bodyChunks[i].pos.x -= 20f * i;
    }
    public override void Update(bool eu)
    {
        base.Update(eu);
        AI.Update();
        if (AI.redSpitAI.spitting && animation != Animation.Spit) EnterAnimation(Animation.Spit, false);
        ActAnimation();
    }
    public void EnterAnimation(Animation anim, bool forceAnimationChange) => animation = anim;
    public float ActAnimation() => On.Lizard.Run(this, self => 0f);
}

public class ArtificialIntelligence
{
    public AbstractCreature creature;
}

public class LizardAI : ArtificialIntelligence
{
    public Lizard lizard;
    public LizardSpitTracker redSpitAI;
    public float runSpeed, hunger;
    public LizardAI(Lizard lizard)
    {
        this.lizard = lizard;
        creature = lizard.abstractCreature;
        redSpitAI = new LizardSpitTracker(this);
    }
    public void Update() => redSpitAI.Update();
    // The stand-in rooms have no pits.
    public bool UnpleasantFallRisk(IntVector2 tile) => false;

    public class LizardSpitTracker
    {
        public LizardAI lizardAI;
        public bool wantToSpit, spitting, AtSpitPos;
        public int delay;
        public IntVector2 spitFromPos;
        public Vector2? aim;
        public LizardSpitTracker(ArtificialIntelligence AI) => On.LizardAI.LizardSpitTracker.RunCtor(this, AI, (self, ai) => self.lizardAI = ai as LizardAI);
        public Vector2? AimPos() => aim;
        // Counts the delay down and spits while it has an aim.
        public void Update() => On.LizardAI.LizardSpitTracker.Run(this, self =>
        {
            if (self.delay > 0) self.delay--;
            self.wantToSpit = self.spitting = self.aim != null;
        });
    }
}

namespace RWCustom
{
    public struct IntVector2
    {
        public int x, y;
        public IntVector2(int x, int y) { this.x = x; this.y = y; }
    }

    public static class Custom
    {
        public static Vector2 DirVec(Vector2 a, Vector2 b)
        {
            Vector2 difference = b - a;
            float length = difference.magnitude;
            return length > 0f ? difference / length : new Vector2(0f, 0f);
        }
        /// <summary>
        /// k is ignored and the deviation is spread evenly, unlike the game, where k shapes how the
        /// deviation is distributed; the randomness comes from System.Random, not Unity's
        /// generator.
        /// </summary>
        public static float ClampedRandomVariation(float baseValue, float maxDeviation, float k) =>
            Mathf.Clamp(baseValue + ((float)System.Random.Shared.NextDouble() * 2f - 1f) * maxDeviation, 0f, 1f);
    }
}

namespace MoreSlugcats
{
    public static class MoreSlugcatsEnums
    {
        public static class AbstractObjectType
        {
            internal static void RegisterValues()
            {
                foreach (string name in "FireEgg JokeRifle Bullet LillyPuck Spearmasterpearl Germinator MoonCloak HalcyonPearl HRGuard".Split(' '))
                    new AbstractPhysicalObject.AbstractObjectType(name, true);
            }
        }
    }

    public class AbstractBullet : AbstractPhysicalObject
    {
        /// <summary>
        /// The ammo type and timeToLive are dropped here; the game's bullet keeps both.
        /// </summary>
        public AbstractBullet(World world, PhysicalObject realizedObject, WorldCoordinate pos, EntityID ID, JokeRifle.AbstractRifle.AmmoType type, int timeToLive)
            : base(world, new("Bullet"), realizedObject, pos, ID) { }
    }

    public class Bullet : Weapon
    {
        public Bullet(AbstractPhysicalObject abstractPhysicalObject) : base(abstractPhysicalObject) { }
        /// <summary>
        /// Ignores dir and damage and sets no velocity, unlike the game, where the bullet flies
        /// along dir.
        /// </summary>
        public void Shoot(Creature shotBy, Vector2 pos, Vector2 dir, float damage, bool eu)
        {
            thrownBy = shotBy;
            firstChunk.HardSetPosition(pos);
            ChangeMode(Mode.Thrown);
        }
        public void setPosAndTail(Vector2 pos) => firstChunk.HardSetPosition(pos);
    }

    public class FireEgg : PhysicalObject
    {
        public Creature thrownBy;
        public FireEgg(AbstractPhysicalObject abstractPhysicalObject) : base(abstractPhysicalObject) { }
        public void Tossed(Creature tossedBy) => thrownBy = tossedBy;

        public class AbstractBugEgg : AbstractPhysicalObject
        {
            public AbstractBugEgg(World world, PhysicalObject realizedObject, WorldCoordinate pos, EntityID ID, float hue)
                : base(world, new("FireEgg"), realizedObject, pos, ID) { }
        }
    }

    public class LillyPuck
    {
        public class AbstractLillyPuck : AbstractConsumable
        {
            public AbstractLillyPuck(World world, PhysicalObject realizedObject, WorldCoordinate pos, EntityID ID, int uses, int originRoom, int placedObjectIndex, object consumableData)
                : base(world, new("LillyPuck"), realizedObject, pos, ID, originRoom, placedObjectIndex, consumableData) { }
        }
    }
}
