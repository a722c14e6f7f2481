/*
 * Plugin that lets configured lizards spit objects, spears, bullets or whole creatures instead of
 * ordinary spit. Awake installs hooks on spears, physical objects and the lizard spit tracker, and
 * sets up two weak tables. When the static world first initializes, Init builds the selectable
 * spit-type list, registers the customizer add-on and hooks Lizard.ActAnimation. ActAnimation
 * reads per-lizard-type settings from DataManager: type, speed, lifetime and force. When a lizard
 * spits, it creates and launches the chosen item. Spat items may be given a LifeTime that
 * PhysicalObject_Update counts down. SpitLimits caps how many shots a lizard has, and the tracker
 * hook stops spitting once the count reaches zero.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using BepInEx;
using RWCustom;
using LizardCustomizer;
using Menu.Remix.MixedUI;
using Random = UnityEngine.Random;
using System.Security.Permissions;
using System.Security;
using System.Runtime.CompilerServices;
using AbstractType = AbstractPhysicalObject.AbstractObjectType;

// Allows access to private members
#pragma warning disable CS0618
[assembly: SecurityPermission(SecurityAction.RequestMinimum, SkipVerification = true)]
namespace MoreSpitTypes;

/// <summary>
/// BepInEx plugin entry class, restricted to the game executable. Every hook and both weak tables
/// are static, so they are shared by all lizards and objects in the process.
/// </summary>
[BepInPlugin("com.rainworldgame.spitanything.plugin", "Spit Anything", "1.3.0.0")]
[BepInProcess("RainWorld.exe")]
public class MoreSpitTypes : BaseUnityPlugin
{
    /// <summary>
    /// Set once by Init, so the list and the ActAnimation hook are registered only once even if the
    /// static world is initialized again.
    /// </summary>
    private static bool init = false;

    /// <summary>
    /// Spit choices offered to the customizer, each paired with its position in the list; rebuilt
    /// from scratch by SetTypes.
    /// </summary>
    public static List<ListItem> spitTypeList;
    public static bool startMod = false;
    /// <summary>
    /// Set in Awake to the live plugin object.
    /// </summary>
    public static MoreSpitTypes instance;
    public void Awake()
    {
        instance = this;
        // Both tables hold their keys weakly, so an entry goes away with its object or creature
        // and needs no explicit cleanup.
        lifeTimes = new ConditionalWeakTable<PhysicalObject, LifeTime>();
        SpitLimits = new ConditionalWeakTable<AbstractCreature, SpitLimit>();
        // Hooks are attached once here for the plugin's lifetime; the ActAnimation hook is left
        // for Init.
        On.Spear.RecreateSticksFromAbstract += Spear_RecreateSticksFromAbstract;
        On.PhysicalObject.Update += PhysicalObject_Update;
        On.LizardAI.LizardSpitTracker.ctor += LizardAI_LizardSpitTracker_ctor;
        On.LizardAI.LizardSpitTracker.Update += LizardAI_LizardSpitTracker_Update;
        On.StaticWorld.InitStaticWorld += Init;


    }

    /// <summary>
    /// Runs the game's own static world setup first, so every extensible enum entry registered by
    /// then can be listed by SetTypes.
    /// </summary>
    private static void Init(On.StaticWorld.orig_InitStaticWorld orig)
    {
        orig.Invoke();
        if (!init)
        {
            init = true;
            Debug.Log("More Spit is active");
            SetTypes();
            // Registers the spit settings add-on with the customizer, which supplies the per-type
            // extraData read below.
            LizardCustomizer.LizardCustomizer.addOns.Add(new SpitTypesAddOn());
            // Spitting is only taken over from here on, after the type list exists.
            On.Lizard.ActAnimation += Lizard_ActAnimation;
        }

    }

    /// <summary>
    /// Builds the list of spit choices with consecutive indices. Hand-written entries come first,
    /// then object types, then creature types. Without ModManager.MSC the order is None=0, Spit=1,
    /// Spear=2, ExplosiveSpear=3, DartMaggot=4, and object types start at 5. With it,
    /// ElectricSpear=4, FireSpear=5, DartMaggot=6, Needle through VoidBullet are 7–10, and object
    /// types start at 11.
    /// </summary>
    public static void SetTypes()
    {
        spitTypeList = new List<ListItem>();
        int i = 0;
        spitTypeList.Add(new ListItem("None", i));
        i++;
        spitTypeList.Add(new ListItem("Spit", i));
        i++;
        spitTypeList.Add(new ListItem("Spear", i));
        i++;
        spitTypeList.Add(new ListItem("ExplosiveSpear", i));
        i++;
        // The extra spear kinds are listed only when ModManager.MSC is set, and they shift every
        // later index by two.
        if (ModManager.MSC)
        {
            spitTypeList.Add(new ListItem("ElectricSpear", i));
            i++;
            spitTypeList.Add(new ListItem("FireSpear", i));
            i++;
        }
        spitTypeList.Add(new ListItem("DartMaggot", i));
        i++;
        if (ModManager.MSC)
        {
            spitTypeList.Add(new ListItem("Needle", i));
            i++;
            spitTypeList.Add(new ListItem("LightBullet", i));
            i++;
            spitTypeList.Add(new ListItem("AshBullet", i));
            i++;
            spitTypeList.Add(new ListItem("VoidBullet", i));
            i++;
        }

        // Adds every registered object type except the excluded names, using their enum names as
        // the stored values. ActAnimation later matches on these names.
        for (int j = 0; j < ExtEnum<AbstractType>.values.Count; j++)
        {
            string val = ExtEnum<AbstractType>.values.entries[j];
            // Names are skipped here because they are already listed above or are not offered as
            // spit.
            if (val != "Spear" && val != "AttachedBee" && val != "Creature" && val != "Oracle" && val != "DartMaggot" && val != "CollisionField" && val != "Bullet" && val != "Spearmasterpearl" && val != "Germinator" && val != "MoonCloak" && val != "HalcyonPearl" && val != "VoidSpawn" && val != "HRGuard")
            {
                spitTypeList.Add(new ListItem(ExtEnum<AbstractType>.values.entries[j], i));
                i++;
            }
        }
        // Creature types are appended after the object types; ActAnimation finds them again by
        // comparing names against the same enum.
        for (int j = 0; j < ExtEnum<CreatureTemplate.Type>.values.Count; j++)
        {
            string val = ExtEnum<CreatureTemplate.Type>.values.entries[j];
            if (val != "StandardGroundCreature" && val != "StowawayBug" && val != "LizardTemplate" && val != "Slugcat")
            {
                spitTypeList.Add(new ListItem(ExtEnum<CreatureTemplate.Type>.values.entries[j], i));
                i++;
            }
        }
    }

    /// <summary>
    /// Empty text returns the given default, e.g. an unset SpitSpeed becomes 12. Any other text
    /// goes through int.Parse, which throws FormatException for text that is not a whole number.
    /// </summary>
    public static int TryParseInt(string s, int none)
    {
        if (s == "") return none;
        return int.Parse(s);
    }

    /// <summary>
    /// Countdown attached to a spat object: life is measured in PhysicalObject updates, and
    /// dieFromLife marks creatures to be killed before they are removed.
    /// </summary>
    public class LifeTime
    {
        public int life;
        public bool dieFromLife;
    }

    /// <summary>
    /// Shots a lizard has left; once it reaches 0 the tracker hook blocks spitting.
    /// </summary>
    public class SpitLimit
    {
        public int spit;
    }

    public static ConditionalWeakTable<PhysicalObject, LifeTime> lifeTimes;

    /// <summary>
    /// After the original rebuilds sticks from saved data, a spear still marked StuckInCreature but
    /// with no object to stick to is set Free.
    /// </summary>
    private static void Spear_RecreateSticksFromAbstract(On.Spear.orig_RecreateSticksFromAbstract orig, Spear self)
    {
        orig.Invoke(self);
        if (self.mode == Weapon.Mode.StuckInCreature && self.stuckInObject == null)
        {
            self.ChangeMode(Weapon.Mode.Free);
        }
    }

    /// <summary>
    /// Counts down objects that have an entry in lifeTimes, once per update after the original
    /// update. For life 100 with dieFromLife, the creature is killed when the counter reaches 50.
    /// It is removed and destroyed on the update that sees 0, the 101st. For life 30 it is only
    /// destroyed.
    /// </summary>
    private static void PhysicalObject_Update(On.PhysicalObject.orig_Update orig, PhysicalObject self, bool eu)
    {
        orig.Invoke(self, eu);
        if (lifeTimes.TryGetValue(self, out LifeTime life))
        {
            // Only entries created with more than 50 updates get this kill step, so short-lived
            // creatures are destroyed without being killed first.
            if (life.dieFromLife && life.life <= 50 && self is Creature && !(self as Creature).dead)
            {
                (self as Creature).Die();
            }
            if (life.life <= 0)
            {
                // The entry is removed before Destroy, so the object is not counted down again.
                lifeTimes.Remove(self);
                self.Destroy();
            }
            // The decrement follows the checks, so an object survives life + 1 updates in total.
            life.life--;
        }
    }

    /// <summary>
    /// Remaining shot counts keyed by abstract creature, so the count lasts across re-realizations
    /// of the same lizard.
    /// </summary>
    public static ConditionalWeakTable<AbstractCreature, SpitLimit> SpitLimits;

    /// <summary>
    /// When a spit tracker is built, looks up the lizard type's SpitCapacity. It adds a limit only
    /// if the capacity is above 0 and the type is not marked dontOverride. An empty capacity parses
    /// to 0, meaning no limit.
    /// </summary>
    private static void LizardAI_LizardSpitTracker_ctor(On.LizardAI.LizardSpitTracker.orig_ctor orig, LizardAI.LizardSpitTracker self, ArtificialIntelligence AI)
    {
        orig.Invoke(self, AI);
        // An existing entry is left untouched, so a lizard whose tracker is rebuilt keeps its
        // remaining shots instead of being refilled.
        if (!SpitLimits.TryGetValue((AI as LizardAI).lizard.abstractCreature, out SpitLimit spit))
        {
            int type_ind = DataManager.IndexOfString((AI as LizardAI).lizard.Template.type.ToString());
            int spitCapInd = DataManager.IndexOfExtra(type_ind, "SpitCapacity");
            int spit_cap = TryParseInt(DataManager.configged[type_ind].extraData[spitCapInd], 0);
            if (spit_cap > 0 && !DataManager.configged[type_ind].dontOverride)
            {
                spit = new SpitLimit();
                spit.spit = spit_cap;
                SpitLimits.Add((AI as LizardAI).lizard.abstractCreature, spit);
            }
        }
    }

    /// <summary>
    /// Runs after the tracker's own update and overrides its decision. A lizard with a limit at 0
    /// neither wants to spit nor stays spitting. Lizards without an entry are unaffected.
    /// </summary>
    private static void LizardAI_LizardSpitTracker_Update(On.LizardAI.LizardSpitTracker.orig_Update orig, LizardAI.LizardSpitTracker self)
    {
        orig.Invoke(self);
        if (SpitLimits.TryGetValue(self.lizardAI.creature, out SpitLimit spit))
        {
            if (spit.spit <= 0)
            {
                self.wantToSpit = false;
                self.spitting = false;
            }
        }
    }

    /// <summary>
    /// Replaces the spit animation for lizard types that have a spit type configured, and defers to
    /// the original otherwise. It aims and braces the body the way the original spit does. It fires
    /// when the delay has run out and the head faces the target. It creates the configured thing,
    /// launches it, and then handles tongue and rotation for the return value.
    /// </summary>
    private static float Lizard_ActAnimation(On.Lizard.orig_ActAnimation orig, Lizard self)
    {
        // The settings are read for every animation, before the override check. Empty SpitLifeTime
        // means no lifetime, and SpitSpeed and SpitForce default to 12 and 40.
        int type_ind = DataManager.IndexOfString(self.Template.type.ToString());
        int spitInd = DataManager.IndexOfExtra(type_ind, "SpitType");
        int spitSpeedInd = DataManager.IndexOfExtra(type_ind, "SpitSpeed");
        int spitLifeInd = DataManager.IndexOfExtra(type_ind, "SpitLifeTime");
        int spitForceInd = DataManager.IndexOfExtra(type_ind, "SpitForce");
        int spit_speed = TryParseInt(DataManager.configged[type_ind].extraData[spitSpeedInd], 12);
        int spit_life = TryParseInt(DataManager.configged[type_ind].extraData[spitLifeInd], 0);
        int spit_force = TryParseInt(DataManager.configged[type_ind].extraData[spitForceInd], 40);
        // Hands back to the original when the lizard is not spitting, the type is dontOverride, or
        // its spit type is None or empty.
        if (self.animation != Lizard.Animation.Spit || DataManager.configged[type_ind].dontOverride || (self.animation == Lizard.Animation.Spit && (DataManager.configged[type_ind].extraData[spitInd] == "None" || DataManager.configged[type_ind].extraData[spitInd] == "")))
        {
            return orig.Invoke(self);
        }

        // The rotation starts at 0 and is only reshaped below.
        float targetRotation = 0f;
        self.bodyWiggleCounter = 0;
        self.JawOpen = Mathf.Clamp(self.JawOpen + 0.2f, 0f, 1f);
        // The spit AI has stopped spitting, so the lizard leaves the spit animation.
        if (!self.AI.redSpitAI.spitting)
        {
            self.EnterAnimation(Lizard.Animation.Standard, true);
        }
        else
        {
            // AimPos can be null, in which case nothing is aimed or fired this update.
            Vector2? pos = self.AI.redSpitAI.AimPos();
            if (pos != null)
            {
                if (self.AI.redSpitAI.AtSpitPos)
                {
                    Vector2 vector = self.room.MiddleOfTile(self.AI.redSpitAI.spitFromPos);
                    // While at the spit spot, the head is pulled toward a point one
                    // body-connection length behind the spit tile, away from the target. The
                    // tail-side chunk is pulled onto the tile. Each pull is clamped to 10 and
                    // scaled by 1/5, so at most 2 per update.
                    self.mainBodyChunk.vel += Vector2.ClampMagnitude(vector - Custom.DirVec(vector, pos.Value) * self.bodyChunkConnections[0].distance - self.mainBodyChunk.pos, 10f) / 5f;
                    self.bodyChunks[1].vel += Vector2.ClampMagnitude(vector - self.bodyChunks[1].pos, 10f) / 5f;
                }
                // The lean toward the target is skipped where falling would be unpleasant, and is
                // scaled by how many legs grip.
                if (!self.AI.UnpleasantFallRisk(self.room.GetTilePosition(self.mainBodyChunk.pos)))
                {
                    self.mainBodyChunk.vel += Custom.DirVec(self.mainBodyChunk.pos, pos.Value) * 4f * self.LegsGripping;
                    self.bodyChunks[1].vel -= Custom.DirVec(self.mainBodyChunk.pos, pos.Value) * 2f * self.LegsGripping;
                    self.bodyChunks[2].vel -= Custom.DirVec(self.mainBodyChunk.pos, pos.Value) * 2f * self.LegsGripping;
                }
                // Fires only when the spit AI's delay has counted down below 1; the delay is reset
                // to SpitSpeed after each shot.
                if (self.AI.redSpitAI.delay < 1)
                {
                    // The mouth is taken 10 units ahead of the head along the neck direction, from
                    // chunk 1 toward chunk 0.
                    Vector2 mouthPos = self.bodyChunks[0].pos + Custom.DirVec(self.bodyChunks[1].pos, self.bodyChunks[0].pos) * 10f;
                    Vector2 dir = Custom.DirVec(mouthPos, pos.Value);
                    // Fires only when the aim is within about 72.5 degrees of where the head
                    // points, since acos(0.3) ≈ 72.5°.
                    if (Vector2.Dot(dir, Custom.DirVec(self.bodyChunks[1].pos, self.bodyChunks[0].pos)) > 0.3f)
                    {
                        self.room.PlaySound(SoundID.Red_Lizard_Spit, mouthPos);
                        // Any type other than "Spit" creates a game object; "Spit" falls through
                        // to the ordinary LizardSpit projectile below.
                        if (DataManager.configged[type_ind].extraData[spitInd] != "Spit")
                        {
                            AbstractPhysicalObject item = null;
                            if (DataManager.configged[type_ind].extraData[spitInd] == "DartMaggot")
                            {
                                // Specific constructors are chosen by exact name match, because
                                // these kinds need extra arguments such as spear flags, colors,
                                // ammo types or random hues.
                                item = new AbstractPhysicalObject(self.room.world, AbstractPhysicalObject.AbstractObjectType.DartMaggot, null, self.coord, self.room.game.GetNewID());
                            }
                            else if (DataManager.configged[type_ind].extraData[spitInd] == "Spear")
                            {
                                item = new AbstractSpear(self.room.world, null, self.coord, self.room.game.GetNewID(), false);
                            }
                            else if (DataManager.configged[type_ind].extraData[spitInd] == "ExplosiveSpear")
                            {
                                item = new AbstractSpear(self.room.world, null, self.coord, self.room.game.GetNewID(), true);
                            }
                            else if (DataManager.configged[type_ind].extraData[spitInd] == "ElectricSpear")
                            {
                                item = new AbstractSpear(self.room.world, null, self.coord, self.room.game.GetNewID(), false, true);
                            }
                            else if (DataManager.configged[type_ind].extraData[spitInd] == "FireSpear")
                            {
                                // The fourth argument draws a hue between 0.35 and 0.6, weighted
                                // toward the middle by ClampedRandomVariation.
                                item = new AbstractSpear(self.room.world, null, self.coord, self.room.game.GetNewID(), false, Mathf.Lerp(0.35f, 0.6f, Custom.ClampedRandomVariation(0.5f, 0.5f, 2f)));
                            }
                            else if (DataManager.configged[type_ind].extraData[spitInd] == "Needle")
                            {
                                // Needle starts as a plain spear and is converted by
                                // MakeSpearNeedle after it is realized.
                                item = new AbstractSpear(self.room.world, null, self.coord, self.room.game.GetNewID(), false);
                            }
                            else if (DataManager.configged[type_ind].extraData[spitInd] == "VultureMask")
                            {
                                item = new VultureMask.AbstractVultureMask(self.room.world, null, self.coord, self.room.game.GetNewID(), self.room.game.GetNewID().number, false);
                            }
                            else if (DataManager.configged[type_ind].extraData[spitInd] == "DataPearl")
                            {
                                item = new DataPearl.AbstractDataPearl(self.room.world, new AbstractType(DataManager.configged[type_ind].extraData[spitInd], false), null, self.coord, self.room.game.GetNewID(), -1, -1, null, DataPearl.AbstractDataPearl.DataPearlType.Misc);
                            }
                            else if (DataManager.configged[type_ind].extraData[spitInd] == "PebblesPearl")
                            {
                                item = new PebblesPearl.AbstractPebblesPearl(self.room.world, null, self.coord, self.room.game.GetNewID(), -1, -1, null, self.room.game.GetNewID().number, -1);
                            }
                            else if (DataManager.configged[type_ind].extraData[spitInd] == "SeedCob")
                            {
                                item = new SeedCob.AbstractSeedCob(self.room.world, null, self.coord, self.room.game.GetNewID(), -1, -1, false, null);
                            }
                            else if (DataManager.configged[type_ind].extraData[spitInd] == "WaterNut")
                            {
                                item = new WaterNut.AbstractWaterNut(self.room.world, null, self.coord, self.room.game.GetNewID(), -1, -1, null, false);
                            }
                            else if (DataManager.configged[type_ind].extraData[spitInd] == "VoidSpawn")
                            {
                                item = new AbstractPhysicalObject(self.room.world, AbstractPhysicalObject.AbstractObjectType.VoidSpawn, null, self.coord, self.room.game.GetNewID());
                                VoidSpawn voidSpawn = new VoidSpawn(item, 0f, true);
                                voidSpawn.PlaceInRoom(self.room);
                            }
                            else if (DataManager.configged[type_ind].extraData[spitInd] == "SporePlant")
                            {
                                item = new SporePlant.AbstractSporePlant(self.room.world, null, self.coord, self.room.game.GetNewID(), -1, -1, null, false, true);
                            }
                            else if (DataManager.configged[type_ind].extraData[spitInd] == "EggBugEgg")
                            {
                                item = new EggBugEgg.AbstractBugEgg(self.room.world, null, self.coord, self.room.game.GetNewID(), Mathf.Lerp(-0.15f, 0.1f, Custom.ClampedRandomVariation(0.5f, 0.5f, 2f)));
                            }
                            else if (DataManager.configged[type_ind].extraData[spitInd] == "FireEgg")
                            {
                                item = new MoreSlugcats.FireEgg.AbstractBugEgg(self.room.world, null, self.coord, self.room.game.GetNewID(), Mathf.Lerp(0.35f, 0.6f, Custom.ClampedRandomVariation(0.5f, 0.5f, 2f)));
                            }
                            else if (DataManager.configged[type_ind].extraData[spitInd] == "BubbleGrass")
                            {
                                item = new BubbleGrass.AbstractBubbleGrass(self.room.world, null,self.coord, self.room.game.GetNewID(), 1f, -1, -1, null);
                            }
                            else if (DataManager.configged[type_ind].extraData[spitInd] == "OverseerCarcass")
                            {
                                item = new OverseerCarcass.AbstractOverseerCarcass(self.room.world, null, self.coord, self.room.game.GetNewID(), self.effectColor, -1);
                            }
                            else if (DataManager.configged[type_ind].extraData[spitInd] == "JokeRifle")
                            {
                                item = new JokeRifle.AbstractRifle(self.room.world, null, self.coord, self.room.game.GetNewID(), JokeRifle.AbstractRifle.AmmoType.Rock);
                            }
                            else if (DataManager.configged[type_ind].extraData[spitInd] == "LightBullet")
                            {
                                // Bullets carry an ammo type and a number that differs per kind:
                                // 1200 for light, 150 for ash, 40 for void.
                                item = new MoreSlugcats.AbstractBullet(self.room.world, null, self.coord, self.room.game.GetNewID(), JokeRifle.AbstractRifle.AmmoType.Light, 1200);
                            }
                            else if (DataManager.configged[type_ind].extraData[spitInd] == "AshBullet")
                            {
                                item = new MoreSlugcats.AbstractBullet(self.room.world, null, self.coord, self.room.game.GetNewID(), JokeRifle.AbstractRifle.AmmoType.Ash, 150);
                            }
                            else if (DataManager.configged[type_ind].extraData[spitInd] == "VoidBullet")
                            {
                                item = new MoreSlugcats.AbstractBullet(self.room.world, null, self.coord, self.room.game.GetNewID(), JokeRifle.AbstractRifle.AmmoType.Void, 40);
                            }
                            else if (DataManager.configged[type_ind].extraData[spitInd] == "LillyPuck")
                            {
                                item = new MoreSlugcats.LillyPuck.AbstractLillyPuck(self.room.world, null, self.coord, self.room.game.GetNewID(), 3, -1, -1, null);
                            }
                            else if (AbstractConsumable.IsTypeConsumable(new AbstractType(DataManager.configged[type_ind].extraData[spitInd], false)))
                            {
                                item = new AbstractConsumable(self.room.world, new AbstractType(DataManager.configged[type_ind].extraData[spitInd], false), null, self.coord, self.room.game.GetNewID(), -1, -1, null);
                            }
                            else 
                            {
                                // Otherwise the name is checked against creature types and spawned
                                // as a creature if it matches. If it does not match, it is built
                                // as a bare object of that type.
                                bool isCreature = false;
                                for (int j = 0; j < ExtEnum<CreatureTemplate.Type>.values.Count; j++)
                                {
                                    if (ExtEnum<CreatureTemplate.Type>.values.entries[j] == DataManager.configged[type_ind].extraData[spitInd])
                                    {
                                        isCreature = true;
                                        break;
                                    }
                                }

                                if (isCreature)
                                {
                                    item = new AbstractCreature(self.room.world, StaticWorld.GetCreatureTemplate(new CreatureTemplate.Type(DataManager.configged[type_ind].extraData[spitInd], false)), null, self.coord, self.room.game.GetNewID());
                                }
                                else
                                {
                                    item = new AbstractPhysicalObject(self.room.world, new AbstractType(DataManager.configged[type_ind].extraData[spitInd], false), null, self.coord, self.room.game.GetNewID());
                                }
                            }
                            // Objects not yet realized are placed on the tile under the lizard's
                            // first chunk, added to the room and realized. Items that already
                            // exist in the room, such as the VoidSpawn placed above, skip this.
                            if (item.realizedObject == null)
                            {
                                item.pos = self.room.GetWorldCoordinate(self.firstChunk.pos);
                                self.room.abstractRoom.AddEntity(item);
                                item.RealizeInRoom();
                            }
                            // Launch steps run only if realization produced an object.
                            if (item.realizedObject != null)
                            {
                                // SpitLifeTime is given in tens of updates: 3 becomes 30 updates
                                // with no kill step, and 10 becomes 100 with creatures killed at
                                // 50.
                                if (spit_life > 0)
                                {
                                    LifeTime li = new LifeTime();
                                    li.life = spit_life * 10;
                                    li.dieFromLife = li.life > 50;
                                    MoreSpitTypes.lifeTimes.Add(item.realizedObject, li);
                                }
                                for (int k = 0; k < item.realizedObject.bodyChunks.Length; k++)
                                {
                                    // Moves every chunk 10 units along the aim and offsets chunk k
                                    // by k units upward, so chunks of one object do not start on
                                    // the same point.
                                    item.realizedObject.bodyChunks[k].HardSetPosition(item.realizedObject.bodyChunks[k].pos + dir * 10f + Vector2.up * k);
                                }
                                // Types with their own launch method use it; everything else gets
                                // a plain velocity of dir × SpitForce.
                                if (DataManager.configged[type_ind].extraData[spitInd] == "DartMaggot")
                                {
                                    (item.realizedObject as DartMaggot).Shoot(self.firstChunk.pos, dir, self);
                                }
                                else if (DataManager.configged[type_ind].extraData[spitInd] == "LightBullet")
                                {
                                    (item.realizedObject as MoreSlugcats.Bullet).Shoot(self, item.realizedObject.firstChunk.pos + dir * 10f, dir, 1f, true);
                                    (item.realizedObject as MoreSlugcats.Bullet).setPosAndTail(item.realizedObject.firstChunk.pos + dir * 10f);
                                }
                                else if (DataManager.configged[type_ind].extraData[spitInd] == "AshBullet")
                                {
                                    (item.realizedObject as MoreSlugcats.Bullet).Shoot(self, item.realizedObject.firstChunk.pos + dir * 10f, dir, 1f, true);
                                    (item.realizedObject as MoreSlugcats.Bullet).setPosAndTail(item.realizedObject.firstChunk.pos + dir * 10f);
                                }
                                else if (DataManager.configged[type_ind].extraData[spitInd] == "VoidBullet")
                                {
                                    (item.realizedObject as MoreSlugcats.Bullet).Shoot(self, item.realizedObject.firstChunk.pos + dir * 10f, dir, 0.35f, true);
                                    (item.realizedObject as MoreSlugcats.Bullet).setPosAndTail(item.realizedObject.firstChunk.pos + dir * 10f);
                                }
                                else if (DataManager.configged[type_ind].extraData[spitInd] == "FireEgg")
                                {
                                    (item.realizedObject as MoreSlugcats.FireEgg).Tossed(self);
                                    // The fire egg is marked as tossed by the lizard, then every
                                    // chunk gets the same spit velocity.
                                    for (int k = 0; k < item.realizedObject.bodyChunks.Length; k++)
                                    {
                                        item.realizedObject.bodyChunks[k].vel = dir * spit_force;
                                    }
                                }
                                else if (DataManager.configged[type_ind].extraData[spitInd] == "VultureGrub")
                                {
                                    (item.realizedObject as VultureGrub).InitiateSignal();
                                    // The grub's signal is started, then it is launched like any
                                    // other object.
                                    for (int k = 0; k < item.realizedObject.bodyChunks.Length; k++)
                                    {
                                        item.realizedObject.bodyChunks[k].vel = dir * spit_force;
                                    }
                                }
                                else if (!(item.realizedObject is Weapon))
                                {
                                    // Jellyfish are marked as tossed by the lizard before being
                                    // launched.
                                    if (DataManager.configged[type_ind].extraData[spitInd] == "JellyFish")
                                    {
                                        (item.realizedObject as JellyFish).Tossed(self);
                                    }
                                    // Every chunk gets the same velocity, so multi-chunk objects
                                    // and creatures move as one body.
                                    for (int k = 0; k < item.realizedObject.bodyChunks.Length; k++)
                                    {
                                        item.realizedObject.bodyChunks[k].vel = dir * spit_force;
                                    }
                                }
                                else
                                {
                                    // Weapons go through Thrown so they fly and hit like thrown
                                    // weapons, with the lizard as thrower.
                                    if (item.realizedObject is Weapon)
                                    {
                                        // Needle is the only name that turns the spear into a
                                        // needle before the throw.
                                        if (DataManager.configged[type_ind].extraData[spitInd] == "Needle")
                                        {
                                            MakeSpearNeedle(item.realizedObject as Spear);
                                        }
                                        Weapon weapon = item.realizedObject as Weapon;
                                        // The throw direction keeps only the horizontal sign of
                                        // the aim, with y set to 0, and the force multiplier is
                                        // 1.3.
                                        weapon.Thrown(self, self.mainBodyChunk.pos + dir * 50f, self.mainBodyChunk.pos - dir * 5f, new IntVector2((int)Mathf.Sign(dir.x), 0), 1.3f, true);
                                        // The velocity set by Thrown is then replaced, so the
                                        // weapon travels exactly along the aim at SpitForce.
                                        weapon.firstChunk.vel = dir * spit_force;
                                    }
                                }
                            }

                        }
                        else
                        {
                            // Ordinary spit starts at the mouth and moves along the aim at
                            // SpitForce.
                            self.room.AddObject(new LizardSpit(mouthPos, dir * spit_force, self));
                        }
                        // Sets the wait until the next shot; the default 12 applies when SpitSpeed
                        // is empty.
                        self.AI.redSpitAI.delay = spit_speed;
                        // Recoil pushes the rear two chunks back along the shot, with the tail end
                        // pushed twice as far as the middle.
                        self.bodyChunks[2].pos -= dir * 8f;
                        self.bodyChunks[1].pos -= dir * 4f;
                        self.bodyChunks[2].vel -= dir * 2f;
                        self.bodyChunks[1].vel -= dir * 1f;
                        self.JawOpen = 1f;
                        // Only lizards with a limit entry are counted down, and the count stops at
                        // 0.
                        if (SpitLimits.TryGetValue(self.abstractCreature, out SpitLimit spit))
                        {
                            if (spit.spit > 0)
                            {
                                spit.spit--;
                            }
                        }
                    }
                }
            }
        }
        // While the tongue is stuck to something, white lizards wiggle and damp their velocity.
        // Other types scale the rotation by 0.6, which leaves it at 0 here.
        if (self.tongue != null && self.tongue.StuckToSomething)
        {
            if (self.Template.type == CreatureTemplate.Type.WhiteLizard)
            {
                self.bodyWiggleCounter += 2;
                targetRotation = 0f;
                if (!self.applyGravity)
                {
                    // Without gravity, each chunk keeps 1 − LegsGripping/4 of its velocity; with
                    // LegsGripping 2 that is half.
                    float velocityKept = 1f - self.LegsGripping / 4f;
                    for (int i = 0; i < 3; i++)
                    {
                        self.bodyChunks[i].vel *= velocityKept;
                    }
                    if (self.LegsGripping > 0)
                    {
                        // If any leg grips, the tail chunk is pulled away from the tongue's
                        // position.
                        self.bodyChunks[2].vel += Custom.DirVec(self.tongue.pos, self.bodyChunks[2].pos) * 1.2f;
                    }
                }
            }
            else
            {
                targetRotation *= 0.6f;
            }
        }
        if (self.postLoungeStun > 0)
        {
            targetRotation *= 0.1f;
        }
        // Red lizards that are running and not in the spit animation lean toward rotation 1,
        // faster when hungrier: the rate goes from 0.2 to 0.7.
        if (self.Template.type == CreatureTemplate.Type.RedLizard && self.AI.runSpeed > 0.1f && self.animation != Lizard.Animation.Spit)
        {
            targetRotation = Mathf.Lerp(targetRotation, 1f, Mathf.Lerp(0.2f, 0.7f, self.AI.hunger));
        }
        return targetRotation;
    }

    /// <summary>
    /// The integer Random.Range excludes its upper bound, so the needle variant is 0, 1 or 2.
    /// </summary>
    public static void MakeSpearNeedle(Spear spear)
    {
        spear.Spear_makeNeedle(Random.Range(0, 3), true);
    }
}
