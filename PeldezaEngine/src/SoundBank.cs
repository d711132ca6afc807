using Microsoft.Xna.Framework;


public enum SoundBank
{
    AddToStackFail = 0,
    AddToStackSuccess,
    BookOpen,
    BookTurnPage,
    BreakItem,
    CameraFocus,
    CameraShutter,
    DamageByFall,
    DamageBySharp,
    DamageByBlunt,
    Death,
    Eat,
    HeavyHit,
    ItemDragFromSlot,
    Jump,
    MissWithHand,
    SwordDraw,
    TakeStep,
    WaterSplash,
    WaterWade,
    Chicken,
    Dig,
    DoorClose,
    DoorOpen,
    DropItemPickup,
    DropBlockPickup,
    GlassSmashing,
    HarvestPlant,
    Place,
    TryDig,
    TryDigStone,
    TryDigWood,
    MaxGameSoundEffects  //This marks the last of the special preplaced ones that can be preloaded prior to bank load.
};
