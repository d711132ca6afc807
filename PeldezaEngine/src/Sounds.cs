/// <summary>
/// Byte-sized sound effect identifiers. Entries up to VoiceOver_54321 carry explicit values 0 to
/// 47, and each later entry takes the previous value plus one. With no gaps, MaxSoundEffects works
/// out to 154, the count of entries before it, and up to 101 more entries fit before it within the
/// byte range. Names that differ only in case, such as AMP_Wind1 (37) and AMP_wind1 (151), are
/// separate members. Inserting an entry after 47 shifts the value of every implicit entry below it.
/// </summary>
public enum Sounds : byte
{
    //A
    AMP_Dirt1 = 0,
    AMP_Dirt2 = 1,
    AMP_Glass1 = 2,
    AMP_Glass2 = 3,
    AMP_Metal1 = 4,
    AMP_Metal2 = 5,
    AMP_Stone1 = 6,
    AMP_Stone2 = 7,
    AMP_ThinMetal1 = 8,
    AMP_ThinMetal2 = 9,
    AMP_Wood1 = 10,
    AMP_Wood2 = 11,

    //B
    AMP_AssaultRifle = 12,
    AMP_BassLoop1 = 13,
    AMP_BassLoop2 = 14,
    AMP_BattleRifle = 15,

    //C
    AMP_FarExplode = 16,
    AMP_ForestBirdsLoop1 = 17,
    AMP_ForestBirdsLoop2 = 18,
    AMP_ForestBirdsLoop3 = 19,
    AMP_ForestEmptyLoop1 = 20,

    //D
    AMP_HumLoop1 = 21,
    AMP_HumLoop2 = 22,

    //E
    AMP_MiningRifle = 23,

    //F
    AMP_Oh = 24,

    //G
    AMP_Pistol = 25,

    //H
    AMP_Rain1 = 26,

    //R
    AMP_Rocket = 27,

    //S
    AMP_Shotgun = 28,
    AMP_SniperRifle = 29,
    AMP_SpookyLoop1 = 30,
    AMP_SpookyLoop2 = 31,
    AMP_Storm1 = 32,

    //T
    AMP_WarpEffect1 = 33,
    AMP_WarpEffect2 = 34,

    //U
    AMP_WaterSplash = 35,
    AMP_WaterWaves1 = 36,

    //W
    AMP_Wind1 = 37,
    AMP_Wind2 = 38,
    AMP_Wind3 = 39,

    AMP_AK47RELOAD = 40,
    AMP_M4CARBINERELOAD = 41,
    AMP_M9PISTOLRELOAD = 42,
    AMP_P90RELOAD = 43,
    AMP_ROCKETRELOAD = 44,
    AMP_W1200RELOAD = 45,

    //
    // Until this point our files are read and loaded properly.
    //

    VoiceOver_30Sec = 46,
    VoiceOver_54321 = 47,
    VoiceOver_Assault,
    VoiceOver_Battle,
    VoiceOver_BlueLeads,
    VoiceOver_BlueScored,
    VoiceOver_BlueScores,
    VoiceOver_BlueWins,
    VoiceOver_CTF,
    VoiceOver_Double,
    VoiceOver_GameOver,
    VoiceOver_GameStart,
    VoiceOver_Hexed,
    VoiceOver_KOTH,
    VoiceOver_Lose,
    VoiceOver_MostWanted,
    VoiceOver_OneMin,
    VoiceOver_Pentamerous,
    VoiceOver_Quad,
    VoiceOver_Rampaging,
    VoiceOver_RedLeads,
    VoiceOver_RedScored,
    VoiceOver_RedScores,
    VoiceOver_RedWin,
    VoiceOver_Sevenfold,
    VoiceOver_Spree,
    VoiceOver_TeamBattle,
    VoiceOver_Tripple,
    VoiceOver_Unstoppable,
    VoiceOver_Win,

    Juicy_GrenadeClick,
    Juicy_GrenadePin,
    Juicy_GrenadeThrow,
    Juicy_Beep,
    Juicy_GunDraw,
    Juicy_GunHolster,
    Juicy_HitMarker,
    Juicy_Jump,
    Juicy_MenuBack,
    Juicy_MenuSelect,
    Juicy_MenuToggle,
    Juicy_MineClick,
    Juicy_Woosh1,
    Juicy_Woosh2,
    Juicy_Woosh3,

    //Sound effects which are included in the Sounds[] enum directly, but are not YET used.
    AddToStackFail,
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
    Jump2,
    MissWithHand,
    SwordDraw,
    TakeStep,
    Footstep_Carpet,
    Footstep_Concrete,
    Footstep_Grass,
    Footstep_Metal,
    Footstep_Wood,
    WaterSplash,
    WaterWade,
    BAPullBack_01,
    BARelease_01,
    BAImpact_01,

    Landing_Noise,

    //Sound effects that require splitting into sounds[] enum , 1 per instance.
    Z1,
    Z2,
    Z3,
    Z4,
    Z5,
    Z6,
    Z7,
    Z8,
    gang,
    Dig,
    DistantBoom,
    DoorClose,
    DoorOpen,
    DropItemPickup,
    DropBlockPickup,
    Explode,
    Explosion,
    GlassSmashing,
    HarvestPlant,
    Place,
    TryDig,
    TryDigStone,
    TryDigWood,

    AMP_PaintballShoot,
    AMP_cricket1,
    AMP_cricket2,
    AMP_cricket3,
    AMP_frog1,
    AMP_frog2,
    AMP_frog3,
    AMP_wind1,
    AMP_wind2,

    Achievement,

    MaxSoundEffects  //This marks the end.
};
